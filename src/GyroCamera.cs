/*
 * Drives this camera transform from the device gyroscope. AttachGyro enables the sensor and tilts
 * the rig, and DetachGyro puts every transform back into a fixed rest pose. Update runs only while
 * attached. On its first frame it turns the world to the camera's heading. Once per attach it then
 * measures how far the gyro heading is from looking at zoomObj and turns mModel by that angle.
 * After that it copies the corrected attitude every frame.
 */
using UnityEngine;

public class GyroCamera : MonoBehaviour
{
    [SerializeField]
    public Transform zoomObj;

    [SerializeField]
    private Transform worldObj;

    [SerializeField]
    public GameObject camParent;

	private Gyroscope   gyro;
    private bool gyroSupported;
    private Quaternion rotFix;
    private float startY;
    private bool gyroEnabled = false;

    public GameObject mModel;
    private float angleX;
    private float angleY;
    Vector3 angle = Vector3.zero;
    Vector3 mNormalize = Vector3.zero;
    Vector3 eulerAngle = Vector3.zero;
    private Vector3 ang = Vector3.zero;
    bool IsRotateAround = false;
    float z = 0;
	void Start () 
	{    
        // Attaching and then detaching leaves the sensor enabled but gyroEnabled false, so Update
        // stays idle until AttachGyro is called again.
        AttachGyro();
        DetachGyro();
	}

    public void AttachGyro() 
    {
        gyroSupported = SystemInfo.supportsGyroscope;
        gyro = Input.gyro;
		gyro.enabled = true;

        zoomObj.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

        // This is a 180 degree turn about z, and it is applied to every attitude reading the
        // camera uses.
        rotFix = new Quaternion(0f, 0f, 1f, 0f);
        mNormalize = (gyro.attitude * rotFix).eulerAngles;

        camParent.transform.rotation = Quaternion.Euler(90, 180, 0);

        gyroEnabled = true;
    }

    public void DetachGyro() 
    {
        gyroEnabled = false;
        IsRotateAround = false;
        startY = 0;
        camParent.transform.rotation = Quaternion.Euler(0, 0, 0);
        camParent.transform.localPosition = new Vector3(0, 0, -10);

        zoomObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
        zoomObj.transform.localPosition = new Vector3(0, 0, 0);
        this.transform.localPosition = new Vector3(0, 0, 0);

        this.transform.localRotation = Quaternion.identity;
        worldObj.transform.localPosition = new Vector3(0, 0, 10);
        mModel.transform.localRotation = Quaternion.Euler(0, 0, 0);

        worldObj.transform.localRotation = Quaternion.identity;
	    angle = Vector3.zero;
    }

    void Update () 
	{
        if (!gyroEnabled)
            return;

        if (worldObj == null || zoomObj == null)
            return;

        // DetachGyro zeroes startY, so this runs on the first update after attaching, and again
        // whenever the camera's y angle is exactly 0.
        if (gyroSupported && startY == 0)
            ResetGyroRotation();

        // DetachGyro clears IsRotateAround, so this alignment runs once per attach.
        if (!IsRotateAround)
        {
            angle = (gyro.attitude * rotFix).eulerAngles;
            this.transform.LookAt(zoomObj);
            eulerAngle = this.transform.localRotation.eulerAngles;
            angle = eulerAngle - angle;
            IsRotateAround = true;
            angleX = angle.x;
            angleY = Quaternion.Angle(gyro.attitude * rotFix, this.transform.localRotation);
            angle.x = ParseAngle(angle.x);
            angle.y = ParseAngle(angle.y);
            // Quaternion.Angle gives only a magnitude, so the sign of the wrapped y difference
            // picks which way mModel turns.
            angleY = (angle.y > 0) ? -angleY : angleY;
            mModel.transform.localRotation = Quaternion.Euler(0, angleY, 0);
            this.transform.localRotation = Quaternion.identity;
        }

        //LookAt 传感器叠加
        this.transform.localRotation = gyro.attitude * rotFix;
    }

    /// <summary>
    /// Wraps by one step only: 270 becomes -90 and -200 becomes 160, but 600 gives 240.
    /// </summary>
    private float ParseAngle(float angle)
    {
        if (angle > 180)
        {
            angle -= 360;
        }
        else if (angle < -180)
        {
            angle += 360;
        }
        return angle;
    }

    public void ResetGyroRotation() 
    {
        // Centres zoomObj horizontally and keeps its height, then turns the world to the camera's
        // current heading.
        zoomObj.localPosition = new Vector3(0, zoomObj.localPosition.y, 0);
        startY = this.transform.eulerAngles.y;
        worldObj.rotation = Quaternion.Euler(0f, startY, 0f);
    }
}
