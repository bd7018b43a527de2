/*
 * Shows a gem-shortage popup. Its OK button either breaks up the multiplayer room or opens the
 * purchase scene. When the player is the room's member_1, a leave popup is shown whose OK calls
 * the room-leave API and goes back a scene only after the reply. Any other player moves straight
 * to the purchase scene.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ReturnPopUpControl : MonoBehaviour {

	private const string TEXT_1_SHOP="ゆうしゃ石が不足しています。";
	private const string TITLE_SHOP="ゆうしゃ石不足";

	[SerializeField]
	private Text title;
	[SerializeField]
	private Text detail;
	[SerializeField]
	private Button buttonOk;

	[SerializeField]
	private PopupController canvas_popup;
	[SerializeField]
	private GameObject popupBase;
	[SerializeField]
	private GameObject mask;

	public void shopPopUp()
	{
		canvas_popup.gameObject.SetActive(true);

		popupBase.SetActive (true);
		mask.SetActive (true);

		title.text = TITLE_SHOP;
		detail.text = TEXT_1_SHOP;
	}
	
	public void OnPressOkButton()
    {
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		// Uses the first player record as the current player.
		int player_id = WebApi.GI().trnUserTable.trn_user_player[0].id;
		DBRecord.MultiRoomData room = MonoSingleton<RoomData>.instance.GetData();

		// 自分がルームリーダーかチェック
		// リーダーだったらマルチフレンド解散ポップアップに飛ぶ
		// リーダー以外なら課金画面に飛ぶ
		if (player_id == room.member_1.player_data_id) {
			InitPopup leaveMultiRoomPopup = GameObject.Find("Canvas_MultiQuestStart/Popup_Leave").GetComponent<InitPopup>();
			leaveMultiRoomPopup.SetMessage(InitPopup.POPUP_TYPE.BREAK_ROOM);
			leaveMultiRoomPopup.SetCallbackOkButton(() => {
				// CancelCheck2が実行される前にsceneBackしないとバグるため、コールバックを設定し、
				// 退室後、scenebackを実行
				ExecuteMultiQuestLeave(() => {
					MonoSingleton<SceneManager>.instance.sceneBack();
				});
			});
			leaveMultiRoomPopup.transform.GetChild(0).gameObject.SetActive(true);
		} else {
			MonoSingleton<SceneManager>.instance.moveScene("HeroStonePurchase");
		}
	}

	private void ExecuteMultiQuestLeave(System.Action callback)
	{
		// Only the success handler runs the callback. With null passed as the second argument, the
		// scene does not go back if the leave request fails.
		WebApi.GI().Multi_RoomLeave((LitJson.JsonData e0) => {
			callback();
		}, null);
	}
}
