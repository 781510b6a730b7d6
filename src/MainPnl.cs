/*
 * Main map HUD. Open wires five buttons, shows counts, starts GPS, shows the title manager and
 * monster names, and moves PointerBox under the main camera with a zeroed local pose; Close hides
 * the title manager and names again. Update turns the pointer to PointerBox's angle and rewrites
 * the counts every frame, so changes made elsewhere show without a refresh call.
 */
using UnityEngine;


public class MainPnl : Pnl
{
	[SerializeField]
	private GameObject exitBtn;
	[SerializeField]
	private UILabel gold;
	[SerializeField]
	private UILabel qiu;
	[SerializeField]
	private UILabel luretxt;
	[SerializeField]
	private GameObject lureBtn;
	[SerializeField]
	private GameObject boxBtn;

	[SerializeField]
	private GameObject pvpBtn;

	[SerializeField]
	private GameObject watchBtn;

	[SerializeField]
	private GameObject pointer;

	/// <summary>
	/// Replaces the base Start, which is empty, and only logs.
	/// </summary>
	public override void Start ()
	{
		Debug.Log ("ad load");
	}

	public override string GetPnlName ()
	{
		return UIPnlName.MainUI.ToString ();
	}

	public override void Open ()
	{
		base.Open ();
		UIEventListener.Get (exitBtn.gameObject).onClick = OnClickExitBtn;
		UIEventListener.Get (lureBtn.gameObject).onClick = OnClicklureBtn;
		UIEventListener.Get (boxBtn.gameObject).onClick = OnClickboxBtn;
		UIEventListener.Get (watchBtn.gameObject).onClick = OnClickwatchBtn;
		UIEventListener.Get (pvpBtn.gameObject).onClick = OnClickpvpBtn;
		SetView ();
		GameMgr.Instance.StartGPS ();
		TitleManager.Instance.gameObject.SetActive (true);
		// Reparenting and then zeroing the local pose puts PointerBox exactly at the camera's
		// position and orientation.
		PointerBox.Instance.transform.parent = PlayerControl.Instance.mainCamera.transform;
		PointerBox.Instance.transform.localPosition = Vector3.zero;
		PointerBox.Instance.transform.localScale = Vector3.one;
		PointerBox.Instance.transform.localRotation = Quaternion.identity;
		PnlMgr.Instance.monsterNamesObj.SetActive (true);
	}


	public override void Close ()
	{
		base.Close ();
		TitleManager.Instance.gameObject.SetActive (false);
		PnlMgr.Instance.monsterNamesObj.SetActive (false);
	}

	public void Update ()
	{
		// The angle is applied about the z axis only.
		pointer.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, PointerBox.Instance.Angle));
		SetView ();
	}

	private void SetView ()
	{
		// The gold label shows PlayInfo.cup, not GoldNum; qiu shows the ball count.
		gold.text = PlayInfo.Instance.cup.ToString ();
		qiu.text = PlayInfo.Instance.boxNum.ToString ();
		luretxt.text = PlayInfo.Instance.lure.ToString ();
	}

	private void OnClickpvpBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		PnlMgr.Instance.Open (UIPnlName.DialogUI,"Coming soon");
	}

	private void OnClicklureBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		// A lure is spent only when at least one is left; at zero a dialog shows and nothing
		// changes. Example: one lure becomes zero and CreateAroundSpriteModel runs.
		if (PlayInfo.Instance.lure <= 0) {
			PnlMgr.Instance.Open (UIPnlName.DialogUI,"No lure");
			return;
		}
		PlayInfo.Instance.lure -= 1;
		HerosControl.Instance.CreateAroundSpriteModel ();
	}

	private void OnClickboxBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		PnlMgr.Instance.Open (UIPnlName.ShopUI);
		Close ();
	}

	private void OnClickwatchBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		if (AppodealAds.Unity.Api.Appodeal.isLoaded (AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO)) {
			AppodealAds.Unity.Api.Appodeal.show (AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
			PlayInfo.Instance.AddBoxNum (3);
			PnlMgr.Instance.Open (UIPnlName.DialogUI, "Ball + 3");
		}
	}

	private void OnClickExitBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		PnlMgr.Instance.Open (UIPnlName.SkinInfoUI);
		Close ();
	}

	public override void SetData (params object[] data)
	{
	}
}
