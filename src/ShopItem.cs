/*
 * One shop entry: SetData shows a CfgShop's amount and price and hooks its button to OnClickPlay.
 * A click charges gold for type 1 entries, then grants a reward chosen by currencyType. Last, it
 * asks any open gold or other shop panel to refresh its gold display.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    
    [HelpAttribute("图标")]
    [SerializeField]
    private UISprite icon;
    [HelpAttribute("价格")]
    [SerializeField]
    private UILabel mPricetxt;
    [HelpAttribute("刷新数量")]
    [SerializeField]
    UILabel goldNum;
    [HelpAttribute("玩家按钮")]
    [SerializeField]
    GameObject playBtn;
    public CfgShop cfgShop;

    public void Start()
    {
    }

    /// <summary>
    /// 类型  // 1为金币 2为药水 3宝箱 4诱饵
    /// </summary>
    /// <param name="datas"></param>
    public void SetData(params object[] datas)
    {
        cfgShop = (CfgShop)datas[0];
        // goldNum is optional on the prefab; the price label is not.
        if (goldNum != null) {
            goldNum.text = cfgShop.playCount.ToString();
        }
        // Gold-priced entries show a bare number; all others get a $ suffix.
        if (cfgShop.type != 1)
        {
            mPricetxt.text = cfgShop.price + "$";
        }
        else {
            mPricetxt.text = cfgShop.price.ToString();
        }
        UIEventListener.Get(playBtn).onClick = OnClickPlay;
    }


    public void OnClickPlay(GameObject go) {
        SoundMgr.Instance.PlayBtnSound();
        // Only type 1 entries are charged here. For example, price 50 with 80 gold leaves 30,
        // while 40 gold shows the dialog and grants nothing.
        if (cfgShop.type == 1)
        {
            if (PlayInfo.Instance.GoldNum < cfgShop.price)
            {
                PnlMgr.Instance.Open(UIPnlName.DialogUI, "Not enough gold，Watch AD to win");
                return;
            }
            PlayInfo.Instance.GoldNum -= (int)cfgShop.price;
            PlayInfo.Instance.GoldNum = PlayInfo.Instance.GoldNum > 0 ? PlayInfo.Instance.GoldNum : 0;
        }
        // currencyType picks the reward: 2, 3 and 4 add playCount to yaoshui, boxNum or lure. Any
        // value outside 1 to 4 grants nothing.
        switch (cfgShop.currencyType) {
            case 1:
                // The reward is given right after show is called, not on an ad-finished callback;
                // if no ad is loaded, a gold-priced item gives its price back.
                if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
                {
                    AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
                    PlayInfo.Instance.GoldNum += cfgShop.playCount;//指定金币数量
                    PnlMgr.Instance.Open(UIPnlName.DialogUI, "Win 10 gold");
                }
                else if (cfgShop.type == 1)
                {
                    PlayInfo.Instance.GoldNum += (int)cfgShop.price;
                }
                break;
            case 2:
                PlayInfo.Instance.yaoshui += cfgShop.playCount;
                break;
            case 3:
                PlayInfo.Instance.boxNum += cfgShop.playCount;
                break;
            case 4:
                PlayInfo.Instance.lure += cfgShop.playCount;
                break;
        
        }
        // Either shop panel may be closed, so each refresh is guarded by a null check on its
        // Instance.
        if (GoldShopPnl.Instance != null) {
            GoldShopPnl.Instance.SetGoldNum();
        }
        if (OtherShopPnl.Instance != null) {
            OtherShopPnl.Instance.SetGoldNum();
        }
    }
}
