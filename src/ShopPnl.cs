/*
 * Shop hub panel: Open slides in its buttons with TweenPosition animations, shows the player's
 * gold and wires navigation to the gold shop, the other shop, a rewarded-ad box bonus and a
 * settings sub-panel. Close rewinds every tween so the next Open replays them from the start. The
 * settings sub-panel toggles music and sound, storing each choice in PlayerPrefs under keys built
 * from the player's name.
 */
using UnityEngine;

public class ShopPnl : Pnl
{
    public TweenPosition ColseBtn;
    public TweenPosition GoldIcon;
    public TweenPosition SettingBtn;
    public TweenPosition GoldShopBtn;
    public TweenPosition GetFreeCubes;
    public TweenPosition BuZhenBtn;
    public TweenPosition OtherShopBtn;
    public UILabel goldNum;
    [SerializeField]
    private UIPanel settingPnl;
    [SerializeField]
    private GameObject musicOffBtn;
    [SerializeField]
    private GameObject musicNoBtn;
    [SerializeField]
    private GameObject soundsOffBtn;
    [SerializeField]
    private GameObject soundsNoBtn;

    [SerializeField]
    private GameObject setttingOkBtn;

    //设置界面事件
    void SettingBtnClickEvent()
    {
        // Each setting is stored as -1 for off and 1 for on. A key never written reads as 0 and
        // falls into the on branch, so both settings start on for each player name.
        int music = PlayerPrefs.GetInt(PlayInfo.Instance.PlayName + "_music");
        if (music == -1)
        {
            // Only one object of each pair is visible. The Off object shows while the setting is
            // on, and its click turns the setting off; the No object does the reverse.
            musicOffBtn.SetActive(false);
            musicNoBtn.SetActive(true);
        }
        else
        {
            musicOffBtn.SetActive(true);
            musicNoBtn.SetActive(false);
        }
        int sounds = PlayerPrefs.GetInt(PlayInfo.Instance.PlayName + "_sounds");
        if (sounds == -1)
        {
            soundsOffBtn.SetActive(false);
            soundsNoBtn.SetActive(true);
        }
        else
        {
            soundsOffBtn.SetActive(true);
            soundsNoBtn.SetActive(false);
        }

        // Clicks go to a child named Lable under each toggle object. Handlers are assigned with =,
        // so reassigning them on every Open replaces the previous ones rather than stacking them.
        UIEventListener.Get(musicOffBtn.transform.FindChild("Lable").gameObject).onClick = (go) =>
        {
            musicOffBtn.SetActive(false);
            musicNoBtn.SetActive(true);
            PlayerPrefs.SetInt(PlayInfo.Instance.PlayName + "_music", -1);
            SoundMgr.Instance.PlayBtnSound();
            SoundMgr.Instance.PlayMainSound();
        };
        UIEventListener.Get(musicNoBtn.transform.FindChild("Lable").gameObject).onClick = (go) =>
        {
            musicOffBtn.SetActive(true);
            musicNoBtn.SetActive(false);
            PlayerPrefs.SetInt(PlayInfo.Instance.PlayName + "_music", 1);
            SoundMgr.Instance.PlayBtnSound();
            SoundMgr.Instance.PlayMainSound();
        };
        UIEventListener.Get(soundsOffBtn.transform.FindChild("Lable").gameObject).onClick = (go) =>
        {
            soundsOffBtn.SetActive(false);
            soundsNoBtn.SetActive(true);
            PlayerPrefs.SetInt(PlayInfo.Instance.PlayName + "_sounds", -1);
            SoundMgr.Instance.PlayBtnSound();
        };
        UIEventListener.Get(soundsNoBtn.transform.FindChild("Lable").gameObject).onClick = (go) =>
        {
            soundsNoBtn.SetActive(false);
            soundsOffBtn.SetActive(true);
            PlayerPrefs.SetInt(PlayInfo.Instance.PlayName + "_sounds", 1);
            SoundMgr.Instance.PlayBtnSound();
        };
        UIEventListener.Get(setttingOkBtn).onClick = (go) =>
        {
            SoundMgr.Instance.PlayBtnSound();
            settingPnl.gameObject.SetActive(false);
        };
    }
    public override string GetPnlName()
    {
        return UIPnlName.ShopUI.ToString();
    }

    public override void Open()
    {
        base.Open();
        // One depth above this panel keeps the settings sub-panel drawn over it.
        settingPnl.depth = GetComponent<UIPanel>().depth+1;
        // The sub-panel starts hidden on each Open. Only OnClickSettingBtn shows it, and its OK
        // button hides it again.
        settingPnl.gameObject.SetActive(false);
        SettingBtnClickEvent();
        UIEventListener.Get(ColseBtn.gameObject).onClick = OnClickCloseBtn;
        UIEventListener.Get(SettingBtn.gameObject).onClick = OnClickSettingBtn;
        UIEventListener.Get(GoldShopBtn.gameObject).onClick = OnClickGoldShopBtn;
        UIEventListener.Get(GetFreeCubes.gameObject).onClick = OnClickGetFreeCubesBtn;
        UIEventListener.Get(BuZhenBtn.gameObject).onClick = OnClickBuZhenBtn;
        UIEventListener.Get(OtherShopBtn.gameObject).onClick = OnClickOtherShopBtn;
        goldNum.text = PlayInfo.Instance.GoldNum.ToString();
        // Each of the seven tweens plays forward here, and Close resets the same seven. A tween
        // added here needs a matching reset there, or it will not replay on the next Open.
        ColseBtn.PlayForward();
        SettingBtn.PlayForward();
        GoldShopBtn.PlayForward();
        GetFreeCubes.PlayForward();
        BuZhenBtn.PlayForward();
        OtherShopBtn.PlayForward();
        GoldIcon.PlayForward();

    }

    public override void Close()
    {
        ColseBtn.ResetToBeginning();
        SettingBtn.ResetToBeginning();
        GoldShopBtn.ResetToBeginning();
        GetFreeCubes.ResetToBeginning();
        BuZhenBtn.ResetToBeginning();
        OtherShopBtn.ResetToBeginning();
        GoldIcon.ResetToBeginning();
        base.Close();
    }

    /// <summary>
    /// Navigation handlers open the target panel first and then close this one.
    /// </summary>
    void OnClickCloseBtn(GameObject obj) {
        SoundMgr.Instance.PlayBtnSound();
        PnlMgr.Instance.Open(UIPnlName.MainUI);
        Close();
    }

    void OnClickSettingBtn(GameObject obj)
    {
        SoundMgr.Instance.PlayBtnSound();
        settingPnl.gameObject.SetActive(true);
    }

    void OnClickGoldShopBtn(GameObject obj)
    {
        SoundMgr.Instance.PlayBtnSound();
        PnlMgr.Instance.Open(UIPnlName.GoldShopUI);
        Close();
    }

    void OnClickGetFreeCubesBtn(GameObject obj)
    {
        SoundMgr.Instance.PlayBtnSound();
        // With no rewarded video loaded, the click only plays the sound. Otherwise three boxes are
        // added right after show is called, not on an ad-finished callback.
        if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
        {
            AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
            PlayInfo.Instance.AddBoxNum(3);
            PnlMgr.Instance.Open(UIPnlName.DialogUI, "Ball + 3");
        }
    }

    void OnClickBuZhenBtn(GameObject obj)
    {
        SoundMgr.Instance.PlayBtnSound();

        // This button only shows a dialog and leads nowhere else.
        PnlMgr.Instance.Open(UIPnlName.DialogUI, "Coming soon");
    }

    void OnClickOtherShopBtn(GameObject obj)
    {
        SoundMgr.Instance.PlayBtnSound();
        PnlMgr.Instance.Open(UIPnlName.OtherShopUI);
        Close();
    }

}
