/*
 * Lazy singleton that instantiates UI panel prefabs from Resources/UI on demand, caches one
 * instance per name and parents it under the UI camera. Init must run first. It indexes the
 * prefabs by name, finds the UI camera and the monster-name container, and opens the loading
 * panel. pnlList records opens newest first, so OnClose can return to the panel opened before.
 * lastUIName tracks the latest non-dialog panel, so OnOpen can hide it before opening the next.
 */
using System.Collections.Generic;
using UnityEngine;

public class PnlMgr
{
    static PnlMgr _instance;
    public static PnlMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PnlMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Filled with Add, so two UI prefabs with the same name throw, and a second Init throws on the
    /// first name.
    /// </summary>
    Dictionary<string, GameObject> uiDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// One live instance per panel name. Close hides it, and only Close with isDestory removes and
    /// destroys it, so the next Open instantiates a fresh copy.
    /// </summary>
    Dictionary<string, Pnl> cacheUIDic = new Dictionary<string, Pnl>();
    /// <summary>
    /// 面板的父物体
    /// </summary>
    public Camera uiCamera;
    /// <summary>
    /// 怪物名称
    /// </summary>
    public GameObject monsterNamesObj;
    int layer = 1;

    /// <summary>
    /// 打开界面的名字集合
    /// </summary>
    List<string> pnlList = new List<string>();

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        GameObject[] uiObj = AssetsManager.LoadResources<GameObject>("UI");
        for (int i = 0; i < uiObj.Length; i++)
        {
            uiDic.Add(uiObj[i].name, uiObj[i]);
        }
        // GameObject.Find only sees active objects, so UI Root/UICamera must be active when Init
        // runs, or GetComponent is called on null.
        uiCamera = GameObject.Find("UI Root/UICamera").GetComponent<Camera>();
        monsterNamesObj = GameObject.Find("UI Root/UICamera/MonsterNames");
        Open(UIPnlName.LoadingUI);
    }
    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="name"></param>
    public void OnOpen(UIPnlName name, params object[] datas)
    {
        // Hides the last non-dialog panel if it is cached; dialogs are never stored in lastUIName,
        // so an open dialog is left alone.
        if (!string.IsNullOrEmpty(lastUIName))
        {
            if (cacheUIDic.ContainsKey(lastUIName))
            {
                cacheUIDic[lastUIName].Close();
            }
        }
        Open(name, datas);
    }
    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="name"></param>
    public void Open(UIPnlName name, params object[] datas)
    {
        // Open by name returns null for an unknown panel, and SetData on it then throws.
        Pnl pnl = Open(name.ToString());
        pnl.SetData(datas);
    }

    public void Close(string name, bool isDestory = false)
    {
        if (cacheUIDic.ContainsKey(name))
        {
            if (!isDestory)
            {
                cacheUIDic[name].Close();
            }
            else
            {
                GameObject.Destroy(cacheUIDic[name].gameObject);
                cacheUIDic.Remove(name);
            }
        }
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="name"></param>
    /// <param name="isNext">是否直接显示</param>
    public Pnl Open(string name, bool isNext = false)
    {
        if (uiDic.ContainsKey(name))
        {
            if (!cacheUIDic.ContainsKey(name))
            {
                cacheUIDic.Add(name, GameObject.Instantiate(uiDic[name]).GetComponent<Pnl>());
            }
            Pnl pnl = cacheUIDic[name];
            Vector3 pos = Vector3.zero;
            // Dialog panels are placed at local z -2000 under the camera, default panels at 0; any
            // other layer also stays at 0.
            switch (pnl.layer)
            {
                case UILayerEnum.Default:
                    pos = new Vector3(0, 0, 0);
                    break;
                case UILayerEnum.Dialog:
                    pos = new Vector3(0, 0, -2000);
                    break;
                default:
                    break;
            }
            pnl.transform.parent = uiCamera.transform;
            pnl.transform.localPosition = pos;
            pnl.transform.localScale = Vector3.one;
            if (!isNext)
            {
                pnl.Open();
            }
            else
            {
                pnl.gameObject.SetActive(true);
            }
            // Always inserted at the front, so reopening a panel already in the list adds a second
            // entry for it.
            pnlList.Insert(0, name);
            if (pnl.layer != UILayerEnum.Dialog)
                lastUIName = name;
            return pnl;
        }
        else
        {
            Debug.Log(name + "UI resource does not exist");
            return null;
        }
    }


    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="name"></param>
    public void OnClose(string name, bool isNext = false)
    {
        int index = pnlList.IndexOf(name);
        // Acts only when name is in the list and an older entry follows it; otherwise the panel is
        // not closed. With [B, A], closing B hides B and reopens A, leaving [A].
        if (index > -1 && index + 1 < pnlList.Count)
        {
            string lastUiName = pnlList[index + 1];
            // Removes both the closing panel's entry and the one being returned to, because Open
            // inserts the latter again at the front.
            pnlList.RemoveRange(index, 2);
            Close(name);
            Open(lastUiName, isNext);
        }
    }

    string lastUIName = string.Empty;
    /// <summary>
    /// 创建怪物名字
    /// </summary>
    public GameObject CreateMonsterName()
    {
        // Throws KeyNotFoundException if Init loaded no prefab named MonsterName.
        GameObject go = GameObject.Instantiate(uiDic["MonsterName"]);
        go.transform.parent = monsterNamesObj.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
