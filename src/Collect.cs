/*
 * Runs the catch scene. SetData receives a pet and two callbacks and builds the pet's model under
 * zoomObj with a BallTriggerEnter attached, and ThrowBall fires the throw callback. GatherSprite,
 * called by that trigger, records the catch, shrinks the model, slides the box away and cleans up
 * after three seconds. Instance is set in Start, so it is null for any code that reads it earlier,
 * including BallTriggerEnter, which reads the settings fields every frame.
 */
using UnityEngine;

public class Collect : MonoBehaviour {
    public static Collect Instance;
    [SerializeField]
    private GameObject zoomObj;
    [SerializeField]    
    private GameObject mModel;
    [SerializeField]    
    private GameObject mBoxModel;

    [SerializeField]
    public Pokeball pokeball;
    [SerializeField]
    public BallTriggerEnter ballTriggerEnter;

    public Camera gyroCamera;

    public GyroCamera gyroCam;
    [SerializeField]
    public bool 是否保留大小区间;

    [SerializeField]
    public float 投中区域最大值 = 1.5f;

    [SerializeField]
    public float 投中区域最小值 = 1f;
    [SerializeField]
    public float 区域缩放速度 = 2;
    [SerializeField]
    public float 投球速度 = 320f;

    public float 概率 = 0.5f;

    private CfgSprites cfgSprites;
    private GameObject spriteModelObj;
    private Pet pet;
    private System.Action callSuccess;
    private System.Action ThrowBallSuccess;

    public Vector3 GetScreen()
    {
        return gyroCamera.WorldToScreenPoint(mModel.transform.position);
    }

    /// <summary>
    /// Opening attaches the gyro only when webcam permission has been granted; otherwise the call
    /// does nothing.
    /// </summary>
    public void OpenWebCamera(bool isOpen)
    {
        if(isOpen)
        {
            if (Application.HasUserAuthorization(UserAuthorization.WebCam))
                gyroCam.AttachGyro();
        }
        else
        {
            gyroCam.DetachGyro();
        }


    }

    public bool IsPokeballing
    {
        get
        {
            return pokeball.isTouch;
        }
    }

    void Start()
    {
        Instance = this;
        pokeball.Init();
    }

    /// <summary>
    /// Expects data[0] to be a Pet, data[1] the success callback and data[2] the throw callback. A
    /// cast to a wrong type throws, and fewer items throw an index error. Any previous model is
    /// destroyed before the new one is made.
    /// </summary>
    public void SetData(params object[] data)
    {
        pet = (Pet)data[0];
        callSuccess = (System.Action)data[1];
        ThrowBallSuccess = (System.Action)data[2];
        cfgSprites = (CfgSprites)pet.cfg;
        if (spriteModelObj != null)
        {
            Destroy(spriteModelObj);
        }

        spriteModelObj = CreateModel(cfgSprites.preName, mModel);

    }

    public void Reset()
    {
        // The box model is shown only while at least one box remains.
        mBoxModel.SetActive(PlayInfo.Instance.boxNum>0);
    }

    public void ThrowBall()
    {
        if (ThrowBallSuccess != null)
        {
            ThrowBallSuccess();
        }
    }

    public void GatherSprite()
    {
        // isNotReset stays true until the delayed cleanup below. The catch is saved and 100
        // yaoshui added before any animation plays.
        pokeball.isNotReset = true;
        Debug.Log("remove : "+pet.name);
        HerosControl.Instance.RemoveModel(pet);
        PlayInfo.Instance.SaveSpriteInfo((CfgSprites)pet.cfg);
        PlayInfo.Instance.yaoshui += 100;
        pokeball.RigidbodySleep();
        float time = 1f;
        TweenScale sTS = spriteModelObj.AddComponent<TweenScale>();
        sTS.from = spriteModelObj.transform.localScale;
        sTS.to = Vector3.zero;
        sTS.duration = time;
        sTS.delay = 0;

        TweenPosition mBoxtp = mBoxModel.AddComponent<TweenPosition>();
        mBoxtp.from = mBoxModel.transform.position;
        mBoxtp.to = new Vector3(0, 0, -4.84f);
        mBoxtp.duration = time;
        // The box tween waits 2 seconds, until the 1-second shrink has ended, and finishes at 3
        // seconds, which the cleanup delay matches.
        mBoxtp.delay = 2.0f * time;

        if (callSuccess != null)
        {
            callSuccess();
        }


        // After 3 * time, that is 3 seconds, the trigger accepts catches again and the tween
        // components and the model are destroyed.
        GameMgr.Instance.WaitDo(3 * time, () =>
        {

            ballTriggerEnter.IsSuccess = false;
            pokeball.isNotReset = false;

            Destroy(sTS);
            Destroy(mBoxtp);
            Destroy(spriteModelObj);
            
        });
    }

    private GameObject CreateModel(string name, GameObject parentObj)
    {
        // BoxCollider and CharacterController are removed, leaving the trigger sphere that
        // BallTriggerEnter adds. The new BallTriggerEnter replaces the ballTriggerEnter field.
        GameObject obj = Instantiate(ConfigMgr.Instance.GetModel(name));

        if (obj.GetComponent<BoxCollider>() != null)
        {
            Destroy(obj.GetComponent<BoxCollider>());
        }
        if (obj.GetComponent<CharacterController>() != null)
        {
            Destroy(obj.GetComponent<CharacterController>());
        }
        ballTriggerEnter = obj.AddComponent<BallTriggerEnter>();
        ballTriggerEnter.mboxModel = mBoxModel;
        obj.transform.parent = this.zoomObj.transform;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localRotation = Quaternion.Euler(new Vector3(0,179,0));
        obj.transform.localScale = Vector3.one;

        // GetComponentsInChildren includes the root, so every object in the model, root included,
        // moves to the Ball layer.
        Transform[] tran = obj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tran.Length; i++)
        {
            tran[i].gameObject.layer = LayerMask.NameToLayer("Ball");
        }
        return obj;
    }
}
