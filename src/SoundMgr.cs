/*
 * Keeps a static instance set in Start, starts the background music and keeps its object across
 * scene loads. Each effect method plays its clip through NGUITools unless the player's key (player
 * name plus "_sounds") stores -1, and the music uses the "_music" key the same way. A missing key
 * reads as 0 in PlayerPrefs, so sound and music are on by default.
 */
using UnityEngine;

/// <summary>
/// 音效管理者
/// </summary>
public class SoundMgr : MonoBehaviour {
	public static SoundMgr Instance;

	[SerializeField]
	AudioClip ballClip;
	[SerializeField]
	AudioClip btnClip;
	[SerializeField]
	AudioClip catchClip;
	[SerializeField]
	AudioClip lureClip;
	[SerializeField]
	AudioClip mainClip;

	[SerializeField] AudioSource mainSound;

	void Start () {
		// Instance is only assigned here, so it stays null until this Start runs.
		Instance = this;
		PlayMainSound ();
		DontDestroyOnLoad (this);
	}

	/// <summary>
	/// 播放按球音效
	/// </summary>
	public void PlayBallSound(){
		if (PlayerPrefs.GetInt(PlayInfo.Instance.PlayName+"_sounds")!=-1) {
			NGUITools.PlaySound(ballClip);
		}
	}

	/// <summary>
	/// 播放按钮音效
	/// </summary>
	public void PlayBtnSound(){
		if (PlayerPrefs.GetInt(PlayInfo.Instance.PlayName+"_sounds")!=-1) {
			NGUITools.PlaySound(btnClip);
		}
	}

	/// <summary>
	/// 播放捕获成功
	/// </summary>
	public void PlayCatchSound(){
		if (PlayerPrefs.GetInt(PlayInfo.Instance.PlayName+"_sounds")!=-1) {
			NGUITools.PlaySound(catchClip);
		}
	}

	/// <summary>
	/// 播放抛竿音效
	/// </summary>
	public void PlayLureSound(){
		if (PlayerPrefs.GetInt(PlayInfo.Instance.PlayName+"_sounds")!=-1) {
			NGUITools.PlaySound(lureClip);
		}
	}

	/// <summary>
	/// 播放背景音乐
	/// </summary>
	public void PlayMainSound(){
		// This method also stops the music when it is switched off, so it can be called again
		// after the setting changes.
		if (PlayerPrefs.GetInt(PlayInfo.Instance.PlayName+"_music")!=-1) {
			mainSound.Play();
		} else {
			mainSound.Stop();
		}
	}

	/// <summary>
	///  关闭背景音乐
	/// </summary>
	public void StopMainSound(){
		// This method ignores the stored music setting.
		mainSound.Stop ();
	}
}
