/*
 * Appends messages to one static string through Log and draws the whole accumulated text as a
 * single IMGUI label on every GUI pass.
 */
using UnityEngine;

/// <summary>
/// 用来打印文件加载信息
/// </summary>
public class TitleManager : MonoBehaviour
{
    public static TitleManager Instance;
    public static string msg = string.Empty;

    private void Start()
    {
        Instance = this;
    }
    public static void Log(string message)
    {
        msg = msg + message + "\n";
    }
    public void OnGUI()
    {
        GUILayout.Label(msg);
    }
}
