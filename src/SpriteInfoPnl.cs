/*
 * A single click target routes onward: to the rename panel if the player has no name yet,
 * otherwise to the main screen when PlayInfo.IsInfo is set, or to hero selection when it is not.
 */
using UnityEngine;

public class SpriteInfoPnl : Pnl {
    [SerializeField]
    private GameObject clickObj;
    public override string GetPnlName()
    {
        return UIPnlName.SpritInfoUI.ToString();
    }

    public override void Open()
    {
        base.Open();
        UIEventListener.Get(clickObj).onClick = OnClickBtn;
    }

    void OnClickBtn(GameObject obj)
    {
        SoundMgr.Instance.PlayBtnSound();

        if (!PlayInfo.Instance.IsName) {
            PnlMgr.Instance.Open(UIPnlName.ReNameUI);
            Close();
            return;
        }
        if (PlayInfo.Instance.IsInfo)
        {
            GameMgr.Instance.OpenMain(GetPnlName());
        }
        else {
            PnlMgr.Instance.Open(UIPnlName.SelectSkinUI);
            Close();
        }
    }
}
