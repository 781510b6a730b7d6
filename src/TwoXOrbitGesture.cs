/*
 * While exactly two fingers drag and at least one of them moves, this object circles the target
 * around the world up axis and then faces it. The turn is the mean sideways finger delta times
 * speed. Example: deltas of 10 and 20 turn 7.5°.
 */
using UnityEngine;

/// <summary>
/// 双指横向拖动：物体绕 target 旋转，并一直看着它
/// </summary>
public class TwoXOrbitGesture : MonoBehaviour
{
    public Transform target;
    /// <summary>
    /// 每像素旋转的角度
    /// </summary>
    public float speed = 0.5f;

    void Update()
    {
        if (target == null || Input.touchCount != 2)
        {
            return;
        }
        Touch a = Input.GetTouch(0);
        Touch b = Input.GetTouch(1);
        if (a.phase != TouchPhase.Moved && b.phase != TouchPhase.Moved)
        {
            return;
        }
        float angle = (a.deltaPosition.x + b.deltaPosition.x) / 2 * speed;
        transform.position = target.position + Quaternion.AngleAxis(angle, Vector3.up) * (transform.position - target.position);
        transform.LookAt(target);
    }
}
