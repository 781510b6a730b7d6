/*
 * Name-entry panel: the player types a name, OK saves it and moves to skin selection, and exit
 * returns to the loading screen.
 */
using UnityEngine;



public class ReNamePnl : Pnl
{
	[SerializeField]
	private UILabel text;

	[SerializeField]
	private UIButton okbtn;
	[SerializeField]
	private UIButton exitbtn;
	[SerializeField]
	private UIInput mInput;



	public override void Start ()
	{
		base.Start ();
	}

	public override string GetPnlName ()
	{
		return UIPnlName.ReNameUI.ToString ();
	}

	public override void Open ()
	{
		base.Open ();
		UIEventListener.Get (okbtn.gameObject).onClick = OnClickOkBtn;
		UIEventListener.Get (exitbtn.gameObject).onClick = OnClickExitBtn;
		UIEventListener.Get (mInput.gameObject).onClick = OnClickInput;
	}

	public override void SetData (params object[] data)
	{
		base.SetData (data);
	}

	private void OnClickInput (GameObject obj)
	{
		// Tapping the input clears both the input and the label, so a new name starts empty.
		mInput.text = string.Empty;
		text.text = string.Empty;
	}

	private void OnClickOkBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		// OK reads the label, not mInput; an empty label opens a prompt dialog and the panel stays
		// open.
		if (string.IsNullOrEmpty (text.text)) {
			PnlMgr.Instance.Open (UIPnlName.DialogUI, "Enter your name");
		} else {
			PlayInfo.Instance.SaveName (text.text);
			PnlMgr.Instance.Open (UIPnlName.SelectSkinUI);
			this.Close ();
		}
	}

	private void OnClickExitBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		// Exit goes back to LoadingUI without saving.
		PnlMgr.Instance.Open (UIPnlName.LoadingUI);
		Close ();
	}


	public override void Close ()
	{
		base.Close ();
	}
}
