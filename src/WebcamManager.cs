/*
 * Shows the live feed of a back-facing camera on this object's material when camera access is
 * granted; otherwise it hides the object and opens a dialog. OnEnable and OnDisable restart and
 * stop the feed.
 */
using UnityEngine;

public class WebcamManager : MonoBehaviour
{
    WebCamTexture cam;

    void Start()
    {
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            gameObject.SetActive(true);
            cam = new WebCamTexture(1920, 1080);
            // If every device is front-facing, deviceName stays unset and the default device is
            // used.
            for (int i = 0; i < WebCamTexture.devices.Length; i++)
            {
                if (!WebCamTexture.devices[i].isFrontFacing)
                {
                    cam.deviceName = WebCamTexture.devices[i].name;
                    break;
                }
            }
            GetComponent<Renderer>().material.mainTexture = cam;
            cam.Play();
        }
        else {
            gameObject.SetActive(false);
            PnlMgr.Instance.Open(UIPnlName.DialogUI,"请确认游戏开启了摄像机权限");

        }
    }

    // The camera device is held only while the feed shows.
    void OnEnable()
    {
        if (cam != null)
            cam.Play();
    }

    void OnDisable()
    {
        if (cam != null)
            cam.Stop();
    }
}
