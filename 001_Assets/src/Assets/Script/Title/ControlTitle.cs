using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトル画面（Title シーンの起点）。常駐する ConnectionManager を用意し、利用規約の同意、
/// 接続先の取得、引き継ぎコードの入力を受けてダウンロード画面へ進む。
/// </summary>
public class ControlTitle : MonoBehaviour
{
	private const string CONNECTION_MANAGER = "ConnectionManager";
	private const string SCENE_TITLE = "Title";
	private const string SCENE_DOWNLOAD = "Download";
	private const int TITLE_CALL_COUNT = 6;

	[SerializeField]
	private Text userIdText;

	[SerializeField]
	private Button startButton;

	[SerializeField]
	private InputField moveDataIdInput;

	[SerializeField]
	private InputField moveDataPasswordInput;

	[SerializeField]
	private Button moveDataButton;

	[SerializeField]
	private DataPortingPublishErrorPopup errorPopup;

	[SerializeField]
	private WebviewManager webviewManager;

	void Awake()
	{
		// 接続管理（AppInit・AppObject）は最初の起動時にひとつだけ作り、以後残す
		if (GameObject.Find(CONNECTION_MANAGER) == null)
		{
			new GameObject(CONNECTION_MANAGER, typeof(AppInit), typeof(AppObject));
		}
	}

	void Start()
	{
		AudioManager audioManager = MonoSingleton<AudioManager>.instance;
		audioManager.UpdateBGM(SCENE_TITLE);
		audioManager.PlayTitleCall(Random.Range(0, TITLE_CALL_COUNT));
		showUserId();

		// 接続の準備ができるまで押せない（通信はひとつずつしか送れない）
		setButtonsInteractable(false);
		startButton.onClick.AddListener(OnPushedStart);
		moveDataButton.onClick.AddListener(OnPushedMoveData);

		// 利用規約に同意するまでは規約を表示し、閉じたら同意とする
		if (PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_CAN_AGREEMENT, 0) != 1)
		{
			webviewManager.ShowWebview(WebviewManager.WEBVIEW.POLICY_BEFORE_LOGIN, 0, () => {
				PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREF_CAN_AGREEMENT, 1);
				PlayerPrefs.Save();
				prepareConnection();
			});
		}
		else
		{
			prepareConnection();
		}
	}

	// ソーシャルキーが無い（初回・引き継ぎ前）ときは接続先を問い合わせてから始められるようにする
	private void prepareConnection()
	{
		if (string.IsNullOrEmpty(WebApi.GI().getSocialKey()))
		{
			WebApi.GI().system_getAccessUrl(() => { setButtonsInteractable(true); });
		}
		else
		{
			setButtonsInteractable(true);
		}
	}

	private void setButtonsInteractable(bool interactable)
	{
		startButton.interactable = interactable;
		moveDataButton.interactable = interactable;
	}

	private void showUserId()
	{
		int userId = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_TITLE_USER_ID, 0);
		userIdText.text = (userId == 0) ? string.Empty : "ID:" + userId;
	}

	private void OnPushedStart()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		MonoSingleton<SceneManager>.instance.moveScene(SCENE_DOWNLOAD);
	}

	// 引き継ぎコードとパスワードで別の端末のデータを引き継ぐ
	private void OnPushedMoveData()
	{
		string moveDataId = moveDataIdInput.text;
		string password = moveDataPasswordInput.text;
		if (string.IsNullOrEmpty(moveDataId) || string.IsNullOrEmpty(password))
		{
			errorPopup.SetErrorPopup("引き継ぎコードとパスワードを入力してください。");
			return;
		}

		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		WebApi.GI().Player_execMoveData(() => {
			// 端末に残っている前のプレイヤーのデータを消して、引き継いだキーで始め直す
			WebApi.GI().removeUserData();
			WebApi.GI().Start();
			MonoSingleton<SceneManager>.instance.moveScene(SCENE_DOWNLOAD);
		}, moveDataId, password);
	}
}
