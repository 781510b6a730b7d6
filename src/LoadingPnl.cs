/*
 * Start-screen panel whose tap routes the player: to ReNameUI when there is no saved name, to
 * GameMgr.OpenMain when info exists, and otherwise to SelectSkinUI.
 */
using UnityEngine;

public class LoadingPnl : Pnl
{
	[SerializeField]
	private GameObject clickObj;

	public override string GetPnlName ()
	{
		return UIPnlName.LoadingUI.ToString ();
	}

	public override void Open ()
	{
		base.Open ();
		UIEventListener.Get (clickObj).onClick = OnClickBtn;
	}


	private void OnClickBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		if (!PlayInfo.Instance.IsName) {
			PnlMgr.Instance.Open (UIPnlName.ReNameUI);
			Close ();
			return;
		}
		if (PlayInfo.Instance.IsInfo) {
			// This branch passes the panel name to GameMgr instead of closing here.
			GameMgr.Instance.OpenMain (GetPnlName ());
		} else {
			PnlMgr.Instance.Open (UIPnlName.SelectSkinUI);
			this.Close ();
		}
	}
}
