/*
 * Persistent MonoBehaviour that boots the other managers, then hosts coroutines for delayed calls,
 * scene loading and GPS startup, and quits on a double Escape press. Awake sets up the panel
 * manager before the config tables are read, so the loading panel that PnlMgr.Init opens appears
 * before ConfigMgr.Init runs. Player info and the UI model display come last. Instance is set in
 * Awake, so other scripts can use it from their own Start onward. Start then initialises the ad
 * SDK and shows an ad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 游戏管理器（全局执行测试方法）
/// </summary>
public class GameMgr : MonoBehaviour
{
    public static GameMgr Instance;
    public void Start()
    {
        var appKey = "YOUR_APPODEAL_APP_KEY";
        AppodealAds.Unity.Api.Appodeal.initialize(appKey, 129);
        AppodealAds.Unity.Api.Appodeal.show(1);
    }

    [SerializeField]
    Camera mainCamera;
    public void Awake()
    {
        // mainCamera must be assigned in the Inspector, because it is the first thing Awake
        // touches; it stays off until OpenMain enables it.
        mainCamera.enabled = false;
        DontDestroyOnLoad(gameObject);
        Instance = this;
        //先初始化面板管理器
        PnlMgr.Instance.Init();
        //初始化配置信息
        ConfigMgr.Instance.Init();
        //初始化玩家信息
        PlayInfo.Instance.Init();
        //初始化UI预制体显示
        UIModelDisplayMgr.Instance.Init();
        DontDestroyOnLoad(this);
    }
    #region 等待
    /// <summary>
    /// 延迟执行
    /// </summary>
    public Coroutine WaitDo(float timer, System.Action call)
    {
        // The returned handle is what StopWaitDo needs to cancel the call before it fires; a
        // stopped wait never runs its callback.
        return StartCoroutine(WaitExecute(timer, call));
    }
    IEnumerator WaitExecute(float timer, System.Action call)
    {
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the callback does not
        // run.
        yield return new WaitForSeconds(timer);
        if (call != null)
        {
            call();
        }
    }
    /// <summary>
    /// 停止等待
    /// </summary>
    public void StopWaitDo(Coroutine coroutine)
    {
        StopCoroutine(coroutine);
    }
    #endregion

    #region 打开主界面
    /// <param name="closeName">关闭的界面名称</param>
    public void OpenMain(string closeName)
    {
        // Order: camera on, PlayerControl set up, the named panel hidden (Close without destroy),
        // then MainUI opened.
        mainCamera.enabled = true;
        PlayerControl.Instance.Init();

        PnlMgr.Instance.Close(closeName);

        PnlMgr.Instance.Open(UIPnlName.MainUI);
    }
    /// <summary>
    /// 加载新场景
    /// </summary>
    /// <param name="sceneName">场景名</param>
    IEnumerator LoadScene(string sceneName, System.Action call)
    {
        AsyncOperation asyncScene = SceneManager.LoadSceneAsync(sceneName);
        while (!asyncScene.isDone)
        {

            Debug.Log("Scene Loading..." + asyncScene.progress);
            //1.异步加载场景
            yield return null;
        }
        if (call != null)
        {
            call();
        }

        yield return null;
    }

    #endregion

    #region GPS相关
    /// <summary>
    /// Handle of the running GPS coroutine, kept so StartGPS can stop an earlier attempt before
    /// starting another. StopGPS stops the location service but not this coroutine.
    /// </summary>
    Coroutine gps;
    /// <summary>
    /// 开启GPS
    /// </summary>
    public void StartGPS()
    {
        Debug.Log("Connect the GPS");
        //启动GPS服务
        if (gps != null)
            StopCoroutine(gps);
        gps = StartCoroutine(_StartGPS());
    }
    public void StopGPS()
    {
        Input.location.Stop();
    }
    /// <summary>
    /// 启动GPS定位服务
    /// </summary>
    IEnumerator _StartGPS()
    {
        //如果用户没有开启地理定位功能
        if (!Input.location.isEnabledByUser)
        {
            PnlMgr.Instance.Open(UIPnlName.DialogUI, "Make sure the GPS is open");
            yield break;
        }
        //开启服务
        //10 水平精度
        //10垂直精度
        Input.location.Start(10, 10);
        // Polls once a second, up to 20 times, while the service is still Initializing. If it is
        // ready after 3 seconds, maxWait ends at 17 and the status checks below run.
        int maxWait = 20;
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }
        //如果超过一定时间（）
        if (maxWait < 1)
        {
            // maxWait at 0 means all 20 waits passed.
            PnlMgr.Instance.Open(UIPnlName.DialogUI, "GPS time out");
            yield break;
        }
        if (Input.location.status == LocationServiceStatus.Failed)
        {

            PnlMgr.Instance.Open(UIPnlName.DialogUI, "GPS error");
            yield break;
        }
        //延时定位，避免频繁定位
        yield return new WaitForSeconds(100);

    }

    #endregion
    public float i1;
    public float i2;
    public int cishu;
    void Update()
    {
        // The first Escape press records its time. The second quits if it comes within 2 seconds
        // of the first, otherwise it resets the count to 0. Presses at 5.0 s and 6.5 s quit.
        // Presses at 5.0 s and 8.0 s do not, and the late press is not counted as a new first
        // press, so two more presses within 2 seconds are needed.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            cishu++;
            if (cishu == 1)
            {
                i1 = Time.time;
            }
            if (cishu == 2)
            {
                i2 = Time.time;
                if (i2 - i1 <= 2)
                {
                    // Application.Quit has no effect in the Editor.
                    Application.Quit();
                }
                else
                {
                    cishu = 0;
                }
            }

        }

    }
    static System.Action bo;
    System.Action call = () =>
     {
         Instance.StartGPS();
     };
    /// <summary>
    /// 改变物体材质
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="color"></param>
    /// <param name="newShaderName"></param>
    /// <param name="oldshaderName"></param>
    public static void ChangeShader(GameObject obj, Color color, string newShaderName = "Glow 11/Unity/Self-Illumin/Diffuse", string oldshaderName = "FenneRoShader/Characters/CharactersTemplateWithNormal")
    {
        // Only active renderers are changed, since GetComponentsInChildren is called without
        // includeInactive.
        SkinnedMeshRenderer[] renderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
        Shader newShader = Shader.Find(newShaderName);
        for (int j = 0; j < renderers.Length; j++)
        {
            // Each renderer gets a new material, so setting _Color does not affect other objects
            // that share the original.
            Material materialShader = new Material(renderers[j].material);
            materialShader.shader = newShader;
            materialShader.SetColor("_Color", color);

            renderers[j].material = materialShader;//换shader
        }
    }
}
