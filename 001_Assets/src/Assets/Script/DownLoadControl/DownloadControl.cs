/*
 * Runs the startup sequence. It loads saved master and user data, fetches all user data when a
 * social key exists but no user table is loaded, logs in, records bonus IDs, refreshes master
 * tables, asks once for download permission, downloads assets with a progress meter, and then
 * picks the next scene. The download starts only when OnFinishTransaction is called after
 * OnStartDownload has set _canStartDownload and called restore.Init. A looping iTween rotation
 * drives the animated loading text through its completion callback.
 */
using CielaSpike;
using Live2D.RuntimeViewer;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DownloadControl : MonoBehaviour
{
	/// <summary>
	/// Member names are read through ToString() as keys in the login response, so each must match
	/// its JSON key exactly.
	/// </summary>
	private enum KEYS
	{
		BonusInfo,
		login,
		mst_login_reward_id,
		surprise
	}

	public static bool isTutorial;

	[SerializeField]
	private GameObject popup;

	[SerializeField]
	private ControlRestore restore;

	[SerializeField]
	private Image _InsideBar;

	[SerializeField]
	private Image _OutsideBar;

	[SerializeField]
	private Sprite[] OutSideBarList;

	[SerializeField]
	private Text _Progress;

	[SerializeField]
	private Text _Message;

	[SerializeField]
	private Text _FirstMessage;

	private Text _Loading;

	[SerializeField]
	private GameObject _FirstloadingTextObj;

	[SerializeField]
	private GameObject _LoadingTextObj;

	[SerializeField]
	private TipsBalloonControl _tipsControl;

	[SerializeField]
	private GameObject _popupPermission;

	private int _LoadIndex;

	private Vector3 loadTextPos;

	private int _CurrentDownloadFile;

	/// <summary>
	/// Overwritten with the downloader's real total in OnSetDownloadNum.
	/// </summary>
	private int _DLFileCount = 1289;

	/// <summary>
	/// Set by OnStartDownload and cleared when used, so each OnStartDownload allows at most one
	/// RunDownload.
	/// </summary>
	private bool _canStartDownload;

	private string loadText = DownloadControl.LOADTEXT_LOADING;

	private static readonly string LOADTEXT_LOADING = "LOADING";

	private static readonly string LOADTEXT_LOAD_IN_DATA = "読み込み中";

	private static readonly string LOADTEXT_LOGIN = "ログイン中";

	private static readonly string LOADTEXT_UPDATE_DATA = "データ更新中";

	private static readonly string LOADTEXT_CONNECTING = "通信中";

	/// <summary>
	/// Per-message X offsets for the loading label, applied when the text animation restarts at
	/// index 0.
	/// </summary>
	private static readonly float LOADTEXT_POSX_LOADING = -50f;

	private static readonly float LOADTEXT_POSX_LOAD_IN_DATA = -50f;

	private static readonly float LOADTEXT_POSX_LOGIN = -50f;

	private static readonly float LOADTEXT_POSX_UPDATE_DATA = -60f;

	private static readonly float LOADTEXT_POSX_CONNECTING = -30f;

	public bool _IsFirst = true;

	private void Start()
	{
		// -1 is SleepTimeout.NeverSleep during loading; OnDestroy restores -2, SystemSetting.
		Screen.sleepTimeout = -1;
		this._Progress.gameObject.SetActive(false);
		this._OutsideBar.gameObject.SetActive(false);
		SceneDirectionManager.active = false;
		this.playInsideBarAnime();
		this.settingLayout();
		// The Thread Ninja coroutine starts on a worker thread. JumpToUnity switches to the main
		// thread and JumpBack returns to the worker.
		this.StartCoroutineAsync(this.loadLocalData());
	}

	private void OnDestroy()
	{
		Screen.sleepTimeout = -2;
	}

	private IEnumerator loadLocalData()
	{
		yield return null;
		// Runs on the worker thread; setLoadText only sets fields and touches no Unity object.
		this.setLoadText(DownloadControl.LOADTEXT_LOAD_IN_DATA, DownloadControl.LOADTEXT_POSX_LOAD_IN_DATA);
		yield return Ninja.JumpToUnity;
		string masterDataPath = WebApi.GI().getMasterDataFilePath();
		string userDataPath = WebApi.GI().getUserDataFilePath();
		yield return Ninja.JumpBack;
		// Both files are parsed on the worker; removal, login and UI steps run back on the main
		// thread.
		bool resultMaster = WebApi.GI().loadMasterData(masterDataPath);
		bool resultUser = WebApi.GI().loadUserData(userDataPath);
		yield return Ninja.JumpToUnity;
		if (!resultMaster)
		{
			WebApi.GI().removeMasterData();
		}
		if (!resultUser)
		{
			WebApi.GI().removeUserData();
		}
		this.setLoadText(DownloadControl.LOADTEXT_LOGIN, DownloadControl.LOADTEXT_POSX_LOGIN);
		string socialKey = WebApi.GI().getSocialKey();
		// With a social key but no user table, all user data is fetched first and login follows in
		// its callback. Otherwise login runs directly.
		if (!string.IsNullOrEmpty(socialKey) && WebApi.GI().trnUserTable == null)
		{
			this.GetAllUserData(DownloadControl.isTutorial);
		}
		else
		{
			this.RunLogin(DownloadControl.isTutorial);
		}
		yield break;
	}

	private void GetAllUserData(bool isTutorial)
	{
		WebApi.GI().Player_getAllData(delegate
		{
			this.RunLogin(isTutorial);
		});
	}

	private void RunLogin(bool tutorial)
	{
		this.setLoadText(DownloadControl.LOADTEXT_LOGIN, DownloadControl.LOADTEXT_POSX_LOGIN);
		WebApi.GI().player_Login(delegate(global::LitJson.JsonData org)
		{
			// Bonus IDs are stored before the master table refresh, so BonusData is filled before
			// OnDownloadComplete chooses between Bonus and Home.
			this.CheckBonus(org);
			string host = (string)org["resource_url"];
			Singleton<Config>.GI().setHost("login host", host);
			this.setLoadText(DownloadControl.LOADTEXT_UPDATE_DATA, DownloadControl.LOADTEXT_POSX_UPDATE_DATA);
			WebApi.GI().system_GetMasterTableByVersion(delegate
			{
				// Stays 0 until OnPushedPermissionOK stores 1. Until then the permission popup
				// appears and waits for OK or cancel.
				if (PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_DOWNLOAD_PERMISSION, 0) == 0)
				{
					this._popupPermission.SetActive(true);
				}
				else
				{
					this.OnStartDownload();
				}
			}, this);
		}, this, tutorial);
	}

	private void CheckBonus(global::LitJson.JsonData org) {
		IDictionary orgAsIDictionary = org;
		// A missing or null BonusInfo leaves BonusData unchanged, and login and surprise are each
		// optional. Each entry's first element is parsed from its string form as a reward record
		// ID.
		if (!orgAsIDictionary.Contains(KEYS.BonusInfo.ToString())) {
			return;
		}
		if (org[KEYS.BonusInfo.ToString()] != null) {
			global::LitJson.JsonData bonusInfo = org [KEYS.BonusInfo.ToString ()];
			if (((IDictionary)bonusInfo).Contains(KEYS.login.ToString()) && bonusInfo[KEYS.login.ToString()] != null) {
				global::LitJson.JsonData loginInfo = bonusInfo [KEYS.login.ToString ()];
				for (int i = 0; i < loginInfo.Count; i++) {
					BonusData.instance.SetLoginRewardRecordID (int.Parse(loginInfo [i] [0].ToString())); 
				}
			}
			if (((IDictionary)bonusInfo).Contains(KEYS.surprise.ToString()) && bonusInfo[KEYS.surprise.ToString()] != null) {
				global::LitJson.JsonData surpriseInfo = bonusInfo [KEYS.surprise.ToString ()];
				for (int i = 0; i < surpriseInfo.Count; i++) {
					BonusData.instance.SetSurpriseRewardRecordID (int.Parse(surpriseInfo [i] [0].ToString()));
				}
			}
		}
	}

	private void RunDownload()
	{
		this.setLoadText(DownloadControl.LOADTEXT_CONNECTING, DownloadControl.LOADTEXT_POSX_CONNECTING);
		// The three callbacks receive the total file count, one call per finished file, and
		// completion.
		base.StartCoroutine(AssetBundleDownloader.instance.downloadFullAsset(delegate(int total)
		{
			this.OnSetDownloadNum(total);
		}, delegate
		{
			this.OnProgressUpdate();
		}, delegate
		{
			this.OnDownloadComplete();
		}));
	}

	private void OnStartDownload()
	{
		this._canStartDownload = true;
		this.restore.Init();
	}

	private void OnSetDownloadNum(int total)
	{
		// A total of zero keeps the percentage and outer bar hidden and starts no tips.
		this._DLFileCount = total;
		this._LoadIndex = 0;
		this.setLoadText(DownloadControl.LOADTEXT_LOADING, DownloadControl.LOADTEXT_POSX_LOADING);
		if (this._DLFileCount != 0)
		{
			this._Progress.gameObject.SetActive(true);
			this._OutsideBar.gameObject.SetActive(true);
			this._OutsideBar.enabled = false;
			this._tipsControl.startTips();
		}
	}

	private void settingLayout()
	{
		// _Loading and loadTextPos must be set here before the first animation tick reads them. A
		// first run uses the first-run text object and starts with "通信中".
		if (this._IsFirst)
		{
			this._FirstMessage.enabled = true;
			this._FirstloadingTextObj.SetActive(true);
			this.loadTextPos = this._FirstloadingTextObj.transform.localPosition;
			this._Loading = this._FirstloadingTextObj.GetComponent<Text>();
			this.setLoadText(DownloadControl.LOADTEXT_CONNECTING, DownloadControl.LOADTEXT_POSX_CONNECTING);
		}
		else
		{
			this._FirstMessage.enabled = false;
			this._LoadingTextObj.SetActive(true);
			this.loadTextPos = this._LoadingTextObj.transform.localPosition;
			this._Loading = this._LoadingTextObj.GetComponent<Text>();
			this.setLoadText(DownloadControl.LOADTEXT_LOADING, DownloadControl.LOADTEXT_POSX_LOADING);
		}
	}

	private void setLoadText(string text, float posX)
	{
		this.loadText = text;
		this.loadTextPos.x = posX;
		// Resetting the index makes the next animation tick rewrite the text and reposition the
		// label.
		this._LoadIndex = 0;
	}

	private void OnProgressUpdate()
	{
		this._CurrentDownloadFile++;
		if (this._DLFileCount != 0)
		{
			// Example: with 1289 files, after 645 updates 645*100/1289 = 50, which shows "50％" and
			// bar sprite 10.
			int num = this._CurrentDownloadFile * 100 / this._DLFileCount;
			// When updates exceed the total, results above 100 are ignored.
			if (num <= 100)
			{
				this._Progress.text = num.ToString() + "％";
				this.outSideMeterUpdate(num);
			}
		}
	}

	private void outSideMeterUpdate(int percent)
	{
		// Below 5% the outer bar is hidden. From 5% it shows sprite percent/5, so 100% reads
		// OutSideBarList[20].
		if (percent < 5)
		{
			this._OutsideBar.enabled = false;
		}
		else
		{
			this._OutsideBar.enabled = true;
			this._OutsideBar.sprite = this.OutSideBarList[percent / 5];
		}
	}

	private void playInsideBarAnime()
	{
		Hashtable args = new Hashtable();
		args.Add("z", -1);
		args.Add("time", 1);
		args.Add("islocal", true);
		args.Add("easetype", iTween.EaseType.linear);
		args.Add("looptype", iTween.LoopType.loop);
		// Each one-second loop completion calls CompleteHandler, which advances the dot animation.
		// RotateBy amounts are in full turns, so -1 is one turn per second.
		args.Add("oncomplete", "CompleteHandler");
		args.Add("oncompletetarget", base.gameObject);
		args.Add("onupdatetarget", base.gameObject);
		iTween.RotateBy(this._InsideBar.gameObject, args);
	}

	private void textAnimeUpdate()
	{
		// Four-tick cycle in which the loop adds one dot per tick. The label goes from "LOADING."
		// to "LOADING....", then index 0 resets the text and position.
		if (this._LoadIndex == 0)
		{
			this._Loading.text = this.loadText;
			this._Loading.transform.localPosition = this.loadTextPos;
		}
		for (int i = this._LoadIndex; i <= this._LoadIndex; i++)
		{
			this._Loading.text += ".";
		}
		this._LoadIndex++;
		if (this._LoadIndex > 3)
		{
			this._LoadIndex = 0;
		}
	}

	private void CompleteHandler()
	{
		this.textAnimeUpdate();
	}

	public void OnDownloadComplete()
	{
		SceneDirectionManager.active = true;
		// After the tutorial, any recorded login or surprise ID leads to Bonus, otherwise to Home.
		// During the tutorial, progress picks the scene: at 0 the first call only opens the popup
		// and a call while it is open moves to Home, and unlisted values stay on this screen.
		if (GameData.IsTutorialEnd())
		{
			if (MonoSingleton<BonusData>.instance.LoginRewardRecordIDs.Count != 0 || MonoSingleton<BonusData>.instance.SurpriseRewardRecordIDs.Count != 0) {
				moveNextScene("Bonus");
			} else {
				moveNextScene("Home");
			}
		}
		else
		{
			int tutorialProgress = GameData.GetTutorialProgress();
			switch (tutorialProgress)
			{
			case 0:
				if (!popup.activeSelf) {
					popup.SetActive (true);
				} else {
					this.moveNextScene("Home");
				}
				break;
			case 1:
	            this.moveNextScene("AreaSelect");
				break;
			case 2:
				this.moveNextScene("NewQuestForTutorial");
				break;
			case 3:
				this.moveNextScene("ResultForTutorial");
				break;
			case 4:
			case 5:
				this.moveNextScene("Home");
				break;
			default:
				break;
			}
		}
	}

	public void OnSkipButton()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		// Sets tutorial progress to 1 through WebApi, then re-runs the scene choice in the
		// callback.
		WebApi.GI().UpdateTutorialProgress(delegate
		{
			this.OnDownloadComplete();
		}, 1);
	}
		

	public void OnStartButton()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		this.OnDownloadComplete();
	}

	private void moveNextScene(string sceneName)
	{
		MonoSingleton<SceneManager>.instance.moveScene(sceneName);
	}

	public void OnPushedPermissionOK()
	{
		MonoSingleton<AudioManager>.instance.UpdateBGM("FirstDownLoad");
		PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_DOWNLOAD_PERMISSION, 1);
		this._popupPermission.GetComponent<PopupController>().ClosePopup();
		this.OnStartDownload();
	}

	public void ONPushedPermissionCancel()
	{
		WebApi.BackToTitle();
	}

	public void OnFinishTransaction()
	{
		// A call before OnStartDownload, or a repeated call, does nothing.
		if (this._canStartDownload)
		{
			this._canStartDownload = false;
			this.RunDownload();
		}
	}
}
