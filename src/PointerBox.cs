using UnityEngine;

public class PointerBox : MonoBehaviour {

    public static PointerBox Instance;

    public float Angle { get { return transform.rotation.eulerAngles.y; } }

	// Use this for initialization
	void Start () {
        Instance = this;
    }
	
	// Update is called once per frame
	void Update () {
        // Faces the world origin each frame; Angle reads that yaw, 0 to 360.
        transform.LookAt(Vector3.zero);
	}
}
