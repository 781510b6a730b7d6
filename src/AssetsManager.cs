using UnityEngine;

public class AssetsManager
{
    /// <summary>
    /// 加载一系列资源
    /// </summary>
    /// <typeparam name="T"> 要加载的资源类型 </typeparam>
    /// <param name="resPath"> 加载的资源路径 </param>
    /// <returns> 返回加载的资源数组 </returns>
    public static T[] LoadResources<T>(string resPath) where T : Object
    {
        // The path is relative to a Resources folder and has no file extension.
        T[] resArr = Resources.LoadAll<T>(resPath);
        if (resArr == null)
        {
            Debug.Log(string.Format("加载资源出错,请核实 {0} 资源是否存在", resPath));
        }
        return resArr;
    }
    /// <summary>
    /// 加载单个资源
    /// </summary>
    /// <typeparam name="T"> 要加载的资源类型 </typeparam>
    /// <param name="resPath"> 加载的资源路径 </param>
    /// <returns> 返回加载的资源 </returns>
    public static T LoadResource<T>(string resPath) where T : Object
    {
        // Resources.Load returns null when nothing is at the path. The miss is logged and null is
        // returned, so callers must check.
        T t = Resources.Load<T>(resPath);
        if (t == null)
        {
            Debug.Log(string.Format("加载资源出错,请核实 {0} 资源是否存在", resPath));
        }
        return t;
    }
}
