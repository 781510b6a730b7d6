/*
 * Item shop panel laid out like the gold shop, but filled from shop configs of type 1 and with an
 * extra button that switches to GoldShopUI. Start publishes the instance statically. Open wires
 * three buttons, shows gold, plays four intro tweens and fills the slots. Close resets the tweens
 * so they replay next time.
 */
using System.Collections.Generic;
using UnityEngine;

public class OtherShopPnl : Pnl
{
	[SerializeField]
	private TweenPosition ColseBtn;
	[SerializeField]
	private TweenPosition GoldIcon;
	[SerializeField]
	private TweenPosition GoldShopBtn;
	[SerializeField]
	private TweenPosition GetFreeCubes;
	[SerializeField]
	private UILabel goldNum;
	[SerializeField]
	List<ShopItem> shopItems;

	public static OtherShopPnl Instance;


	public override void Start ()
	{
		Instance = this;
		base.Start ();
	}

	public override string GetPnlName ()
	{
		return UIPnlName.OtherShopUI.ToString ();
	}


	public void SetGoldNum ()
	{
		goldNum.text = PlayInfo.Instance.GoldNum.ToString ();
	}

	public override void Open ()
	{
		base.Open ();

		UIEventListener.Get (ColseBtn.gameObject).onClick = OnClickCloseBtn;
		UIEventListener.Get (GetFreeCubes.gameObject).onClick = OnClickGetFreeCubesBtn;
		UIEventListener.Get (GoldShopBtn.gameObject).onClick = OnClickGoldShopBtn;

		SetGoldNum ();

		this.ColseBtn.PlayForward ();
		this.GetFreeCubes.PlayForward ();
		this.GoldIcon.PlayForward ();
		this.GoldShopBtn.PlayForward ();
		// Slots pair with configs by index; slots past the config count are hidden.
		List<CfgShop> listCfgShop = ConfigMgr.Instance.GetCfgShopByType (1);
		for (int i = 0; i < shopItems.Count; i++) {
			if (i < listCfgShop.Count) {
				shopItems [i].SetData (listCfgShop [i]);
			} else {
				shopItems [i].gameObject.SetActive (false);
			}
		}
	}
	public override void Close ()
	{
		base.Close ();
		// All four tweens return to their start so the next Open plays them again.
		this.GoldShopBtn.ResetToBeginning ();
		this.ColseBtn.ResetToBeginning ();
		this.GetFreeCubes.ResetToBeginning ();
		this.GoldIcon.ResetToBeginning ();
	}
	/// <summary>
	/// 关闭按钮
	/// </summary>
	private void OnClickCloseBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		PnlMgr.Instance.Open (UIPnlName.MainUI);
		Close ();
	}
	private void OnClickGoldShopBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		// Opens the gold shop before closing this one, so the main screen is not reopened on the
		// way.
		PnlMgr.Instance.Open (UIPnlName.GoldShopUI);
		Close ();
	}

	private void OnClickGetFreeCubesBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		// A loaded rewarded video is shown and three balls are added at once; otherwise the tap
		// only plays the sound.
		if (AppodealAds.Unity.Api.Appodeal.isLoaded (AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO)) {
			AppodealAds.Unity.Api.Appodeal.show (AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
			PlayInfo.Instance.AddBoxNum (3);
			PnlMgr.Instance.Open (UIPnlName.DialogUI, "Ball + 3");
		}
	}
}
