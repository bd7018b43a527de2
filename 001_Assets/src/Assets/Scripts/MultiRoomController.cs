/*
 * Drives a Unity screen that lists, creates and joins multiplayer rooms. Start resets the selected
 * dungeon when friend search is on, then CheckMultiQuestStatus reads the player's stored
 * multi-quest status. Only the not-acting status runs Init; the other handled statuses call the
 * server first and then run the check again or move to the Quest scene. Init sets the cost labels
 * and the character stand image, then requests the room list, which ParseJson fills into
 * multiRoomDatas and InitNodes turns into one node per entry. Choosing a node stores its
 * ROOM_VALUE and refreshes the dungeon id, costs and background, which the create and enter
 * buttons check against the player's coins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DBRecord;
using LitJson;

/// <summary>
/// Identifies one listed room. It holds the room's position in multiRoomDatas, the leader's player
/// id, the room id and the dungeon id; ExecuteEnter sends the last three to the server.
/// </summary>
public struct ROOM_VALUE
{
	public int leaderPlayerDataId;
	public int roomDataId;
	public int dungeonInfoId;
	public int index;
	/// <summary>
	/// Only the constructor sets this to true, so a default ROOM_VALUE has it false and every id at
	/// zero.
	/// </summary>
	private bool isInitialized;

	public ROOM_VALUE(int index, int leaderPlayerDataId, int roomDataId, int dungeonInfoId)
	{
		this.leaderPlayerDataId = leaderPlayerDataId;
		this.roomDataId = roomDataId;
		this.dungeonInfoId = dungeonInfoId;
		this.index = index;
		isInitialized = true;
	}
}

public class MultiRoomController : MonoBehaviour
{

	/// <summary>
	/// SetDataForNode joins this prefix with the chara id and the job id plus one. For example,
	/// chara 12 with job 0 gives "sd_cha_icon_12_1".
	/// </summary>
	private const string SD_FACE_PATH = "sd_cha_icon_";    //	SD画像アイコンのパス

	/// <summary>
	/// Static, so it keeps its value across scene loads. When true, Start clears the selected
	/// dungeon to 0 and InitButtons hides the create button.
	/// </summary>
	public static bool multiFriendSearch { get; set; }

	/// <summary>
	/// Each member's ToString() is used as a JSON key, so every member name must match the server
	/// field name exactly; renaming one breaks parsing.
	/// </summary>
	public enum KEY_JSON
	{
		RoomList,
		RoomData,
		room_data_id,
		create_datetime,
		dungeon_info_id,
		friend,
		multi_quest_status,
		member_1,
		member_2,
		member_3,
		player_data_id,
		name,
		player_rank,
		fame,
		chara_job_attack,
		chara_job_defense,
		chara_job_speed,
		chara_job_search,
		equip_attack,
		equip_defense,
		equip_speed,
		equip_search,
		still_attack,
		still_defense,
		still_speed,
		still_search,
		chara_info_id,
		job_info_id
	}

	private const int SLOT_MAX = 3;
	/// <summary>
	/// The server's error code is turned into a string with ToString and compared with the codes
	/// below.
	/// </summary>
	private const string KEY_ERROR_CODE = "ErrorCode";   //エラーコード
	private const string ERROR_ROOM_NOT_EXISTS = "20043"; //エラーコード 番組が存在しない
	private const string ERROR_ENTRY_ROOM_FAILED = "20041"; //エラーコード 番組へエントリー失敗
	private const string ERROR_ROOM_FULL_ENTRY = "21049";
	private const string ERROR_ENTRY_PARTY_DIFFERENT = "22002";
	private const string ERROR_OUT_OF_PERIOD = "22001";
	/// <summary>
	/// GetDungeonCost puts this after the number.
	/// </summary>
	private const string STRING_CONSUME = "消費";
	[SerializeField]
	private GameObject roomNodePrefab;
	[SerializeField]
	private RawImage bg;
	[SerializeField]
	private RawImage charaImage;
	[SerializeField]
	private Text coinTextCreate;
	[SerializeField]
	private Text coinTextEnter;
	[SerializeField]
	private InitPopup popupMng;
	[SerializeField]
	private GameObject popup;//ポップアップ
	[SerializeField] private Transform parent;
	[SerializeField] private ResetContentPosition contentPosition;
	[SerializeField] private Sprite flgImage;
	[SerializeField] private Sprite baseImg;
	/// <summary>
	/// Filled from mst_chara in master order, so GetCharaIdentifier maps chara id 1 to the first
	/// master row.
	/// </summary>
	private List<string> charaNameList = new List<string>();
	/// <summary>
	/// Set to false on every room list response and back to true by ResetUpdateTime after the
	/// interval, which throttles the refresh button.
	/// </summary>
	private bool isCanUpdate = false;
	private List<MultiRoomData> multiRoomDatas = new List<MultiRoomData>();
	/// <summary>
	/// Starts as default, so dungeonInfoId is 0 until a node is chosen; OnPressEnterRoomButton does
	/// nothing while it is 0.
	/// </summary>
	private ROOM_VALUE currentRoomData;
	/// <summary>
	/// Set from SelectedDungeonId in Init and by SetDungeonData for non-zero ids; while it is 0,
	/// create does nothing.
	/// </summary>
	private int currentDungeonId;
	/// <summary>
	/// Compared against the first player row's coin by the create button; it keeps its old value
	/// when SetDungeonData gets 0.
	/// </summary>
	private int currentDungeonCost;
	/// <summary>
	/// Compared against coins by the enter button.
	/// </summary>
	private int currentDungeonEntryCost;
	/// <summary>
	/// Only this node shows as selected; the node callback clears it before marking the new one.
	/// </summary>
	private MultiRoomNodeController selectedNodeObject;

	private void Start()
	{
		if(multiFriendSearch){
			GameDataManager.Instance.SelectedDungeonId = 0;
		}

		// The background stays almost transparent until a background loader callback sets alpha to
		// 1.
		this.bg.color = new Color(1f, 1f, 1f, 0.04f);
		this.charaImage.enabled = false;
		CheckMultiQuestStatus();
	}

	private void Init() {
		currentDungeonId = GameDataManager.Instance.SelectedDungeonId;
		SetDungeonData(currentDungeonId);
		// SetDungeonData has just written cost texts; they are cleared here and InitButtons writes
		// them again. With no dungeon the cost is still 0, which gives "0" followed by the consume
		// word.
		string empty = string.Empty;
		this.coinTextCreate.text = empty;
		this.coinTextEnter.text = empty;
		InitCharaNameList();
		InitButtons();
		// Picks the first owned character whose multi_quest_flg equals 1; if none matches, no
		// stand image is set.
		int charaFlag = 1;
		trnUserChara charaInfo = Array.Find<trnUserChara>(WebApi.GI().trnUserTable.trn_user_chara, (trnUserChara chara) => charaFlag == chara.multi_quest_flg);
		if (charaInfo != null)
		{
			InitDungeonPart(currentDungeonId, charaInfo.chara_info_id, charaInfo.job_info_id);
		}
		ExecuteGetRoomList();
		// If the previous room was broken up, the flag is cleared first so the time-up popup shows
		// only once.
		if (MonoSingleton<RoomData>.instance.IsBeforeRoomBreakup())
		{
			MonoSingleton<RoomData>.instance.SetRoomBreakupFlg(false);
			popupMng.SetMessage(InitPopup.POPUP_TYPE.MULTI_QUEST_START_TIMEUP);
			popup.SetActive(true);
		}

	}

	private void OnEnable()
	{
		contentPosition.ResetPosition();
	}

	/// <summary>
	/// Builds one node per multiRoomDatas entry under parent and copies its scale.
	/// ExecuteGetRoomList calls DestroyRooms first, so old nodes do not pile up.
	/// </summary>
	private void InitNodes()
	{
		int i, _max;
		for (i = 0, _max = this.multiRoomDatas.Count; i < _max; i++)
		{
			GameObject tmpNode = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)this.roomNodePrefab);
			MultiRoomNodeController component = tmpNode.GetComponent<MultiRoomNodeController>();
			Transform tmpTransform = tmpNode.transform;
			tmpTransform.SetParent(parent);
			tmpTransform.localScale = parent.localScale;
			component.SetBaseImage(flgImage, baseImg);
			component.SetTime(this.multiRoomDatas[i].create_datetime);
			// The index passed in is the entry's position in multiRoomDatas at this moment.
			ROOM_VALUE roomValue = new ROOM_VALUE(i, this.multiRoomDatas[i].member_1.player_data_id, this.multiRoomDatas[i].room_data_id, this.multiRoomDatas[i].dungeon_info_id);
			component.SetRoomData(roomValue);
			// chara_info_id is compared with null and then cast, so a slot is filled only for
			// members that have a character.
			if (this.multiRoomDatas[i].member_1.chara_info_id != null)
			{
				SetDataForNode(0, component, this.multiRoomDatas[i].member_1);
				int charaId = (int)this.multiRoomDatas[i].member_1.chara_info_id;
				int jobId = (int)this.multiRoomDatas[i].member_1.job_info_id;
				// The leader sprite loads asynchronously; charaId, jobId and component are
				// declared inside the loop, so each callback uses its own node's values.
				AssetBundleManager.instance.loadAssetBundle(delegate(AssetBundle ab)
				{
					mstChara charaInfo = WebApiUtility.getMstChara(charaId);

					string imageId = TrnUserDataUtility.generateFriendImagePath(charaInfo, jobId);
					//クエストスタートアップ画面のSDとは別画像
					Sprite image = ab.Load(imageId, typeof(Sprite)) as Sprite;
					component.SetLeaderImage(image);
					return false;
				}, AssetBundleManager.ResourceType.CHARACTER, charaId, -2, 0);
			}
			if (this.multiRoomDatas[i].member_2.chara_info_id != null)
			{
				SetDataForNode(1, component, this.multiRoomDatas[i].member_2);
			}
			if (this.multiRoomDatas[i].member_3.chara_info_id != null)
			{
				SetDataForNode(2, component, this.multiRoomDatas[i].member_3);
			}
			// On a tap, the previous node is unselected, this node becomes selected, and its room
			// and dungeon costs and background become current.
			component.SetCallback(delegate
			{
				MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
				if ((UnityEngine.Object)this.selectedNodeObject)
				{
					this.selectedNodeObject.SetSelectStatus(false);
				}
				this.selectedNodeObject = component;
				component.SetSelectStatus(true);
				this.currentRoomData = component.GetRoomData();
				SetDungeonData(this.currentRoomData.dungeonInfoId);
			});
			// The first node is selected by default, so Enter works without a tap whenever at
			// least one room is listed.
			if (i == 0)
			{
				this.selectedNodeObject = component;
				this.selectedNodeObject.SetSelectStatus(true);
				this.currentRoomData = component.GetRoomData();
				SetDungeonData(this.currentRoomData.dungeonInfoId);
			}
		}
	}

	/// <summary>
	/// An id of 0 means no dungeon: the labels are cleared, a fixed default background is loaded,
	/// and currentDungeonId and the costs stay as they were.
	/// </summary>
	private void SetDungeonData(int mstDungeonId) {
		if (mstDungeonId != 0) {

			currentDungeonId = mstDungeonId;
			mstDungeon mstDungeon = WebApiUtility.getMstDungeon(currentDungeonId);
			currentDungeonCost = mstDungeon.cost;
			currentDungeonEntryCost = mstDungeon.entry_cost;
			coinTextCreate.text = GetDungeonCost(currentDungeonCost);
			coinTextEnter.text = GetDungeonCost(currentDungeonEntryCost);
			//	ダンジョン背景
			AssetBundleManager.instance.loadAssetBundle(delegate(AssetBundle ab)
			{
				bg.color = new Color(1f, 1f, 1f, 1f);
				// The texture name is the dungeon's image_id with "s" added; the bundle is found
				// through getBackgroundId of the same image_id.
				bg.texture = ab.Load(mstDungeon.image_id + "s", typeof(Texture)) as Texture;
				return false;
			}, AssetBundleManager.ResourceType.BACKGROUND, AssetBundleUtility.getBackgroundId(mstDungeon.image_id), 0, 0);

		} else {

			coinTextCreate.text = string.Empty;
			coinTextEnter.text = string.Empty;
			//	ダンジョン背景
			string dungeonImageId = "quest_bg013";
			AssetBundleManager.instance.loadAssetBundle(delegate(AssetBundle ab)
			{
				bg.color = new Color(1f, 1f, 1f, 1f);
				bg.texture = ab.Load(dungeonImageId + "s", typeof(Texture)) as Texture;
				return false;
			}, AssetBundleManager.ResourceType.BACKGROUND, AssetBundleUtility.getBackgroundId(dungeonImageId), 0, 0);
		}
	}

	private void DestroyRooms()
	{
		// Unity's Destroy takes effect at the end of the frame, so the children can be destroyed
		// while this loop runs over them.
		foreach (Transform child in parent.transform) {
			Destroy(child.gameObject);
		}
	}

	//	ノード情報設定
	private void SetDataForNode(int slotIndex, MultiRoomNodeController node, MultiMember memberData)
	{
		// Only slot 0 is drawn as the leader.
		bool isLeader = false;
		if (slotIndex == 0)
			isLeader = true;

		AssetBundleManager.instance.loadAssetBundle(delegate(AssetBundle ab)
		{
			// For example, chara 3 with job 1 gives "sd_cha_icon_3_2", because the job id is
			// shifted up by one.
			string imageId = SD_FACE_PATH + memberData.chara_info_id + "_" + ((int)memberData.job_info_id + 1);
			//クエストスタートアップ画面のSDとは別画像
			AssetBundleUtility.debugAllNameLog(ab, "face Resource : ");
			// The label text comes from GetRank, which reads the rank from master data and adds
			// the fame in brackets.
			node.SetSlotData(slotIndex, ab.Load(imageId, typeof(Sprite)) as Sprite, GetRank(memberData.player_rank, memberData.fame), memberData.name.ToString(), isLeader);
			return false;
		}, AssetBundleManager.ResourceType.CHARACTER, (int)memberData.chara_info_id, -2, 0);

	}

	private void InitDungeonPart(int dungeonId, int charaId, int jobId)
	{
		// Sets the stand image from the character and job ids; dungeonId does not take part.
		AssetBundleUtility.setCharacterStandImage(charaImage, charaId, jobId, true);
	}

	private string GetFileName(int id)
	{
		// Pads to at least three digits, so 7 gives "007" and 1234 stays "1234".
		const string format = "000";
		return id.ToString(format);
	}

	private string GetCharaIdentifier(int charaId)
	{
		// Indexes charaId - 1, so charaId 0 or an id past the list length throws.
		return this.charaNameList[charaId - 1];
	}

	private void InitCharaNameList()
	{
		mstChara[] arrayMstChara = WebApi.GI().masterDataTable.mst_chara;
		for (int i = 0; i < arrayMstChara.Length; i++) {
			charaNameList.Add(arrayMstChara[i].identifier);
		}
	}

	public void OnPressEditButton()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		// Moves to the MultiEditSetting scene.
		MonoSingleton<SceneManager>.instance.moveScene("MultiEditSetting");
	}

	public void OnPressRoomListUpdateButton()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		// While the list cannot be refreshed yet, a popup shows the interval; if the
		// room_list_interval setting is missing, the tap does nothing else.
		if (this.isCanUpdate)
		{
			ExecuteGetRoomList();
		}
		else if (WebApiUtility.GetValueSetting("room_list_interval") != null)
		{
			// For example, a setting of 10 makes the message ask the player to retry after 10
			// seconds.
			int limit = int.Parse(WebApiUtility.GetValueSetting("room_list_interval").ToString());
			string word = "更新は連続して行うことはできません。\n" + limit + "秒後に再度お試しください。";
			popupMng.SetMessage(InitPopup.POPUP_TYPE.WAIT_FEW_MINUTES, word);
			popup.SetActive(true);
		}
	}

	public void OnPressCreateRoomButton()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		// Without a dungeon no room can be created, so the tap only plays the sound.
		if(currentDungeonId == 0){
			return;
		}
		
		// A cost equal to the coin count is allowed; the coin comes from the first player row.
		if (this.currentDungeonCost <= WebApi.GI().trnUserTable.trn_user_player[0].coin)
		{
			ExecuteCreateRoom();
			return;
		}
		popupMng.SetMessage(InitPopup.POPUP_TYPE.NO_COIN);
		popup.SetActive(true);
	}

	public void OnPressEnterRoomButton()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		// dungeonInfoId 0 means no room is selected, for example when the list is empty.
		if(currentRoomData.dungeonInfoId == 0){
			return;
		}

		// Uses the entry cost, which SetDungeonData set from the selected room's dungeon.
		if (this.currentDungeonEntryCost <= WebApi.GI().trnUserTable.trn_user_player[0].coin)
		{
			ExecuteEnter();
			return;
		}
		popupMng.SetMessage(InitPopup.POPUP_TYPE.NO_COIN);
		popup.SetActive(true);
	}

	private void InitButtons() {
		if(multiFriendSearch){
			// In friend search, the create button's parent is hidden and the enter button's parent
			// moves to a fixed spot.
			coinTextCreate.transform.parent.gameObject.SetActive(false);
			coinTextEnter.transform.parent.localPosition = new Vector2 (-124f, -432f);
		}

		this.coinTextCreate.text = GetDungeonCost(currentDungeonCost);
		this.coinTextEnter.text = GetDungeonCost(currentDungeonEntryCost);
	}

	private void CheckMultiQuestStatus()
	{
		// The status comes from the first player row and is cast to the MULTI_STATUS enum.
		ControlMultiQuestStart.MULTI_STATUS playerQuestStatus = (ControlMultiQuestStart.MULTI_STATUS)WebApi.GI().trnUserTable.trn_user_player[0].multi_quest_status;
		switch (playerQuestStatus)
		{
		case ControlMultiQuestStart.MULTI_STATUS.MULTI_QUEST_STATUS_NOT_ACTION:
			Init();
			break;
		case ControlMultiQuestStart.MULTI_STATUS.MULTI_QUEST_STATUS_ENTRANCE_ROOM:
			//	部屋から戻ってきた時削除してしまったとき
			WebApi.GI().Multi_RoomCheck(delegate(JsonData obj)
			{
				string errorCode = obj["ErrorCode"].ToString();
				if ("20040" == errorCode || "21045" == errorCode || "21046" == errorCode)
				{
					WebApi.GI().Multi_RoomLeave(delegate(JsonData j2)
					{
						CheckMultiQuestStatus();
					}, null);
				}
				else
				{
					CheckMultiQuestStatus();
				}
			}, 0, 0, 0, 0);
			break;
		case ControlMultiQuestStart.MULTI_STATUS.MULTI_QUEST_STATUS_START_QUEST:
			//クエストボス戦ステータス
			WebApi.GI().Multi_RoomCheck(delegate(JsonData obj)
			{
				if (QuestManager.MultiQuest != null)
				{
					MonoSingleton<SceneManager>.instance.moveScene("Quest");
				}
				else if (JsonData.JsonDataContainsKey(obj, "latestDungeonDatasId"))
				{
					SingletonMono<QuestManager>.Instance.StartMultiQuest(JsonMapper.ToObject<MultiQuestResponse>(obj.ToJson()), true, null);
					MonoSingleton<SceneManager>.instance.moveScene("Quest");
				}
				else
				{
					WebApi.GI().Dungeon_MultiAbortDungeon(delegate(JsonData obj2)
					{
						SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_MULTI_LATEST_DUNGEON));
						SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_MULTI_ROOM_DATA));
						CheckMultiQuestStatus();
					});
				}
			}, 0, 0, 0, 0);
			break;
		case ControlMultiQuestStart.MULTI_STATUS.MULTI_QUEST_STATUS_EXIT_ROOM:
			//	クエスト報酬ステータス
			WebApi.GI().Multi_RoomCheck(delegate(JsonData obj)
			{
				CheckMultiQuestStatus();
			}, 0, 0, 0, 0);
			break;
		// Any other status leaves the screen without Init, so no room list is requested.
		default:
			break;
		}
	}

	private string GetDungeonCost(int cost)
	{
		// For example, 300 gives "300" followed by the consume word.
		return string.Format("{0}{1}", cost, STRING_CONSUME);
	}

	private string GetRank(int playerRank, int fame)
	{
		// Rank 0 is treated as rank 1, because mst_rank is indexed by rank - 1. For example, rank
		// 5 with fame 120 gives "■", the fifth row's name, then "（120）".
		if (playerRank == 0)
		{
			playerRank = 1;
		}
		return string.Concat(new object[]
		{
			"■",
			WebApi.GI().masterDataTable.mst_rank[playerRank - 1].name,
			"（",
			fame,
			"）"
		});
	}

	private void ExecuteCreateRoom()
	{
		// Codes 22002 and 22001 show the master error text and stop. Any other code goes on to the
		// RoomData check, and a reply without RoomData ends with no message. On success the room
		// is stored in RoomData and the MultiQuestStart scene opens.
		WebApi.GI().Multi_RoomCreate(delegate(JsonData obj)
		{
			if (JsonData.JsonDataContainsKey(obj, KEY_ERROR_CODE)) {
				string errorCode = obj[KEY_ERROR_CODE].ToString();
				if (ERROR_ENTRY_PARTY_DIFFERENT == errorCode) {
					mstErrorCode error = WebApiUtility.getMstErrorCode(int.Parse(errorCode));
					ConnectionErrorPopup.ButtonCallback billingCloseCallback = delegate
					{
						return;
					};
					WebApiUtility.ShowErrorDialog(error.title, error.text, billingCloseCallback, null);
					return;


				} else if (ERROR_OUT_OF_PERIOD == errorCode) {

					mstErrorCode error = WebApiUtility.getMstErrorCode(int.Parse(errorCode));
					ConnectionErrorPopup.ButtonCallback billingCloseCallback = delegate
					{
						return;
					};
					WebApiUtility.ShowErrorDialog(error.title, error.text, billingCloseCallback, null);
					return;
				}
			}

			if (!JsonData.JsonDataContainsKey(obj, KEY_JSON.RoomData.ToString()))
			{
				return;
			}
			JsonData jsonRoomData = obj[KEY_JSON.RoomData.ToString()];
			// Uses GetDataParseJsonAfter, so the created room is not filtered by the selected
			// dungeon.
			MonoSingleton<RoomData>.instance.SetData(GetDataParseJsonAfter(jsonRoomData));
			MonoSingleton<SceneManager>.instance.moveScene("MultiQuestStart");
		}, currentDungeonId);
	}

	//	部屋リスト会得
	private void ExecuteGetRoomList() {

		WebApi.GI().Multi_RoomList(delegate(JsonData obj)
		{
			// Every reply, error or not, turns off refresh and schedules ResetUpdateTime after the
			// interval, which is 10 seconds when the setting is missing. Invoke finds the method
			// by its name string, so renaming ResetUpdateTime silently stops refresh from coming
			// back.
			isCanUpdate = false;
			int timeLimitUpdate = 10;
			if (WebApiUtility.GetValueSetting("room_list_interval") != null){
				timeLimitUpdate = int.Parse(WebApiUtility.GetValueSetting("room_list_interval").ToString());
			}
			Invoke("ResetUpdateTime", (float)timeLimitUpdate);
			this.DestroyRooms();
			//Multiリストの取得処理が完了した場合
			if (obj[KEY_ERROR_CODE] != null && ERROR_ROOM_NOT_EXISTS.Equals(obj[KEY_ERROR_CODE].ToString()))
			{
				// If no room exists, one message node from Resources is shown in place of room
				// nodes.
				GameObject tmpNode = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Friend/MessageNode"));

				Transform tmpTransform = tmpNode.transform;
				tmpTransform.SetParent(this.parent);
				tmpTransform.localScale = parent.localScale;
				FriendMessageNode messageScript = tmpNode.GetComponent<FriendMessageNode>();
				messageScript.SetMessage(FriendMessageNode.TAB_TYPE.NO_ROOM);
				this.contentPosition.ResetPosition();
			}
			else if (obj[KEY_JSON.RoomList.ToString()] != null)
			{
				int roomCount = obj[KEY_JSON.RoomList.ToString()].Count;
				multiRoomDatas.Clear();
				//	部屋情報の取得
				for (int keyJsonCount = 0; keyJsonCount < roomCount; keyJsonCount++) {
					JsonData jsonRoomList = obj[KEY_JSON.RoomList.ToString()][keyJsonCount];
					JsonData jsonRoomData = jsonRoomList[KEY_JSON.RoomData.ToString()];
					// ParseJson can drop rooms of another dungeon, so multiRoomDatas may end up
					// with fewer entries than roomCount.
					ParseJson(jsonRoomData);
				}
				
				// The background and costs follow the first kept room; with none, the default
				// background is used.
				if(multiRoomDatas.Count >= 1){
					SetDungeonData(multiRoomDatas[0].dungeon_info_id);	
				}else{
					SetDungeonData(0);	
				}
				
				// Runs after the list is complete, because each node's ROOM_VALUE stores its index
				// in multiRoomDatas.
				this.InitNodes();
				this.contentPosition.ResetPosition();
			}
		}, GameDataManager.Instance.SelectedDungeonId);
	}

	private void ResetUpdateTime()
	{
		// Runs only through the Invoke in ExecuteGetRoomList.
		isCanUpdate = true;
	}

	//	部屋に入る
	private void ExecuteEnter()
	{
		// Codes 20043 and 20041 show a popup whose callback reloads the list; 21049 shows the
		// coded error dialog and then reloads; 22002 and 22001 show the master text. Any other
		// code falls through to the RoomData check.
		WebApi.GI().Multi_RoomEntry(delegate(JsonData obj)
		{
			if (JsonData.JsonDataContainsKey(obj, KEY_ERROR_CODE))
			{
				string errorCode = obj[KEY_ERROR_CODE].ToString();
				if (ERROR_ROOM_NOT_EXISTS == errorCode)
				{
					 popupMng.SetMessage(InitPopup.POPUP_TYPE.ROOM_NOT_EXSIT, new System.Action(() => {
                             ExecuteGetRoomList();
                     }));
                     popup.SetActive(true);
					 return;
				}
				else if (ERROR_ENTRY_ROOM_FAILED == errorCode)
				{
					popupMng.SetMessage(InitPopup.POPUP_TYPE.ENTRY_ROOM_FAILED, new System.Action(() => {
                             ExecuteGetRoomList();
                     }));
					popup.SetActive(true);
					return;
				}
				else if (ERROR_ROOM_FULL_ENTRY == errorCode)
				{
					WebApiUtility.ShowErrorDialog(int.Parse(errorCode),()=>{
						ExecuteGetRoomList();
					}, null);
					return;
				}
				else if (ERROR_ENTRY_PARTY_DIFFERENT == errorCode) {
					mstErrorCode error = WebApiUtility.getMstErrorCode(int.Parse(errorCode));
					ConnectionErrorPopup.ButtonCallback billingCloseCallback = delegate
					{
						return;
					};
					WebApiUtility.ShowErrorDialog(error.title, error.text, billingCloseCallback, null);
					return;
				
				} else if (ERROR_OUT_OF_PERIOD == errorCode) {

					mstErrorCode error = WebApiUtility.getMstErrorCode(int.Parse(errorCode));
					ConnectionErrorPopup.ButtonCallback billingCloseCallback = delegate
					{
						return;
					};
					WebApiUtility.ShowErrorDialog(error.title, error.text, billingCloseCallback, null);
					return;
				}
			}
			if (JsonData.JsonDataContainsKey(obj, KEY_JSON.RoomData.ToString()))
			{
				JsonData jsonRoomData = obj[KEY_JSON.RoomData.ToString()];
				// The list is replaced by the entered room alone; if ParseJson drops it because of
				// the dungeon filter, the count is 0 and entry stops silently.
				multiRoomDatas.Clear();
				ParseJson(jsonRoomData);
			}
			else
			{
				return;
			}
			if (multiRoomDatas.Count == 0)
			{
				return;
			}
			MonoSingleton<RoomData>.instance.SetData(multiRoomDatas[0]);
			// The selected dungeon becomes the room's dungeon for the next scene.
			GameDataManager.Instance.SelectedDungeonId = multiRoomDatas[0].dungeon_info_id;
			MonoSingleton<SceneManager>.instance.moveScene("MultiQuestStart");
		}, currentRoomData.leaderPlayerDataId, currentRoomData.roomDataId, currentRoomData.dungeonInfoId);
	}

	/// <summary>
	/// Reads the base fields first. If a dungeon is selected and the room's dungeon differs from
	/// currentDungeonId, the room is dropped before the member fields are read. For example, with
	/// dungeon 5 selected, a room in dungeon 7 is not added.
	/// </summary>
	private void ParseJson(JsonData json)
	{
		MultiRoomData roomData = new MultiRoomData();
		roomData.room_data_id = int.Parse(json[KEY_JSON.room_data_id.ToString()].ToString());
		roomData.create_datetime = json[KEY_JSON.create_datetime.ToString()].ToString();
		roomData.dungeon_info_id = int.Parse(json[KEY_JSON.dungeon_info_id.ToString()].ToString());
		// friend is true only when the value's text is exactly "true".
		roomData.friend = ((json[KEY_JSON.friend.ToString()].ToString() == "true") ? true : false);
		roomData.multi_quest_status = int.Parse(json[KEY_JSON.multi_quest_status.ToString()].ToString());

		if(GameDataManager.Instance.SelectedDungeonId != 0 && currentDungeonId != roomData.dungeon_info_id){
			return;
		}

		// Each member is mapped only if its key is present; absent members keep the default
		// MultiRoomData value.
		if (json[KEY_JSON.member_1.ToString()] != null) {
			roomData.member_1 = JsonMapper.ToObject<MultiMember>(json[KEY_JSON.member_1.ToString()].ToJson());
		}
		if (json[KEY_JSON.member_2.ToString()] != null) {
			roomData.member_2 = JsonMapper.ToObject<MultiMember>(json[KEY_JSON.member_2.ToString()].ToJson());
		}
		if (json[KEY_JSON.member_3.ToString()] != null) {
			roomData.member_3 = JsonMapper.ToObject<MultiMember>(json[KEY_JSON.member_3.ToString()].ToJson());
		}
		this.multiRoomDatas.Add(roomData);
	}

	/// <summary>
	/// Same field mapping as ParseJson, but without the dungeon filter, and it returns the room
	/// instead of adding it to multiRoomDatas.
	/// </summary>
	private MultiRoomData GetDataParseJsonAfter(JsonData json)
	{
		MultiRoomData roomData = new MultiRoomData();
		roomData.room_data_id = int.Parse(json[KEY_JSON.room_data_id.ToString()].ToString());
		roomData.create_datetime = json[KEY_JSON.create_datetime.ToString()].ToString();
		roomData.dungeon_info_id = int.Parse(json[KEY_JSON.dungeon_info_id.ToString()].ToString());
		roomData.friend = ((json[KEY_JSON.friend.ToString()].ToString() == "true") ? true : false);
		roomData.multi_quest_status = int.Parse(json[KEY_JSON.multi_quest_status.ToString()].ToString());
		if (json[KEY_JSON.member_1.ToString()] != null)
		{
			roomData.member_1 = JsonMapper.ToObject<MultiMember>(json[KEY_JSON.member_1.ToString()].ToJson());
		}
		if (json[KEY_JSON.member_2.ToString()] != null)
		{
			roomData.member_2 = JsonMapper.ToObject<MultiMember>(json[KEY_JSON.member_2.ToString()].ToJson());
		}
		if (json[KEY_JSON.member_3.ToString()] != null)
		{
			roomData.member_3 = JsonMapper.ToObject<MultiMember>(json[KEY_JSON.member_3.ToString()].ToJson());
		}
		return roomData;
	}

	/// <summary>
	/// Public way to run the status check again from outside this class.
	/// </summary>
	public void updateMultiQuestStates(){
		CheckMultiQuestStatus();
	}
}
