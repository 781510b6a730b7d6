/*
 * Shows a one-button message with an optional callback: SetData takes the text and an optional
 * System.Action, and the button runs that action once, clears it, and closes through PnlMgr
 * instead of the base class.
 */
using UnityEngine;


public class DialogPnl : Pnl
{
	[SerializeField]
	private UILabel text;

	[SerializeField]
	private UIButton btn;

	System.Action call;

	public override void Start ()
	{
		base.Start ();
	}

	public override void Open ()
	{
		base.Open ();
		// Pushed to z -2000 on every open.
		gameObject.transform.localPosition = new Vector3 (0, 0, -2000);
		UIEventListener.Get (btn.gameObject).onClick = OnClickBtn;
	}


	public override string GetPnlName ()
	{
		return UIPnlName.DialogUI.ToString ();
	}



	public override void Close ()
	{
		PnlMgr.Instance.Close (GetPnlName (), true);
	}

	public override void SetData (params object[] data)
	{
		if (data != null && data.Length > 0) {
			text.text = data [0].ToString ();
			if (data.Length > 1) {
				call = (System.Action)data [1];
			}
		}
	}

	private void OnClickBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		if (call != null) {
			call ();
			call = null;
		}
		Close ();
	}
}
