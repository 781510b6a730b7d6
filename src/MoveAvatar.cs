/*
 * Moves the avatar over a flat plane from GPS fixes. The first running fix becomes the origin, and
 * later fixes become metres east (x) and north (z) of it. The figure then turns to face the step
 * just taken. Height is kept as it is.
 */
using UnityEngine;

/// <summary>
/// 根据GPS移动角色：第一次定位为原点，之后按米移动（x 向东，z 向北），角色模型转向移动的方向
/// </summary>
public class MoveAvatar : MonoBehaviour
{
    public GameObject avatarFigure;
    /// <summary>
    /// 纬度一度的米数
    /// </summary>
    const float metresPerDegree = 111319.5f;

    bool hasOrigin;
    /// <summary>
    /// Set once from the first fix and never moved afterwards.
    /// </summary>
    LocationInfo origin;

    void Update()
    {
        if (Input.location.status != LocationServiceStatus.Running)
        {
            return;
        }
        LocationInfo fix = Input.location.lastData;
        if (!hasOrigin)
        {
            origin = fix;
            hasOrigin = true;
        }
        // Longitude degrees shrink by the cosine of the origin's latitude. Example: at 60° the
        // cosine is 0.5, so 0.001° gives about 55.7 metres east.
        float east = (fix.longitude - origin.longitude) * metresPerDegree * Mathf.Cos(origin.latitude * Mathf.Deg2Rad);
        float north = (fix.latitude - origin.latitude) * metresPerDegree;
        Vector3 target = new Vector3(east, transform.position.y, north);
        Vector3 step = target - transform.position;
        // An unchanged fix leaves the heading alone, since LookRotation needs a non-zero
        // direction.
        if (step == Vector3.zero)
        {
            return;
        }
        transform.position = target;
        if (avatarFigure != null)
        {
            avatarFigure.transform.rotation = Quaternion.LookRotation(step);
        }
    }
}
