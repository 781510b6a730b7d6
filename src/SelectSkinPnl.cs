/*
 * Hero selection panel: on first Open it fills a grid with SelectItem rows, three hero configs per
 * row, and lets the player pick one. The pick is shown by moving the select marker and is stored
 * in selectHero. OK deducts the hero's cup value, saves it as PlayInfo's hero and returns to the
 * main screen. Exit is allowed only once a hero is saved; it destroys the rows and opens the skin
 * info panel. Instance is assigned in Start, and SelectItem click handlers call through it.
 */
using UnityEngine;
using System.Collections.Generic;
public class SelectSkinPnl : Pnl
{

    [SerializeField]UILabel text;
   public static  SelectSkinPnl Instance;
    [SerializeField]
    UIButton okbtn;
    [SerializeField]
    UIButton exitbtn;
    [SerializeField]
    UIButton helpbtn;
    [SerializeField]
    UIScrollView scrollView;
    [SerializeField]
    UIGrid grid;
    [SerializeField]
    UISprite select;
    public CfgHeros selectHero;
    private List<SelectItem> selectItems = new List<SelectItem>();
    private Coroutine waitDo;
    public override void Start()
    {
        Instance = this;
        base.Start();
    }

    public override string GetPnlName()
    {
        return UIPnlName.SelectSkinUI.ToString();
    }

    public override void Open()
    {
        base.Open();
        
        UIEventListener.Get(okbtn.gameObject).onClick = OnClickOkBtn;
        UIEventListener.Get(exitbtn.gameObject).onClick = OnClickExitBtn;
        UIEventListener.Get(helpbtn.gameObject).onClick = OnClickHelpBtn;
        // Rows are built once and persist across Open calls until OnClickExitBtn clears them.
        if (selectItems == null || selectItems.Count == 0) {
            SetViewData();
        }

        select.gameObject.SetActive(false);
        UIModelDisplayMgr.Instance.gameObject.SetActive(true);
    }

    void Clear() {
        for (int i = 0; i < selectItems.Count;i++) {
            Destroy(selectItems[i].gameObject);
        }
        selectItems.Clear();
    }

    public void SetViewData() {
        var cfglist = ConfigMgr.Instance.GetCfgHeros();
        var prefab = AssetsManager.LoadResource<GameObject>("UI/SelectItem");
        // Configs go three per row. With 7 configs, rows start at 0, 3 and 6, and the last row
        // receives cfglist[6], null, null. The first argument is i + 1, so the rows get index 1, 4
        // and 7.
        for (int i = 0; i < cfglist.Count;i+=3) {
            var row = Instantiate(prefab);
            row.transform.parent = grid.transform;
            row.transform.localScale = Vector3.one;
            row.transform.position = Vector3.zero;
            var item = row.GetComponent<SelectItem>();
            item.SetData(i + 1, cfglist[i],((i+1) >= cfglist.Count? null:cfglist[i+1]),((i + 2) >= cfglist.Count?null:cfglist[i + 2]));
            selectItems.Add(item);
        }
        // The grid is repositioned after half a second. The handle is kept so Close can stop the
        // wait if the panel closes first.
        waitDo = GameMgr.Instance.WaitDo(0.5f, ()=>
        {
            grid.repositionNow = true;
            scrollView.Scroll(0);
        });
    }

    public override void Close()
    {
        UIModelDisplayMgr.Instance.gameObject.SetActive(false);
        if (waitDo != null) {
            GameMgr.Instance.StopWaitDo(waitDo);
        }
        waitDo = null;
        base.Close();
    }

    public void SetSelectModel(CfgHeros herocfg,GameObject go) {
        select.gameObject.SetActive(true);
        selectHero = herocfg;
        // The marker takes the clicked slot's parent and its local x and y, so it lands on that
        // slot inside the same row.
        select.transform.parent = go.transform.parent;
        select.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0);
    }

    void OnClickHelpBtn(GameObject obj)
    {
        SoundMgr.Instance.PlayBtnSound();
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }


    void OnClickOkBtn(GameObject obj) {
        SoundMgr.Instance.PlayBtnSound();
        if (selectHero == null)
        {
            PnlMgr.Instance.Open(UIPnlName.DialogUI, "Choose character");
            return;
        }
        // The cost check runs only when PlayInfo already has a hero; cup is deducted in both
        // cases.
        if (PlayInfo.Instance.heros!=null&&PlayInfo.Instance.cup < selectHero.cup) {
            PnlMgr.Instance.Open(UIPnlName.DialogUI, "Not enough Diamond");
            return;
        }
        PlayInfo.Instance.cup -= selectHero.cup;
        PlayInfo.Instance.heros = selectHero;
        PlayInfo.Instance.SaveInfo();
        GameMgr.Instance.OpenMain(GetPnlName());
    }

    void OnClickExitBtn(GameObject obj) {
        SoundMgr.Instance.PlayBtnSound();
        if (PlayInfo.Instance.heros == null)
        {
            PnlMgr.Instance.Open(UIPnlName.DialogUI, "Choose your character");
            return;
        }
        // Destroying the rows makes the next Open rebuild them through SetViewData.
        Clear();
        UIModelDisplayMgr.Instance.Clear();
        PnlMgr.Instance.Open(UIPnlName.SkinInfoUI);
        PnlMgr.Instance.Close(GetPnlName(), true);
    }
}
