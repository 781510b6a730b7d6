/*
 * Turns the object about its Y axis while the left mouse button is held, using horizontal mouse
 * movement scaled by frame time and speed.
 */
using UnityEngine;

/// <summary>
/// 在按下鼠标键的同时拖动鼠标来旋转游戏对象。
/// </summary>
[AddComponentMenu("NGUI/Examples/Spin With Mouse")]
public class SpinWithMouse : MonoBehaviour
{
	/// <summary>
	/// 旋转速
	/// </summary>
	public float speed = 800f;

	float x,y;
    
	void Update ()
	{
		if (Input.GetMouseButton(0)){

			y = Input.GetAxis("Mouse X") * Time.deltaTime * speed;
			x = Input.GetAxis("Mouse Y") * Time.deltaTime * speed;
			transform.Rotate(new Vector3(0,-y,0));
		}
	}
}
