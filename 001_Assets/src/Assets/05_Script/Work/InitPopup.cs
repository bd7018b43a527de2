/*
 * Fills a Unity UI popup's title and message labels from a fixed set of Japanese string constants
 * chosen by popup kind, and attaches click handlers to its buttons. A caller passes a POPUP_TYPE
 * to SetMessage, whose switch picks a title/message constant pair and hands it to SetText, then
 * SetCallback wires the optional callback to the general button. A second SetMessage overload lets
 * the caller supply the message text instead, for one type only. The OK button is wired separately
 * through SetCallbackOkButton. Both click handlers play the button sound effect through the
 * AudioManager singleton before running the callback. The Text and Button references are assigned
 * in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ポップアップ生成用クラス
/// </summary>
public class InitPopup : MonoBehaviour
{
	/// <summary>
	/// ポップアップダイアログタイプ
	/// </summary>
	public enum POPUP_TYPE : int
	{
		//協力クエス受注時に編成が未完了
		MULTI_EDIT_SETTING_STILL = 0,			
		//協力クエスト部員が未設定
		MULTI_EDIT_SETTING_COMPLETE = 1,		
		//協力クエスト受注受付が開始されたが、部員の設定が行われていない。
		MULTI_EDIT_SETTING_EMPTY 	= 2,		
		//協力クエスト受注受付締め切りになり解散
		MULTI_QUEST_START_TIMEUP 	= 3,		
		//メンバー設定（リーダーを解除しようとした
		EQUIP_JOB_LEADER 			= 4,
		//メンバー設定（ルーム受付している部員を解除しようとした）
		EQUIP_JOB_QUEST 			= 5,
		//ルーム検索でルームがない。
		ROOM_NOT_EXSIT 				= 6,
		//ルーム参加失敗
		ENTRY_ROOM_FAILED 			= 7,
		//コーチ時間制限 
		WAIT_FEW_MINUTES 			= 8,
		//コインが足りないとき
		NO_COIN 					= 9,
		//ルームを解散時
		BREAK_ROOM 					= 10,
		//ルームから退出時
		LEAVE_ROOM 					= 11,
		//チュートリアル中にフレンド画面に移動場合のともチャレンジ
		WARNING_TUTORIAL 			= 12,
		//協力クエスト行く前のメンバー設定に戻ろうとした時のポップアップ
		WARNING_BEFORE_MEMBER_SETTING = 13,
		//チュートリアル中に部員編成に移動したときのポップアップ
		WARNING_TUTORIAL_EQUIPJOB 	= 14,
		//入力名不正
		ERROR_INPUT_INVALID_NAME 	= 20020,
		//文字数上限(コーチ名)
		ERROR_INPUT_STRING_NUM_OVER_12 = 20034,
		//文字数上限(ひとことコメント)
		ERROR_INPUT_STRING_NUM_OVER_50  = 20035,
		//購入正常
		PURCHASE_SUCCESS = 20036,
		//購入エラー
		PURCHASE_FAIL = 20037,
		//購入をキャンセル
		PURCHASE_CANCEL = 20038,
		//購入完了エラー
		PURCHASE_CONSUME_FAIL = 20039,
		//購入の正常復元
		PURCHASE_RESTORE = 20040,
		//未購入処理
		PURCHASE_NEED_RESTORE = 20041,
		/// <summary>
		/// Both in-app purchase restriction entries are shown under the common title; only the
		/// message differs, the iOS one pointing to the device's restriction settings and the
		/// Android one saying the device lacks support.
		/// </summary>
		PURCHASE_OFF_IOS = 20042,
		PURCHASE_OFF_ANDROID = 20043,
		//Androidの未処理課金の再開
		PURCHASE_RETRY_ANDROID= 20044,
	}

    /// <summary>
    /// メッセージテキスト
    /// </summary>
    [SerializeField]
    private Text Message;

    /// <summary>
    /// タイトルテキスト
    /// </summary>
    [SerializeField]
    private Text Title;

	/// <summary>
	/// ボタン
	/// </summary>
	[SerializeField]
	private Button button;

	/// <summary>
	/// OKボタン
	/// </summary>
	[SerializeField]
	private Button ok;

    /// <summary>
    /// ダイアログを生成
    /// </summary>
    /// <param name="type"></param>
    /// <param name="callback"></param>
    public void SetMessage (  POPUP_TYPE type ,System.Action callback = null )
    {
        // Every POPUP_TYPE member has its own case, so any declared value sets both texts;
        // matching is by member, and the numeric values play no part here. An int cast to
        // POPUP_TYPE outside the declared members matches no case and leaves the labels unchanged,
        // but the callback below is still applied.
        switch ( type )
        {
			case POPUP_TYPE.MULTI_EDIT_SETTING_COMPLETE :
	     		SetText( TITLE_MULTI_EDIT_SETTING_COMPLETE , MSG_MULTI_EDIT_SETTING_COMPLETE );
	     	break;

			case POPUP_TYPE.MULTI_EDIT_SETTING_STILL : 
	     		SetText( TITLE_MULTI_EDIT_SETTING_STILL , MSG_MULTI_EDIT_SETTING_STILL );
	     	break;

			case POPUP_TYPE.MULTI_EDIT_SETTING_EMPTY : 
	     		SetText( TITLE_MULTI_EDIT_SETTING_EMPTY , MSG_MULTI_EDIT_SETTING_EMPTY );
	     	break;
			case POPUP_TYPE.MULTI_QUEST_START_TIMEUP : 
	     		SetText( TITLE_MULTI_QUEST_START_TIMEUP , MSG_MULTI_QUEST_START_TIMEUP );
	     	break;
			// From here most types share TITLE_COMMON, so the message text alone tells these
			// popups apart.
			case POPUP_TYPE.EQUIP_JOB_LEADER :
				SetText( TITLE_COMMON , MSG_EQUIP_JOB_LEADER);
				break;
			case POPUP_TYPE.EQUIP_JOB_QUEST : 
				SetText( TITLE_COMMON , MSG_EQUIP_JOB_QUEST);
			break;
			case POPUP_TYPE.ROOM_NOT_EXSIT : 
				SetText( TITLE_COMMON , MSG_ROOM_NOT_EXSIT);
			break;
	     	case POPUP_TYPE.ENTRY_ROOM_FAILED :
				SetText( TITLE_COMMON , MSG_ENTRY_ROOM_FAILED);
			break;
			case POPUP_TYPE.WAIT_FEW_MINUTES :
				SetText( TITLE_COMMON , MSG_WAIT_FEW_MINUTES);
			break;
			case POPUP_TYPE.NO_COIN :
				SetText( TITLE_COMMON , MSG_NO_COIN);
			break;
			case POPUP_TYPE.BREAK_ROOM :
				SetText( TITLE_COMMON , MSG_BREAK_ROOM);
			break;
			case POPUP_TYPE.LEAVE_ROOM :
				SetText( TITLE_COMMON , MSG_LEAVE_ROOM);
			break;
	     	case POPUP_TYPE.WARNING_TUTORIAL :
				SetText( TITLE_WARNING_TUTORIAL , MSG_WARNING_TUTORIAL);
			break;

			case POPUP_TYPE.WARNING_BEFORE_MEMBER_SETTING :
				SetText( TITLE_WARNING_BEFORE_MEMBER_SETTING , MSG_WARNING_BEFORE_MEMBER_SETTING);
			break;

			case POPUP_TYPE.WARNING_TUTORIAL_EQUIPJOB :
				SetText( TITLE_WARNING_TUTORIAL_EQUIPJOB , MSG_WARNING_TUTORIAL_EQUIPJOB);
			break;

			case POPUP_TYPE.ERROR_INPUT_INVALID_NAME :
				SetText( TITLE_COMMON , MSG_INPUT_INVALID_NAME);
			break;

			// Both length-limit errors share TITLE_STRING_NUM_OVER; only the message names the
			// field and its limit of 12 or 50 full-width characters.
			case POPUP_TYPE.ERROR_INPUT_STRING_NUM_OVER_12 :
				SetText( TITLE_STRING_NUM_OVER , MSG_INPUT_STRING_NUM_OVER_12 );
			break;

			case POPUP_TYPE.ERROR_INPUT_STRING_NUM_OVER_50 :
				SetText( TITLE_STRING_NUM_OVER , MSG_INPUT_STRING_NUM_OVER_50 );
			break;

			// All purchase outcomes use TITLE_COMMON with a distinct message each.
			case POPUP_TYPE.PURCHASE_SUCCESS :
				SetText( TITLE_COMMON , MSG_PURCHASE_SUCCESS );
			break;

			case POPUP_TYPE.PURCHASE_FAIL :
				SetText( TITLE_COMMON , MSG_PURCHASE_FAIL );
			break;

			case POPUP_TYPE.PURCHASE_CANCEL :
				SetText( TITLE_COMMON , MSG_PURCHASE_CANCEL );
			break;

			// Case order does not follow enum order here; since every case ends with break,
			// reordering cases changes nothing.
			case POPUP_TYPE.PURCHASE_RESTORE :
				SetText( TITLE_COMMON , MSG_PURCHASE_RESTORE );
			break;

			case POPUP_TYPE.PURCHASE_CONSUME_FAIL :
				SetText( TITLE_COMMON , MSG_PURCHASE_CONSUME_FAIL );
			break;

			case POPUP_TYPE.PURCHASE_NEED_RESTORE :
				SetText( TITLE_COMMON , MSG_PURCHASE_NEED_RESTORE );
			break;

			case POPUP_TYPE.PURCHASE_OFF_IOS :
				SetText( TITLE_COMMON , MSG_PURCHASE_OFF_IOS );
			break;

			case POPUP_TYPE.PURCHASE_OFF_ANDROID :
				SetText( TITLE_COMMON, MSG_PURCHASE_OFF_ANDROID );
			break;

			case POPUP_TYPE.PURCHASE_RETRY_ANDROID :
				SetText( TITLE_COMMON, MSG_PURCHASE_RETRY_ANDROID );
			break;

		}

		// Runs for every type, so calling without a callback still clears the button's earlier
		// runtime listeners and leaves it with none.
		SetCallback( callback);

	}

	//ポップアップ生成用ラッパー
	public void SetMessage( POPUP_TYPE type ,string message )
	{
		// Only WAIT_FEW_MINUTES is handled, showing the caller's text under TITLE_COMMON in place
		// of MSG_WAIT_FEW_MINUTES; any other type does nothing. This overload never touches button
		// listeners, so handlers from an earlier call stay attached.
		switch( type )
		{
		case POPUP_TYPE.WAIT_FEW_MINUTES :
			// An empty message leaves the previous message text in place, because SetText skips
			// empty strings.
			SetText( TITLE_COMMON , message );
			break;
		}
	}

	/// <summary>
	/// Ok時のコールバック設定
	/// </summary>
	public void SetCallbackOkButton( System.Action callback )
	{
		// Clearing first keeps repeated calls from stacking handlers, so one click runs only the
		// latest callback; RemoveAllListeners drops runtime listeners only, not persistent ones
		// set in the Inspector.
		ok.onClick.RemoveAllListeners ();
		ok.onClick.AddListener( () => {
				// The sound plays first, then the callback captured at this call runs on each
				// click.
				MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
				callback();
		});
	}

	/// <summary>
	/// ボタン押下時のコールバックを設定
	/// </summary>
	/// <param name="callback"></param>
	private void SetCallback( System.Action callback )
	{
		// The clear is guarded, but the AddListener below is reached whenever a callback is given.
		if( null != button )
		{
			button.onClick.RemoveAllListeners ();
		}

		// A null callback adds nothing, leaving the button with no runtime handler after the clear
		// above.
		if( null != callback )
		{
			// Same pattern as the OK button: button sound, then the caller's action, on every
			// click until the next SetMessage call replaces it.
			button.onClick.AddListener( () => 
			{
				MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
				callback();
			});
		}
	}

	/// <summary>
	/// 表示文字設定
	/// </summary>
	/// <param name="titleText">タイトル</param>
	/// <param name="msgText">表示文言</param>
	private void SetText( string titleText, string msgText )
	{
        // An empty string skips the update so the label keeps what it showed before; for example
        // SetText(string.Empty, "x") changes only the message. A null string is not equal to
        // string.Empty, so it is still assigned.
        if(string.Empty != titleText)
        {
            Title.text = titleText;
        }
        // Title and message are checked independently, so either can be updated alone.
        if(string.Empty != msgText )
        {
            Message.text = msgText;
        }
	}

	//メッセージリスト

	/// <summary>
	/// 部員が設定されていません
	/// </summary>
	private const string TITLE_MULTI_EDIT_SETTING_COMPLETE 	= "部員が設定されていません";
	
	/// <summary>
	/// 部員を設定してください
	/// </summary>
	private const string TITLE_MULTI_EDIT_SETTING_STILL 	= "部員を設定してください";
	
	/// <summary>
	/// メンバー編成
	/// </summary>
	private const string TITLE_MULTI_EDIT_SETTING_EMPTY 	= "メンバー編成";
	
	/// <summary>
	/// ルーム解散
	/// </summary>
	private const string TITLE_MULTI_QUEST_START_TIMEUP 	= "ルーム解散";

	/// <summary>
	/// 確認
	/// </summary>
	private const string TITLE_COMMON 					= "確認";

	/// <summary>
	/// 使用できません
	/// </summary>
	private const string TITLE_WARNING_TUTORIAL			= "使用できません";
	
	/// <summary>
	/// パーティを設定してください
	/// </summary>
	private const string TITLE_WARNING_BEFORE_MEMBER_SETTING = "パーティを設定してください";

	/// <summary>
	/// 選択できません
	/// </summary>
	private const string TITLE_WARNING_TUTORIAL_EQUIPJOB = "選択できません";
	
	/// <summary>
	/// 文字数制限エラー
	/// </summary>
	private const string TITLE_STRING_NUM_OVER 	= "文字数上限を超えています";

//-----ここからメッセージ内容ー------

	/// <summary>
	///   　部員が設定されていません
    /// </summary>
	private const string MSG_MULTI_EDIT_SETTING_COMPLETE 	= "協力クエストへ行くには\n部員を1名設定する必要があります";

	/// <summary>
    /// 　部員を設定してください
    /// </summary>
	private const string MSG_MULTI_EDIT_SETTING_STILL  	= "思い出を編成するには\n先に部員の設定をする必要があります";

	/// <summary>
	///   メンバー編成
	/// </summary>
	private const string MSG_MULTI_EDIT_SETTING_EMPTY = "協力クエストに出発する\nメンバー、思い出を編成してください。";

	/// <summary>
    /// ルーム解散
    /// </summary>
	private const string MSG_MULTI_QUEST_START_TIMEUP 	= "ルームが解散されました。";

	/// <summary>
	/// リーダー
	/// </summary>
	private const string MSG_EQUIP_JOB_LEADER = "リーダーは選択できません";

	/// <summary>
	///	冒険中編成
	/// </summary> 
	private const string MSG_EQUIP_JOB_QUEST = "冒険中の部員は選択できません";

	/// <summary>
	/// ルームなしエラー
	/// </summary>
	private const string MSG_ROOM_NOT_EXSIT = "現在ルームはありません";

	/// <summary>
	/// ルーム参加エラー
	/// </summary>
	private const string MSG_ENTRY_ROOM_FAILED = "ルームへの参加に失敗しました。";

	/// <summary>
	/// FEW MINUTES
	/// </summary>
	private const string MSG_WAIT_FEW_MINUTES = "更新は連続して行うことはできません。\n5秒後に再度お試しください。";

	/// <summary>
	/// コイン不足
	/// </summary>
	private const string MSG_NO_COIN = "コインが足りません";


	/// <summary>
	/// ルーム解散
	/// </summary>
	private const string MSG_BREAK_ROOM = "解散してよろしいですか？";

	/// <summary>
	/// 部屋から退出
	/// </summary>
	private const string MSG_LEAVE_ROOM = "退出してよろしいですか？";

	/// <summary>
	/// チュートリアル中は使用できません。
	/// </summary>
	private const string MSG_WARNING_TUTORIAL = "チュートリアル中は使用できません。";

	/// <summary>
	/// メンバー設定してください。
	/// </summary>
	private const string MSG_WARNING_BEFORE_MEMBER_SETTING = "3人目のパーティを設定し、\nクエストに出発しましょう。";

	/// <summary>
	/// チュートリアル中の部員編成に移動できません。
	/// </summary>
	private const string MSG_WARNING_TUTORIAL_EQUIPJOB = "チュートリアル中は選択できません。";
	
	/// <summary>
	/// 入力名無効
	/// </summary>
	private const string MSG_INPUT_INVALID_NAME = "不適切な文字が含まれています。\n再度お試しください。";
	
	/// <summary>
	/// 文字数上限(コーチ名)
	/// </summary>
	private const string MSG_INPUT_STRING_NUM_OVER_12 = "コーチ名は最大全角12文字までとなります。\n再度お試しください。";

	/// <summary>
	/// 文字数上限(ひとことコメント)
	/// </summary>
	private const string MSG_INPUT_STRING_NUM_OVER_50
	    = "ひとことコメントは最大全角50文字までとなります。\n再度お試しください。";

	/// <summary>
	/// 購入正常
	/// </summary>
	private const string MSG_PURCHASE_SUCCESS	= "正常に購入できました。";
	
	/// <summary>
	/// 購入エラー
	/// </summary>
	private const string MSG_PURCHASE_FAIL = "購入に失敗しました。";

	/// <summary>
	/// 購入をキャンセル
	/// </summary>
	private const string MSG_PURCHASE_CANCEL = "購入をキャンセルしました。";

	/// <summary>
	/// 要復元
	/// </summary>
	private const string MSG_PURCHASE_NEED_RESTORE = "完了されていない購入情報があります。\n 完了するためにタイトル画面に移動します。";

	/// <summary>
	/// 購入復元
	/// </summary>
	private const string MSG_PURCHASE_RESTORE = "正常に復元できました。";

	/// <summary>
	/// 購入エラー(完了処理)
	/// </summary>
	private const string MSG_PURCHASE_CONSUME_FAIL = "購入完了処理に失敗しました。\n「OK」ボタンを押すと再度行います。";

	/// <summary>
	/// 購入エラー(アプリ内課金OFF)iOS用
	/// </summary>
	private const string MSG_PURCHASE_OFF_IOS
	    = "機能制限がかかっています。\n設定 > 一般 > 機能制限 > App内課金を\nオンに設定してください。";
	
	/// <summary>
	/// 購入エラー(アプリ内課金OFF)Android用
	/// </summary>
	private const string MSG_PURCHASE_OFF_ANDROID = "App内課金に対応していない端末です。";

	/// <summary>
	/// 未完了処理へ遷移展開
	/// </summary>
	private const string MSG_PURCHASE_RETRY_ANDROID = "購入処理が中断されました。\nOKボタンを押すと再開します。";
}
