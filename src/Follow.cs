/*
 * Each LateUpdate copies the target's position onto this object, leaving rotation unchanged.
 */
using UnityEngine;

/// <summary>
/// 跟随目标：物体保持在 TargetObj 的位置
/// </summary>
public class Follow : MonoBehaviour
{
    public Transform TargetObj;

    void LateUpdate()
    {
        if (TargetObj != null)
        {
            transform.position = TargetObj.position;
        }
    }
}
