/*
 * Gold shop panel. Start publishes the instance in a static field. Open wires the buttons, shows
 * PlayInfo's gold, plays three intro tweens and fills the item slots from shop configs of type 2.
 * Close resets those tweens so the next Open plays them from the start.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldShopPnl : Pnl
{
	[SerializeField]
	private TweenPosition ColseBtn;
	[SerializeField]
	private TweenPosition GoldIcon;
	[SerializeField]
	private TweenPosition GetFreeCubes;
	[SerializeField]
	private UILabel goldNum;
	[SerializeField]
	List<ShopItem> shopItems;

	public static GoldShopPnl Instance;

	public override void Start ()
	{
		Instance = this;
		base.Start ();
	}

	public override string GetPnlName ()
	{
		return UIPnlName.GoldShopUI.ToString ();
	}

	public override void Open ()
	{
		base.Open ();

		UIEventListener.Get (ColseBtn.gameObject).onClick = OnClickCloseBtn;
		UIEventListener.Get (GetFreeCubes.gameObject).onClick = OnClickGetFreeCubesBtn;
		SetGoldNum ();

		this.ColseBtn.PlayForward ();
		this.GetFreeCubes.PlayForward ();
		this.GoldIcon.PlayForward ();

		// Slots pair with configs by index; for example, five slots and three configs fill slots 0
		// to 2 and hide 3 and 4.
		List<CfgShop> listCfgShop = ConfigMgr.Instance.GetCfgShopByType (2);
		for (int i = 0; i < shopItems.Count; i++) {
			if (i < listCfgShop.Count) {
				shopItems [i].SetData (listCfgShop [i]);
			} else {
				shopItems [i].gameObject.SetActive (false);
			}
		}

	}

	/// <summary>
	/// Public, and reachable through the static Instance.
	/// </summary>
	public void SetGoldNum ()
	{
		goldNum.text = PlayInfo.Instance.GoldNum.ToString ();
	}

	public override void Close ()
	{
		base.Close ();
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

	private void OnClickGetFreeCubesBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		// A loaded rewarded video is shown and three balls are added at once; with none loaded,
		// the tap only plays the sound.
		if (AppodealAds.Unity.Api.Appodeal.isLoaded (AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO)) {
			AppodealAds.Unity.Api.Appodeal.show (AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
			PlayInfo.Instance.AddBoxNum (3);
			PnlMgr.Instance.Open (UIPnlName.DialogUI, "Ball + 3");
		}
	}
}
