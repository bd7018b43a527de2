/*
 * Drives one confirmation dialog for friend actions: remove, accept, request, cancel request and
 * reject. A list node first passes its FriendNode to SetFriendData, which copies the user name,
 * grade text and grade sprite. ShowPopup then clears and fills the title and message for the
 * chosen kind and activates the canvas. Cancel closes the dialog through the PopupController,
 * while OK fires the stored node's event, so SetFriendData must run before OK is tapped.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlFriendPopup : MonoBehaviour
{
	/// <summary>
	/// ポップアップ状態
	/// </summary>
	enum FRIEND_POPUP{
		DELETE,
		CONFIRM,
		REQUEST,
		REQUEST_CANCEL,
		REJECT
	}
	/// <summary>
	/// Set by SetFriendData and used by TappedOKBtn, so it stays null until SetFriendData has been
	/// called.
	/// </summary>
	FriendNode data;

	[SerializeField]
	GameObject canvas;

	[SerializeField]
	PopupController popup;

	[SerializeField]
	Text title;
	[SerializeField]
	Text grade;
	[SerializeField]
	Image gradeIcon;
	[SerializeField]
	Text user;
	[SerializeField]
	Text message;

	FRIEND_POPUP currentPopup;

	//ポップアップに表示される文言
	const string TITLE_DELETE = "フレンド解除";
	const string TITLE_CONFIRM = "フレンド承諾";
	const string TITLE_REQUEST = "フレンド申請";
	const string TITLE_REQUEST_CANCEL = "フレンド申請取消";
	const string TITLE_REJECT = "フレンド却下";

	const string MESSAGE_DELETE = "とフレンドを解除してもよろしいですか？";
	const string MESSAGE_CONFIRM = "のフレンド申請を承諾しますか？";
	const string MESSAGE_REQUEST = "にフレンド申請をしますか？";
	const string MESSAGE_REQUEST_CANCEL = "へのフレンド申請を取り消しますか？";
	const string MESSAGE_REJECT = "のフレンド申請を却下してもよろしいですか？";

	/// <summary>
	/// ポップアップに必要なデータを保管
	/// </summary>
	public void SetFriendData (FriendNode data)
	{
		this.data = data;
		user.text = data.userName.text;
		grade.text = data.gradeName.text;
		//Resourcesから画像を取得
		gradeIcon.sprite = Resources.Load<Sprite> (GameData.GetGradePath(data.rank));
	}
	
	public void ShowPopup (int popup)
	{
		// The int comes from UI events and maps by position: 0 DELETE, 1 CONFIRM, 2 REQUEST, 3
		// REQUEST_CANCEL, 4 REJECT. Any other value matches no case, so the dialog opens with the
		// blank title and message left by InitPopupData.
		ShowPopup ((FRIEND_POPUP) popup);
	}

	/// <summary>
	/// ポップアップ表示
	/// </summary>
	/// <param name="popup">ポップアップ種類</param>
	private void ShowPopup (FRIEND_POPUP popup)
	{
		InitPopupData ();
		//ポップアップに表示される文言を保持する
		string title = string.Empty;
		string time = string.Empty;
		string user = string.Empty;
		string message = string.Empty;

		//渡されてきたポップアップが何か確認処理
		switch (popup) {
			//フレンド承諾時
			case FRIEND_POPUP.CONFIRM :
					title = TITLE_CONFIRM;
					message = MESSAGE_CONFIRM;
					break;
			//フレンド解除時
			case FRIEND_POPUP.DELETE :
					title = TITLE_DELETE;
					message = MESSAGE_DELETE;
					break;
			//フレンド申請時
			case FRIEND_POPUP.REQUEST :
					title = TITLE_REQUEST;
					message = MESSAGE_REQUEST;
					break;
			//フレンド申請取り消し時
			case FRIEND_POPUP.REQUEST_CANCEL:
					title = TITLE_REQUEST_CANCEL;
					message = MESSAGE_REQUEST_CANCEL;
					break;
			//フレンド却下時
			case FRIEND_POPUP.REJECT :
					title = TITLE_REJECT;
					message = MESSAGE_REJECT;
					break;
		}
		//フレンド管理用のポップアップに必要なものをセット
		SetPopupData (title, message);
		//ポップアップ表示
		canvas.SetActive (true);
	}
	/// <summary>
	/// フレンド管理用のポップアップに必要な物をセット
	/// </summary>
	void SetPopupData (string title, string message)
	{
		this.title.text = title;
		this.message.text = message;
	}

	void InitPopupData ()
	{
		title.text = string.Empty;
		message.text = string.Empty;

		// Falls back to the canvas's own PopupController when none was assigned in the Inspector,
		// so TappedCancelBtn has something to close.
		if(!popup){
			popup = canvas.gameObject.GetComponent<PopupController>();
		}
	}

	public void TappedCancelBtn ()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE (false);
		popup.ClosePopup ();
	}

	/// <summary>
	/// ＯＫボタンが押されたとき、実行する処理を呼ぶ
	/// </summary>
	public void TappedOKBtn ()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE (true);
		data.ExecuteFunction ();
	}
}
