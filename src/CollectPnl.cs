/*
 * Runs the catch screen for one pet. Open wires the buttons, resets the catch flags and loads a
 * Collect object from the "Models/Collect" resource when none exists. SetData needs that object:
 * it hands it the pet plus the Caught and ThrowBall callbacks and builds a display model under
 * mModel. Every frame Update pins the name label above the screen point Collect reports and, until
 * a catch succeeds, swaps the HUD for the ring and sizes the inner ring. Caught's delayed steps
 * are kept in waitDos so Close can stop them before it destroys the model and the Collect object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectPnl : Pnl
{

	/// <summary>
	/// World-space offset added to the label position in Update, lifting the name 0.6 units above
	/// the point Collect reports.
	/// </summary>
	public Vector3 nameoffset = new Vector3 (0, 0.6f, 0f);

	[SerializeField]
	private GameObject exitBtn;

	[SerializeField]
	private UILabel name;

	[SerializeField]
	private GameObject CaptureBtn;

	[SerializeField]
	private UITexture captureImg;

	[SerializeField]
	private GameObject mRingObj;

	[SerializeField]
	private GameObject mring1Obj;

	[SerializeField]
	private UILabel boxNum;

	[SerializeField]
	private UILabel CaughtLable;

	[SerializeField]
	private GameObject watchObj;

	[SerializeField]
	private GameObject effectObj;

	[SerializeField]
	private GameObject webCameraBtn;

	[SerializeField]
	private GameObject bg;

	[SerializeField]
	private WebcamManager webcamManager;

	[SerializeField]
	private GameObject mModel;

	/// <summary>
	/// Model built by SetData; Close destroys it.
	/// </summary>
	private GameObject spModel;

	private Collect collect;
	private BallTriggerEnter ballTriggerEnter;

	public override string GetPnlName ()
	{
		return UIPnlName.CollectUI.ToString ();
	}

	private bool IsCapture;
	private Pet pet;
	private CfgSprites cfgSprites;

	private GameObject spriteModelObj;


	/// <summary>
	/// Set by Caught and cleared only by the next Open; while true, Update stops calling Pokeball
	/// and scaling the inner ring, but the name label keeps following.
	/// </summary>
	private bool isCaughtSuccess;




	/// <summary>
	/// With isBall true the exit button, name, ball count, capture button and capture image hide
	/// and the ring shows; false reverses every one of them.
	/// </summary>
	private void Pokeball (bool isBall)
	{
		exitBtn.gameObject.SetActive (!isBall);
		name.gameObject.SetActive (!isBall);
		boxNum.gameObject.SetActive (!isBall);
		CaptureBtn.gameObject.SetActive (!isBall);
		captureImg.gameObject.SetActive (!isBall);
		mRingObj.SetActive (isBall);
	}

	public override void Open ()
	{
		base.Open ();
		UIEventListener.Get (exitBtn.gameObject).onClick = OnClickExitBtn;
		UIEventListener.Get (CaptureBtn.gameObject).onClick = OnClickCapture;
		UIEventListener.Get (watchObj.gameObject).onClick = OnClickWatch;
		UIEventListener.Get (webCameraBtn.gameObject).onClick = OnClickWebCamera;
		IsCapture = false;
		isCaughtSuccess = false;
		effectObj.SetActive (false);
		// Close destroys the Collect object without clearing the field, but Unity's equality check
		// reports a destroyed object as null, so a reopen builds a fresh one here.
		if (collect == null) {
			CreateCollect ();
		}
		mModel.gameObject.SetActive (false);
		// The watch-ad button shows only when no balls are left.
		watchObj.SetActive (PlayInfo.Instance.boxNum <= 0);
	}


	public override void Close ()
	{
		// Stops any pending steps Caught scheduled; without this the 3.1 s step would still open
		// CongratsUI after the panel closed.
		for (int i = 0; i < waitDos.Count; i++) {
			GameMgr.Instance.StopWaitDo (waitDos [i]);
		}
		waitDos.Clear ();
		if (spModel != null) {
			Destroy (spModel);
		}
		if (collect != null) {
			Destroy (collect.gameObject);
		}
		base.Close ();
	}


	/// <summary>
	/// Starts true, so the first tap turns the webcam on; OnClickWebCamera flips it after each use.
	/// </summary>
	bool isWebCamera = true;

	private void CreateCollect ()
	{
		GameObject go = GameObject.Instantiate<GameObject> (AssetsManager.LoadResource<GameObject> ("Models/Collect"));
		collect = go.GetComponent<Collect> ();
	}

	private void OnClickWebCamera (GameObject go)
	{
		SoundMgr.Instance.PlayBtnSound ();
		// Example: with the flag true the background hides, the webcam manager is enabled and
		// shown and Collect is passed true; the flag then becomes false, so the next tap reverses
		// all four.
		bg.SetActive (!isWebCamera);
		webcamManager.enabled = isWebCamera;
		webcamManager.gameObject.SetActive (isWebCamera);
		collect.OpenWebCamera (isWebCamera);
		isWebCamera = !isWebCamera;
	}

	private void OnClickCapture (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		// A capture is still running; the tap is ignored so tweens do not stack on captureImg.
		if (IsCapture) {
			return;
		}
		StartCoroutine (CaptureScreenshot ());
	}

	/// <summary>
	/// Handles returned by GameMgr.WaitDo in Caught, kept so Close can stop them.
	/// </summary>
	List<Coroutine> waitDos = new List<Coroutine> ();

	private void OnClickWatch (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		// If an Appodeal rewarded video is loaded, it is shown and three balls are added at once
		// along with a dialog; otherwise nothing is added, but the steps below still run.
		if (AppodealAds.Unity.Api.Appodeal.isLoaded (AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO)) {
			AppodealAds.Unity.Api.Appodeal.show (AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
			PlayInfo.Instance.AddBoxNum (3);
			PnlMgr.Instance.Open (UIPnlName.DialogUI, "Ball + 3");
		}
		boxNum.text = PlayInfo.Instance.boxNum.ToString ();
		// The button hides and the pokeball is shown whether or not an ad played.
		watchObj.SetActive (false);
		collect.pokeball.gameObject.SetActive (true);
	}

	private void OnClickExitBtn (GameObject obj)
	{
		SoundMgr.Instance.PlayBtnSound ();
		PnlMgr.Instance.Open (UIPnlName.MainUI);
		Close ();
	}

	public override void SetData (params object[] data)
	{
		// data[0] must be a Pet whose cfg is a CfgSprites, and collect must already exist from
		// Open.
		pet = (Pet)data [0];
		cfgSprites = (CfgSprites)pet.cfg;
		name.text = cfgSprites.name;
		boxNum.text = PlayInfo.Instance.boxNum.ToString ();


		System.Action a = Caught;

		System.Action b = ThrowBall;
		collect.SetData (pet, a, b);
		spModel=	CreateModel (cfgSprites.preName, mModel);
		CaughtLable.text = string.Empty;
	}

	private void Caught ()
	{
		isCaughtSuccess = true;
		CaughtLable.text = cfgSprites.name + " is caught";
		// The ball count is blanked and the ring hidden; isCaughtSuccess keeps Update from showing
		// the ring again.
		boxNum.text = string.Empty;
		mRingObj.SetActive (false);

		// At 1.1 s the model, catch sound and effect appear; at 3.1 s CongratsUI opens with the
		// pet's config and this panel closes.
		waitDos.Add (GameMgr.Instance.WaitDo (1.1f, () => {
			mModel.gameObject.SetActive (true);
			SoundMgr.Instance.PlayCatchSound ();
			effectObj.SetActive (true);
		}));

		waitDos.Add (GameMgr.Instance.WaitDo (3.1f, () => {
			PnlMgr.Instance.Open (UIPnlName.CongratsUI, cfgSprites);
			this.Close ();
		})); 
	}

	private void ThrowBall ()
	{
		// Example: with one ball left the count drops to 0 and the watch button appears.
		PlayInfo.Instance.boxNum -= 1;
		boxNum.text = PlayInfo.Instance.boxNum.ToString ();
		watchObj.SetActive (PlayInfo.Instance.boxNum <= 0);
	}

	private IEnumerator CaptureScreenshot ()
	{
		// Set before the first yield and cleared after the 1 s tween and reset below.
		IsCapture = true;
		// ReadPixels reads what has already been rendered, so the read waits until the frame is
		// finished.
		yield return new WaitForEndOfFrame ();
		// The region is the whole screen; a 1080x1920 screen gives a 1080x1920 RGB24 texture
		// without mipmaps.
		Rect regionToRead = new Rect (Screen.width * 0.0f, Screen.height * 0.0f, Screen.width * 1f, Screen.height * 1f);
		Texture2D screenShot = new Texture2D ((int)regionToRead.width, (int)regionToRead.height, TextureFormat.RGB24, false);
		screenShot.ReadPixels (regionToRead, 0, 0);
		screenShot.Apply ();
		captureImg.mainTexture = screenShot;
		byte[] bytes = screenShot.EncodeToPNG ();
		// The file goes in the app's persistent data folder and is named by the current tick
		// count, so each capture gets its own file.
		string filename = Application.persistentDataPath + "/" + System.DateTime.Now.Ticks + ".png";
		System.IO.File.WriteAllBytes (filename, bytes);

		yield return new WaitForEndOfFrame ();
		// The shot shrinks from 0.8 to zero scale while it moves toward a fixed local position,
		// both over one second.
		captureImg.transform.localScale = Vector3.one * 0.8f;
		TweenScale ts = captureImg.gameObject.AddComponent<TweenScale> ();
		ts.duration = 1;
		ts.from = Vector3.one * 0.8f;
		ts.to = Vector3.zero;
		ts.PlayForward ();
		TweenPosition tp = captureImg.gameObject.AddComponent<TweenPosition> ();
		tp.duration = 1;
		tp.to = new Vector3 (444, -860, -1000);
		tp.PlayForward ();
		yield return new WaitForSeconds (1);
		// Each capture adds new tween components, so after the tween they are removed and the
		// image is reset, hidden, at its start position.
		captureImg.transform.localScale = Vector3.zero;
		captureImg.transform.localPosition = new Vector3 (0, 0, -1000);
		if (captureImg.gameObject.GetComponent<TweenScale> ()!=null) {
			Destroy (captureImg.gameObject.GetComponent<TweenScale> ());
		}
		if (captureImg.gameObject.GetComponent<TweenPosition> ()!=null) {
			Destroy (captureImg.gameObject.GetComponent<TweenPosition> ());
		}
		// Frees the screenshot texture; every capture makes a new one.
		Destroy (screenShot);
		IsCapture = false;
	}

	private void Update ()
	{
		if (collect != null) {
			// The Collect screen point is turned into UI-camera world space before the offset is
			// added.
			name.transform.position = PnlMgr.Instance.uiCamera.ScreenToWorldPoint (collect.GetScreen ()) + nameoffset;
		}
		if (isCaughtSuccess) {
			return;
		}
		if (collect != null) {
			Pokeball (collect.IsPokeballing);
			// The inner ring's scale follows the size reported by Collect's own trigger component.
			mring1Obj.transform.localScale = Vector3.one * collect.ballTriggerEnter.size;
		}
	}

	/// <summary>
	/// The model loses its BoxCollider and CharacterController and gets a BallTriggerEnter, then
	/// sits at the parent's origin with a fixed -155 degree turn and 120x scale.
	/// </summary>
	private GameObject CreateModel (string name, GameObject parentObj)
	{
		GameObject model = Instantiate (ConfigMgr.Instance.GetModel (name));
		if (model.GetComponent<BoxCollider> () != null) {
			Destroy (model.GetComponent<BoxCollider> ());
		}
		if (model.GetComponent<CharacterController> () != null) {
			Destroy (model.GetComponent<CharacterController> ());
		}
		ballTriggerEnter = model.AddComponent<BallTriggerEnter> ();

		model.transform.parent = parentObj.transform;
		model.transform.localPosition = new Vector3 (0, 0, 0);
		model.transform.localRotation = Quaternion.Euler (new Vector3 (0, -155, 0));
		model.transform.localScale = Vector3.one * 120f;

		// GetComponentsInChildren includes the root, so the model and each child move to the UI
		// layer.
		foreach (Transform item in model.GetComponentsInChildren<Transform>()) {
			item.gameObject.layer = LayerMask.NameToLayer ("UI");
		} 
		return model;
	}
}
