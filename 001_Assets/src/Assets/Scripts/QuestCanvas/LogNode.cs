/*
 * Fills one row of the quest log display. Awake finds the child widgets once by fixed path.
 * Initialize(QuestLog) looks up the character by id, picks a random master-data line whose type
 * and state keys come from the log's action and talk state, and shows the log text, the line, an
 * action icon, a face sprite for the line's expression and a clock time. The chosen line is kept
 * on the node and also written back onto the QuestLog. The parameterless Initialize shows fixed
 * sample text and steps through the face sprites with a counter shared by every node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LogNode : MonoBehaviour
{
	/// <summary>
	/// Resources folder prefix; getFaceSprite adds "face_", the shortened identifier and a trailing
	/// "2" to it.
	/// </summary>
	private const string TALK_FACE_IMG_PATH = "Sprites/Face/";

	/// <summary>
	/// Set only by Initialize(QuestLog): either the randomly chosen line or, when none matches, a
	/// new record whose expression is "joy".
	/// </summary>
	public DBRecord.mstCharaMsg Message { get; private set; }

	[SerializeField]
	private Sprite[] _sprites;

	[SerializeField]
	private Image _iconImage;
	[SerializeField]
	private Sprite[] _iconSprites;

	private Image _face;
	private Text _logText;

	private Text _nameText;
	private Text _baloonText;
	private GameObject _alreadyRead;

	private Text _elapseTimeText;

	/// <summary>
	/// If the prefab lacks any of these children, Find returns null and the next call throws; both
	/// Initialize overloads depend on these fields, so they must run after Awake.
	/// </summary>
	protected void Awake()
	{
		this._face = base.transform.Find( "Face" ).GetComponent<Image>();
		this._logText =  base.transform.Find( "LogBoardLeft/Text" ).GetComponent<Text>();
		this._nameText = base.transform.Find( "Name" ).GetComponent<Text>();
		this._baloonText = base.transform.Find( "Baloon/Text" ).GetComponent<Text>();
		this._alreadyRead = base.transform.Find( "Read" ).gameObject;
		this._elapseTimeText = base.transform.Find( "ReadTime" ).GetComponent<Text>();
	}

	/// <summary>
	/// Static, so one counter is shared by all LogNode instances; it runs 0, 1, 2, 3 and then wraps
	/// to 0, so _sprites needs at least four entries.
	/// </summary>
	static int count = 0;

	public void Initialize()
	{
		this._face.sprite = _sprites[count];
		this._nameText.text = "まゆ";
		this._baloonText.text = "ほげほげ～";
		this._logText.text = string.Format( "({1}){0}と遭遇!", "キメラ", "獣" );
		this._alreadyRead.SetActive( false );
		// Seconds since level load are added to tick zero so they print as a clock, e.g. 3725 s
		// shows as 01:02:05.
		var time = TimeSpan.FromSeconds( Time.timeSinceLevelLoad );
		this._elapseTimeText.text = ( new DateTime( 0 ) + time ).ToString( "HH:mm:ss" );
		count++;
		if ( 3 < count ) {
			count = 0;
		}
	}
	internal void Initialize( QuestLog questLog )
	{
		this._logText.text = questLog.LogMessage;

		// FirstOrDefault gives null when no character has this id, and reading chara.name then
		// throws.
		var chara = WebApi.GI().masterDataTable.mst_chara.FirstOrDefault( c => c.id == questLog.CharacterId );

		this._nameText.text = chara.name;

		// GetCharacterMsg also plays the balloon sound effect on each call.
		var msg = GetCharacterMsg( chara.id, GetMstCharaMsgType( questLog.Type ), GetMstCharaMsgState( questLog.State ) );
		// The fallback record supplies an expression so the face lookup below still has one to
		// use.
		if ( msg == null ) {
			msg = new DBRecord.mstCharaMsg();
			msg.expression = "joy";
		}
		this.Message = msg;
		questLog.MstCharaMessage = Message;

		this._baloonText.text = msg.text;

		int iconId = 0;
		// Battle and BossBattle share icon 0, TreasureBox uses 1 and every other action type uses
		// 2, so _iconSprites needs at least three sprites.
		switch ( questLog.Type ) {
			case ActionType.Battle:
			case ActionType.BossBattle:
				iconId = 0;
				break;
			case ActionType.TreasureBox:
				iconId = 1;
				break;
			default:
				iconId = 2;
				break;
		}
		this._iconImage.sprite = _iconSprites[iconId];


		this._face.sprite = getFaceSprite( chara.identifier, msg.expression );
		this._alreadyRead.SetActive( true );

		var time = TimeSpan.FromSeconds( Time.timeSinceLevelLoad );
		// A log time later than now is replaced by the current time, so the shown HH:mm is never
		// in the future.
		if ( DateTime.Now < questLog.ElapsedTime ) {
			this._elapseTimeText.text = ( DateTime.Now ).ToString( "HH:mm" );
		} else {
			this._elapseTimeText.text = ( questLog.ElapsedTime ).ToString( "HH:mm" );
		}
	}

	private string CreateSubject( QuestLog questLog )
	{
		switch ( questLog.Type ) {
			case ActionType.Start:
				return ConstantMessage.QuestLogSubjectStart;
			case ActionType.Nothing:
				return "なにもありません";
			case ActionType.Battle:
				return string.Format( "({1}){0}と遭遇!", "キメラ", "獣" );
			case ActionType.BossBattle:
				return string.Format( "({1}){0}と遭遇!", "キメラ", "獣" );
			default:
				return string.Format( "({1}){0}と遭遇!", "キメラ", "獣" );
		}
	}

	/// <summary>
	/// The expression becomes an index into everything loaded from one Resources path; an
	/// identifier longer than three characters is cut to its first three, e.g. "abcd" loads
	/// "Sprites/Face/face_abc2". The index must fall inside the loaded array.
	/// </summary>
	private Sprite getFaceSprite( string charaIdentifier, string expression )
	{
		int expressionId = GameData.getExpressionId( expression );

		if ( charaIdentifier.Length > 3 ) {
			charaIdentifier = charaIdentifier.Substring( 0, 3 );//3桁にしてしまう
		}

		UnityEngine.Object[] objArray = Resources.LoadAll( TALK_FACE_IMG_PATH + "face_" + charaIdentifier + "2" );

		return ( Sprite )objArray[ expressionId ];
	}

	/// <summary>
	/// Scans every line and keeps those matching the character id, type and state. Random.Range
	/// excludes its upper bound, so with three matches the index is 0, 1 or 2. Returns null when
	/// nothing matches.
	/// </summary>
	private static DBRecord.mstCharaMsg GetCharacterMsg( int charaId, string msgType, string msgState )
	{
		MonoSingleton<AudioManager>.instance.PlaySpecialSE( AudioManager.SE_TYPE_IF.BALLOON_1 );

		var setMsgs = new System.Collections.Generic.List<DBRecord.mstCharaMsg>();
		foreach ( DBRecord.mstCharaMsg message in WebApi.GI().masterDataTable.mst_chara_msg ) {
			if ( message.chara_info_id == charaId && message.type == msgType && message.state == msgState ) {
				setMsgs.Add( message );
			}
		}

		if ( setMsgs.Any() ) {
			int index = UnityEngine.Random.Range( 0, setMsgs.Count );

			DBRecord.mstCharaMsg mstCharaMsg = setMsgs[ index ];

			return mstCharaMsg;
		}

		return null;
	}
	private DateTime getTimeLimit()
	{
		var elapseTimeText = GameObject.Find( "QuestCanvas" ).transform.FindChild( "Information/TimeLimit/Text" ).GetComponent<Text>();
		var timeStr = elapseTimeText.text;

		var timeLimit = DateTime.Now;


		return timeLimit;
	}


	/// <summary>
	/// Maps each talk state to its lowercase key; None and any unlisted value give the empty
	/// string.
	/// </summary>
	private static string GetMstCharaMsgState( TalkState state )
	{
		string result = string.Empty;
		switch ( state ) {
			case TalkState.Overhalf:
				result = "overhalf";
				break;

			case TalkState.Lesshalf:
				result = "lesshalf";
				break;

			case TalkState.Lessten:
				result = "lessten";
				break;

			case TalkState.Weird:
				result = "weird";
				break;

			case TalkState.Cute:
				result = "cute";
				break;

			case TalkState.Common:
				result = "common";
				break;

			case TalkState.Rare:
				result = "rare";
				break;

			case TalkState.SuperRare:
				result = "superrare";
				break;

			case TalkState.Evasion:
				result = "evasion";
				break;

			case TalkState.Friend:
				result = "friend";
				break;
			case TalkState.Other:
				result = "other";
				break;
			//何もなし
			case TalkState.None:
				result = string.Empty;
				break;
		}

		return result;
	}

	/// <summary>
	/// Maps each action to a type key; End and Clear share "dungeonclear", Explore maps to "state",
	/// and any unlisted action takes the default key.
	/// </summary>
	private static string GetMstCharaMsgType( ActionType type )
	{
		string result = string.Empty;
		switch ( type ) {
			//探索スタートのつぶやき
			case ActionType.Start:
				result = "dungeonstart";
				break;

			//何もないから進む
			case ActionType.Nothing:
				result = "idle";
				break;

			//罠
			case ActionType.Trap:
				result = "trap";
				break;

			//敵やイベント
			case ActionType.Meet:
				result = "meet";
				break;

			//モンスターとバトル
			case ActionType.Battle:
				result = "battle";
				break;

			//ボスモンスターとバトル
			case ActionType.BossBattle:
				result = "boss";
				break;

			//宝箱
			case ActionType.TreasureBox:
				result = "treasure";
				break;
            case ActionType.Explore:
                result = "state";
                break;
			//探索終了
			case ActionType.End:
				result = "dungeonclear";
				break;
			case ActionType.Clear:
				result = "dungeonclear";
				break;
			case ActionType.Failed:
				result = "dungeonfailed";
				break;
			case ActionType.Continue:
				result = "continue";
				break;
			default:
				result = "treasre";
				break;
		}

		return result;
	}
}
