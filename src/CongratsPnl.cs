/*
 * Shows the caught sprite's name and model after a catch and sends the player back to the main
 * screen on OK. SetData takes a CfgSprites and destroys any model left from an earlier call before
 * it builds a new one, so models do not pile up across opens.
 */
using UnityEngine;


public class CongratsPnl : Pnl
{
	[SerializeField]
	private UILabel name;
	[SerializeField]
	private UILabel yaoshuiNum;
	[SerializeField]
	private UIButton okbtn;
	[SerializeField]
	private GameObject mModle;

	private CfgSprites cfgSprites;
	private GameObject modelObj;

	public override string GetPnlName ()
	{
		return UIPnlName.CongratsUI.ToString ();
	}

	public override void Open ()
	{
		base.Open ();
		UIEventListener.Get (okbtn.gameObject).onClick = OnClickOkBtn;
	}

	public override void SetData (params object[] data)
	{
		cfgSprites = (CfgSprites)data [0];
		if (modelObj != null) {
			Destroy (modelObj);
		}
		modelObj = CreateModel (cfgSprites.preName, mModle);
		name.text = cfgSprites.name;
	}

	private void OnClickOkBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		PnlMgr.Instance.Open (UIPnlName.MainUI);
		Close ();
	}

	private GameObject CreateModel (string name, GameObject parentObj)
	{
		GameObject model = Instantiate (ConfigMgr.Instance.GetModel (name));
		if (model.GetComponent<CharacterController> () != null) {
			Destroy (model.GetComponent<CharacterController> ());
		}
		model.transform.parent = parentObj.transform;
		model.transform.localPosition = Vector3.zero;

		// This sets world rotation rather than local, scales by 2, and moves every transform to
		// the UI layer.
		model.transform.rotation = Quaternion.Euler (new Vector3 (0, -155, 0));
		model.transform.localScale = Vector3.one * 2f;



		foreach (Transform item in model.GetComponentsInChildren<Transform>()) {
			item.gameObject.layer = LayerMask.NameToLayer ("UI");
		} 
		return model;
	}
}
