/*
 * Shows the quest start or quest end error popup and handles its OK button. Each Show method sets
 * fixed texts, which a master error-code row replaces when one is found. OK asks the server to
 * abort the dungeon. Its reply then deletes the latest-dungeon save file and returns to the title.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// クエスト出発時のエラーのポップアップ.
/// </summary>
public class StartErrorPopupControl : MonoBehaviour
{
	private const string ERROR_TITLE = "確認";
	private const string ERROR_TEXT = "クエスト出発時にエラーが発生しました。\n中断してタイトルへ戻ります。";
	private const string ERROR_TEXT_END_DUNGEON = "クエスト終了時にエラーが発生しました。\n中断してタイトルへ戻ります。";

	[SerializeField]
	private Text _title;
	[SerializeField]
	private Text _detail;
	[SerializeField]
	private Text _appendText;

	[SerializeField]
	private PopupController _popupController; //ポップアップ用のコントローラー

	/// <summary>
	/// ポップアップを表示.
	/// </summary>
	/// <param name="appendMessage">エラーに出す追加メッセージ文.</param>
	public void Show(string appendMessage = "")
	{
		_title.text = ERROR_TITLE;
		_detail.text = ERROR_TEXT;

		// When the master row exists, its title and text replace both constant defaults.
		DBRecord.mstErrorCode mstErrorCode = WebApiUtility.getMstErrorCode(200003);
		if (mstErrorCode != null)
		{
			_title.text = mstErrorCode.title;
			_detail.text = mstErrorCode.text;
		}

		// Only Show sets the append text. ShowQuestError leaves whatever text it already held.
		_appendText.text = appendMessage;
		gameObject.SetActive(true);
	}
        
	/// <summary>
	/// ポップアップを表示.
	/// </summary>
	public void ShowQuestError()
	{
		_title.text = ERROR_TITLE;
		_detail.text = ERROR_TEXT_END_DUNGEON;
		
		DBRecord.mstErrorCode mstErrorCode = WebApiUtility.getMstErrorCode(200004);
		if (mstErrorCode != null)
		{
			_title.text = mstErrorCode.title;
			_detail.text = mstErrorCode.text;
		}

		gameObject.SetActive(true);
	}

	/// <summary>
	/// OKボタンを押したときの処理.
	/// </summary>
	public void OnClickOkButton()
	{
		// ゲーム情報などをクリア
		WebApi.GI().Dungeon_AbortDungeon((JsonData data) =>
		{
			// The save file is deleted and the title is loaded only inside the abort reply, so
			// neither happens before the server answers.
			SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_LATEST_DUNGEON));
			WebApi.BackToTitle();
		});
	}
}
