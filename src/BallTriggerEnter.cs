/*
 * Makes the spawned creature model catchable. Start adds a trigger sphere, and Update swings its
 * radius between Collect's 投中区域最小值 and 投中区域最大值. OnTriggerEnter counts a catch when the box model
 * enters and hands it to Collect.GatherSprite.
 */
using UnityEngine;

[AddComponentMenu("Component/Physics/Sphere Collider")]
public class BallTriggerEnter : MonoBehaviour
{

    public bool IsSuccess;
    public float size;
    public GameObject mboxModel;
    private bool isScale;
    private SphereCollider mCollider;
    public float speed = 2;

    private void OnTriggerEnter(Collider other)
    {
        bool isOn = true;
        // With 是否保留大小区间 set, a hit counts only while the model's local x scale, not the collider
        // radius, lies within the 投中区域 bounds, inclusive.
        if (Collect.Instance.是否保留大小区间)
        {
            Vector3 size = transform.localScale;
            isOn =  size.x >= Collect.Instance.投中区域最小值 &&
                transform.localScale.x <= Collect.Instance.投中区域最大值;
        }
        

        // IsSuccess blocks repeat catches until Collect clears it. A draw at or above 概率 succeeds,
        // so with 0.5 a draw of 0.7 catches and 0.3 misses.
        if (isOn && other.transform == mboxModel.transform && !IsSuccess && 
            Random.Range(0f,1f) >= Collect.Instance.概率)
        {
            Debug.Log("Caught success");
            IsSuccess = true;
            Collect.Instance.GatherSprite();
        }
    }

    // Use this for initialization
    void Start()
    {
 
        mCollider = gameObject.AddComponent<SphereCollider>();
        mCollider.center = new Vector3(0, 1, 0);
        mCollider.isTrigger = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (mCollider != null)
        {
            // A radius above the maximum turns to shrinking and one below the minimum turns to
            // growing, and in between the direction holds. With bounds 1 and 1.5 it swings back
            // and forth, passing each bound by at most one frame's step.
            if (mCollider.radius > Collect.Instance.投中区域最大值)
            {
                isScale = true;
            }
            else if(mCollider.radius < Collect.Instance.投中区域最小值)
            {
                isScale = false;
            }

            if (isScale)
            {
                mCollider.radius -= Time.deltaTime * Collect.Instance.区域缩放速度;
            }
            else
                mCollider.radius += Time.deltaTime * Collect.Instance.区域缩放速度;

            size = mCollider.radius;
        }


    }
}
