/*
 * Keeps one normal quest, one cooperative quest and one past quest, reached through the static
 * Instance. It starts them from the server tables and from local save data, and advances the live
 * ones every frame. On Awake, if the server sent latest-dungeon records, it rebuilds the normal
 * quest from the PlayerPrefs meet-user data and a saved dungeon list. It rebuilds the cooperative
 * quest from a saved room-response file. A normal quest must be released with DestroyQuest before
 * another can start, but StartMultiQuest replaces any running cooperative quest. GetDisplayQuest
 * picks one of the three by the selected area tab.
 */
using DBRecord;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestManager : SingletonMono<QuestManager>
{
    /// <summary>
    /// When this inspector-editable flag is false, Update returns before advancing either quest, so
    /// both freeze.
    /// </summary>
    [SerializeField]
    private bool _isUpdateActive = true;

    /// <summary>
    /// 現在進行中のクエスト
    /// </summary>
    private Quest _activeQuest;

    /// <summary>
    /// 現在進行中の協力クエスト
    /// </summary>
    private MultiQuest _multiQuest;

    /// <summary>
    /// previously completed quest
    /// </summary>
    private Quest _pastQuest;

    private static readonly string PastQuestParamJson = "{\"trn_user_latest_dungeon\":{\"id\":222,\"player_data_id\":164,\"leader_chara_data_id\":409,\"dungeon_data_id\":3151,\"start_time\":\"2015-05-08 23:35:24\",\"end_time\":\"2015-05-08 23:37:02\",\"quest_seed\":597717210,\"quest_result\":1,\"total_exp\":97,\"total_gold\":118,\"total_touch_point\":20,\"use_now_end\":0,\"use_exp_up\":0,\"use_rare_drop_up\":0,\"type\":0,\"enemy_id\":1001,\"enemy_hp\":0,\"action_count\":3,\"created\":null,\"modified\":null},\"trn_user_dungeon\":{\"id\":3151,\"player_data_id\":164,\"dungeon_info_id\":2,\"challenge_flg\":1,\"unlock_flg\":1,\"clear_flg\":1,\"clear_rank\":2,\"clear_time\":90,\"try_count\":5,\"random_value\":0,\"created\":null,\"modified\":null},\"charas\":[{\"id\":661,\"chara_data_id\":407,\"player_data_id\":164,\"chara_info_id\":2,\"job_info_id\":1,\"name\":\"\",\"multi_quest_flg\":0,\"image_id\":\"\",\"chara_level\":6,\"chara_exp\":1139,\"hp\":1459,\"attack\":583,\"defense\":437,\"speed\":165,\"search\":91,\"explore_search\":0,\"chara_unlock\":0,\"fureai_level\":0,\"fureai_exp\":0,\"fureai_date\":\"0000-00-00 00:00:00\",\"dont_fureai_date\":\"0000-00-00 00:00:00\",\"fureai_touch_num\":0,\"random_value\":487352884,\"created\":null,\"modified\":null},{\"id\":660,\"chara_data_id\":410,\"player_data_id\":164,\"chara_info_id\":5,\"job_info_id\":1,\"name\":\"\",\"multi_quest_flg\":0,\"image_id\":\"\",\"chara_level\":6,\"chara_exp\":1139,\"hp\":1459,\"attack\":583,\"defense\":437,\"speed\":165,\"search\":91,\"explore_search\":0,\"chara_unlock\":0,\"fureai_level\":0,\"fureai_exp\":0,\"fureai_date\":\"0000-00-00 00:00:00\",\"dont_fureai_date\":\"0000-00-00 00:00:00\",\"fureai_touch_num\":0,\"random_value\":487352884,\"created\":null,\"modified\":null},{\"id\":659,\"chara_data_id\":409,\"player_data_id\":164,\"chara_info_id\":4,\"job_info_id\":1,\"name\":\"\",\"multi_quest_flg\":0,\"image_id\":\"\",\"chara_level\":2,\"chara_exp\":156,\"hp\":1091,\"attack\":436,\"defense\":327,\"speed\":153,\"search\":82,\"explore_search\":0,\"chara_unlock\":0,\"fureai_level\":0,\"fureai_exp\":0,\"fureai_date\":\"0000-00-00 00:00:00\",\"dont_fureai_date\":\"0000-00-00 00:00:00\",\"fureai_touch_num\":0,\"random_value\":487352884,\"created\":null,\"modified\":null}],\"equips\":[{\"id\":99,\"player_data_id\":164,\"use_chara_data_id\":407,\"use_job_data_id\":2437,\"skill_info_id\":0,\"equip_info_id\":298,\"equipment_type\":\"heavy_armor\",\"image_id\":\"DH_0048\",\"rarity\":4,\"equipment_lv\":1,\"limit_num\":1,\"attack\":0,\"defense\":78,\"speed\":0,\"search\":0,\"random_value\":0,\"created\":null,\"modified\":null},{\"id\":98,\"player_data_id\":164,\"use_chara_data_id\":407,\"use_job_data_id\":2437,\"skill_info_id\":0,\"equip_info_id\":3,\"equipment_type\":\"sword\",\"image_id\":\"WS_0003\",\"rarity\":1,\"equipment_lv\":1,\"limit_num\":1,\"attack\":14,\"defense\":3,\"speed\":7,\"search\":0,\"random_value\":0,\"created\":null,\"modified\":null}],\"stills\":null,\"abilities\":[{\"id\":965,\"player_data_id\":164,\"mst_chara_id\":2,\"mst_ability_rank_id\":1,\"created\":null,\"modified\":null},{\"id\":964,\"player_data_id\":164,\"mst_chara_id\":5,\"mst_ability_rank_id\":1,\"created\":null,\"modified\":null},{\"id\":963,\"player_data_id\":164,\"mst_chara_id\":4,\"mst_ability_rank_id\":1,\"created\":null,\"modified\":null}],\"abilityExtras\":null,\"meetUsers\":[{\"name\":\"プレイヤー33\",\"comment\":\"よろしくお願いします！\",\"player_rank\":9,\"fame\":8290,\"last_login_date\":\"2015-04-15 18:11:09\",\"player_data_id\":33,\"chara_job_attack\":240,\"chara_job_defense\":210,\"chara_job_speed\":100,\"chara_job_search\":85,\"equip_attack\":274,\"equip_defense\":282,\"equip_speed\":111,\"equip_search\":85,\"still_attack\":274,\"still_defense\":57,\"still_speed\":0,\"still_search\":0,\"leader_name\":\"まゆ\",\"leader_job_level\":1,\"leader_chara_level\":1,\"leader_chara_info_id\":1,\"leader_job_info_id\":3,\"mst_still_id\":3,\"status\":0},{\"name\":\"プレイヤー212\",\"comment\":\"よろしくお願いします！\",\"player_rank\":1,\"fame\":588,\"last_login_date\":\"2015-05-08 17:36:23\",\"player_data_id\":212,\"chara_job_attack\":0,\"chara_job_defense\":0,\"chara_job_speed\":0,\"chara_job_search\":0,\"equip_attack\":0,\"equip_defense\":0,\"equip_speed\":0,\"equip_search\":0,\"still_attack\":0,\"still_defense\":0,\"still_speed\":0,\"still_search\":0,\"leader_name\":\"こむぎ\",\"leader_job_level\":1,\"leader_chara_level\":3,\"leader_chara_info_id\":5,\"leader_job_info_id\":1,\"mst_still_id\":null,\"status\":0},{\"name\":\"プレイヤー65\",\"comment\":\"よろしくお願いします！\",\"player_rank\":8,\"fame\":7385,\"last_login_date\":\"0000-00-00 00:00:00\",\"player_data_id\":65,\"chara_job_attack\":180,\"chara_job_defense\":80,\"chara_job_speed\":100,\"chara_job_search\":85,\"equip_attack\":180,\"equip_defense\":80,\"equip_speed\":100,\"equip_search\":85,\"still_attack\":0,\"still_defense\":0,\"still_speed\":0,\"still_search\":0,\"leader_name\":\"まゆ\",\"leader_job_level\":1,\"leader_chara_level\":1,\"leader_chara_info_id\":1,\"leader_job_info_id\":1,\"mst_still_id\":null,\"status\":0},{\"name\":\"プレイヤー68\",\"comment\":\"よろしくお願いします！\",\"player_rank\":8,\"fame\":7385,\"last_login_date\":\"2015-04-21 19:35:26\",\"player_data_id\":68,\"chara_job_attack\":180,\"chara_job_defense\":80,\"chara_job_speed\":100,\"chara_job_search\":85,\"equip_attack\":293,\"equip_defense\":175,\"equip_speed\":100,\"equip_search\":85,\"still_attack\":0,\"still_defense\":0,\"still_speed\":0,\"still_search\":0,\"leader_name\":\"まゆ\",\"leader_job_level\":1,\"leader_chara_level\":1,\"leader_chara_info_id\":1,\"leader_job_info_id\":1,\"mst_still_id\":null,\"status\":0},{\"name\":\"プレイヤー71\",\"comment\":\"よろしくお願いします！\",\"player_rank\":6,\"fame\":5705,\"last_login_date\":\"2015-05-08 20:09:54\",\"player_data_id\":71,\"chara_job_attack\":195,\"chara_job_defense\":80,\"chara_job_speed\":140,\"chara_job_search\":75,\"equip_attack\":195,\"equip_defense\":80,\"equip_speed\":140,\"equip_search\":75,\"still_attack\":0,\"still_defense\":0,\"still_speed\":0,\"still_search\":0,\"leader_name\":\"まゆ\",\"leader_job_level\":1,\"leader_chara_level\":17,\"leader_chara_info_id\":1,\"leader_job_info_id\":5,\"mst_still_id\":14,\"status\":0},{\"name\":\"プレイヤー4\",\"comment\":\"よろしくお願いします！\",\"player_rank\":9,\"fame\":8270,\"last_login_date\":\"2015-04-13 22:03:32\",\"player_data_id\":4,\"chara_job_attack\":260,\"chara_job_defense\":210,\"chara_job_speed\":140,\"chara_job_search\":75,\"equip_attack\":282,\"equip_defense\":212,\"equip_speed\":140,\"equip_search\":75,\"still_attack\":0,\"still_defense\":0,\"still_speed\":0,\"still_search\":0,\"leader_name\":\"まゆ\",\"leader_job_level\":60,\"leader_chara_level\":1,\"leader_chara_info_id\":1,\"leader_job_info_id\":2,\"mst_still_id\":null,\"status\":0},{\"name\":\"プレイヤー69\",\"comment\":\"よろしくお願いします！\",\"player_rank\":8,\"fame\":7385,\"last_login_date\":\"2015-04-21 23:06:55\",\"player_data_id\":69,\"chara_job_attack\":180,\"chara_job_defense\":80,\"chara_job_speed\":100,\"chara_job_search\":85,\"equip_attack\":180,\"equip_defense\":80,\"equip_speed\":100,\"equip_search\":85,\"still_attack\":0,\"still_defense\":0,\"still_speed\":0,\"still_search\":0,\"leader_name\":\"かおり\",\"leader_job_level\":1,\"leader_chara_level\":1,\"leader_chara_info_id\":3,\"leader_job_info_id\":1,\"mst_still_id\":null,\"status\":0},{\"name\":\"hg\",\"comment\":\"・M_14px_カラー#ffffff\",\"player_rank\":9,\"fame\":8424,\"last_login_date\":\"2015-04-17 21:27:42\",\"player_data_id\":36,\"chara_job_attack\":240,\"chara_job_defense\":261,\"chara_job_speed\":124,\"chara_job_search\":101,\"equip_attack\":240,\"equip_defense\":261,\"equip_speed\":124,\"equip_search\":101,\"still_attack\":528,\"still_defense\":783,\"still_speed\":0,\"still_search\":0,\"leader_name\":\"まゆ\",\"leader_job_level\":1,\"leader_chara_level\":7,\"leader_chara_info_id\":1,\"leader_job_info_id\":1,\"mst_still_id\":22,\"status\":0},{\"name\":\"プレイヤー2\",\"comment\":\"ひとことコメントなり\",\"player_rank\":8,\"fame\":7385,\"last_login_date\":\"2015-04-14 21:16:36\",\"player_data_id\":2,\"chara_job_attack\":240,\"chara_job_defense\":210,\"chara_job_speed\":100,\"chara_job_search\":85,\"equip_attack\":240,\"equip_defense\":210,\"equip_speed\":100,\"equip_search\":85,\"still_attack\":0,\"still_defense\":0,\"still_speed\":0,\"still_search\":0,\"leader_name\":\"まゆ\",\"leader_job_level\":1,\"leader_chara_level\":1,\"leader_chara_info_id\":1,\"leader_job_info_id\":1,\"mst_still_id\":null,\"status\":0},{\"name\":\"プレイヤー25\",\"comment\":\"よろしくお願いします！\",\"player_rank\":9,\"fame\":8135,\"last_login_date\":\"2015-04-15 10:48:37\",\"player_data_id\":25,\"chara_job_attack\":240,\"chara_job_defense\":210,\"chara_job_speed\":100,\"chara_job_search\":85,\"equip_attack\":240,\"equip_defense\":210,\"equip_speed\":100,\"equip_search\":85,\"still_attack\":0,\"still_defense\":0,\"still_speed\":0,\"still_search\":0,\"leader_name\":\"まゆ\",\"leader_job_level\":1,\"leader_chara_level\":1,\"leader_chara_info_id\":1,\"leader_job_info_id\":1,\"mst_still_id\":null,\"status\":0}]}";

    /// <summary>
    /// These static shortcuts read the singleton's fields and return null when no quest of that
    /// kind is running.
    /// </summary>
    public static Quest ActiveQuest { get { return Instance._activeQuest; } }

    public static Quest MultiQuest { get { return Instance._multiQuest; } }

    /// <summary>
    /// クエストのセーブデータから再開する
    /// </summary>
    /// <returns>再開したクエスト。</returns>
    public Quest StartContinueQuest(List<DBRecord.trnUserLatestDungeon> dungeonDataList, Dictionary<string, YushabuFriendData[]> meetUsers)
    {
        // A null or empty list means there is nothing to resume, so no quest starts. When called
        // from InitializeNormalQuest, the list always holds at least the server's latest record.
        if (dungeonDataList == null || dungeonDataList.Count == 0) { return null; }

        // Unlike the id-based overload, this one passes the saved records on to
        // NormalQuestData.GetQuestData.
        return this.StartQuest(meetUsers, dungeonDataList);
    }

    public Quest StartQuest(int latestDungeonDataId, Dictionary<string, YushabuFriendData[]> meetUsers)
    {
        // Only normal entries (type 0) with a matching id count. The record found is used only as
        // an existence check and is not passed on, so StartQuest runs with no dungeon list.
        var latestDungeon = WebApi.GI().trnUserTable.trn_user_latest_dungeon.FirstOrDefault(
            (DBRecord.trnUserLatestDungeon dungeon) => dungeon.type == 0 && dungeon.id == latestDungeonDataId
        );

        if (latestDungeon == null) { return null; }

        return this.StartQuest(meetUsers);
    }

    private Quest StartQuest(Dictionary<string, YushabuFriendData[]> meetUsers,
        List<DBRecord.trnUserLatestDungeon> latestDungeons = null)
    {
        // While a normal quest is running, the caller gets null and the running quest is kept, so
        // DestroyQuest must be called first.
        if (_activeQuest != null) { return null; }

        var questData = NormalQuestData.GetQuestData(meetUsers, latestDungeons);

        this.DebugOutQuestParam(questData);

        // The quest is stored before it is returned, so ActiveQuest and Update see it right away.
        _activeQuest = new Quest(questData);
        return _activeQuest;
    }

    private void DebugOutQuestParam(NormalQuestData questData)
    {
        if (Config.GI().getServerType() != AppInit.ServerType.RELEASE &&
            Config.GI().getServerType() != AppInit.ServerType.REVIEW)
        {
        }
    }

    /// <summary>
    /// Gathers the first normal latest-dungeon record, its matching user-dungeon row and the
    /// dungeon's chara, equip, still and ability tables into one object, with the same member names
    /// as NormalQuestParam.
    /// </summary>
    private static void DebugOutQuestParam(YushabuFriendData[] meetUsers)
    {
        var latestDungeon =
            WebApi.GI()
                .trnUserTable.trn_user_latest_dungeon.FirstOrDefault(
                    (DBRecord.trnUserLatestDungeon dungeon) => dungeon.type == 0);

        // The null test inside the predicate makes userDungeon null, instead of throwing, when
        // there is no type-0 record.
        var userDungeon =
            WebApi.GI()
                .trnUserTable.trn_user_dungeon.FirstOrDefault(
                    (DBRecord.trnUserDungeon dungeon) => latestDungeon != null && dungeon.id == latestDungeon.dungeon_data_id);

        var answer = new
        {
            trn_user_latest_dungeon = latestDungeon,

            trn_user_dungeon = userDungeon,

            charas = WebApi.GI().trnUserTable.trn_user_dungeon_chara,

            equips = WebApi.GI().trnUserTable.trn_user_dungeon_equip,

            stills = WebApi.GI().trnUserTable.trn_user_dungeon_still,

            abilities = WebApi.GI().trnUserTable.trn_user_dungeon_ability,

            abilityExtras = WebApi.GI().trnUserTable.trn_user_dungeon_ability_extra,

            meetUsers
        };
    }

    /// <summary>
    /// Starts a normal quest without the id lookup. If the server sent no latest-dungeon list, it
    /// builds a record itself.
    /// </summary>
    public Quest StartQuestDebug()
    {
        DBRecord.trnUserLatestDungeon quest;

        var dungeons = WebApi.GI().trnUserTable.trn_user_latest_dungeon;

        if (dungeons == null || dungeons.Length == 0)
        {
            // Index 1 is the second user-dungeon row, so this path throws unless at least two rows
            // exist.
            var dungeon = WebApi.GI().trnUserTable.trn_user_dungeon[1];
            quest = new DBRecord.trnUserLatestDungeon
            {
                dungeon_data_id = dungeon.id,
                quest_seed = 15285544
            };
        }
        else
        {
            // With a non-empty list, only the first normal (type 0) entry is used. If there is
            // none, quest stays null and the method returns null below.
            quest =
            dungeons.FirstOrDefault(
                (DBRecord.trnUserLatestDungeon dungeon) => dungeon.type == 0);
        }

        if (quest == null) { return null; }

        // Stamps the record with the local current time in yyyy-MM-dd HH:mm:ss form, so 2:05:09 PM
        // becomes 14:05:09. When the record came from the table, the table's own entry is changed.
        quest.start_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        // Starts with an empty meet-user map and no dungeon list, and still returns null if a
        // normal quest is already active.
        return StartQuest(new Dictionary<string, YushabuFriendData[]>());
    }

    /// <summary>
    /// クエスト完了時に、アクティブクエストを解放する
    /// </summary>
    public void DestroyQuest()
    {
        // Emptying the slot lets the next StartQuest succeed and stops Update from advancing the
        // old quest.
        _activeQuest = null;
    }

    /// <summary>
    /// 協力クエスト完了時に、協力クエストを解放する
    /// </summary>
    public void DestroyMultiQuest()
    {
        // Emptying the slot stops Update from advancing the cooperative quest; StartMultiQuest
        // does not need it.
        _multiQuest = null;
    }

    /// <summary>
    /// 協力クエストを開始する
    /// </summary>
    /// <param name="multiQuestResponse"></param>
    /// <returns></returns>
    public Quest StartMultiQuest(DBRecord.MultiQuestResponse multiQuestResponse, bool canSave = true,
        List<DBRecord.trnUserLatestDungeon> latestDungeons = null)
    {
        // Saving the raw response lets InitializeMultiQuest rebuild this quest after a restart.
        // That restore path passes canSave as false, so it does not rewrite the file it has just
        // read.
        if (canSave)
        {
            // セーブ処理を実施する
            var json = LitJson.JsonMapper.ToJson(multiQuestResponse);
            SaveFileManager.save(json, SaveFileManager.getSavePath(SaveFileManager.FILENAME_MULTI_ROOM_DATA));
        }

        DBRecord.trnUserLatestDungeon quest = null;
        // The server list may be null here. Only cooperative entries (type 1) are considered, and
        // the first match is used.
        if (WebApi.GI().trnUserTable.trn_user_latest_dungeon != null)
        {
            quest =
                WebApi.GI().trnUserTable.trn_user_latest_dungeon.FirstOrDefault(
                    (DBRecord.trnUserLatestDungeon dungeon) => dungeon.type == 1);
        }
        if (quest == null)
        {
            // With no cooperative record, a placeholder is used. It is built from the second
            // user-dungeon row (index 1), the current local time and a fixed seed, and it throws
            // if there are fewer than two rows.
            var userDungeon = WebApi.GI().trnUserTable.trn_user_dungeon[1];
            quest = new DBRecord.trnUserLatestDungeon
            {
                dungeon_data_id = userDungeon.id,
                start_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                quest_seed = 2428510
            };
        }

        // Cooperative quests always start with empty friend and other lists, whatever was met
        // earlier.
        var meetUsers = new Dictionary<string, YushabuFriendData[]>
        {
            {"friend", new YushabuFriendData[0]},
            {"other", new YushabuFriendData[0]},
        };

        var questData = MultiQuestData.GetQuestData(meetUsers, multiQuestResponse, latestDungeons);
        // Any running cooperative quest is replaced without a check, unlike the normal-quest path.
        _multiQuest = new MultiQuest(quest, questData);
        return _multiQuest;
    }

    /// <summary>
    /// 過去に完了したクエストを再開する
    /// </summary>
    /// <param name="questData"></param>
    public void StartPastQuest(NormalQuestData questData)
    {
        // Past quests get the extra true flag and their own slot, so the active and cooperative
        // slots are not touched. Update does not advance this quest, and no method in this class
        // clears it.
        _pastQuest = new Quest(questData, true);
    }

    protected override void Awake()
    {
        base.Awake();

        var dungeonData =
            WebApi.GI().trnUserTable.trn_user_latest_dungeon;

        // When the server sent no latest-dungeon records, restoring is skipped and every quest
        // slot stays null. The normal quest is restored before the cooperative one.
        if (dungeonData != null && 0 < dungeonData.Length)
        {
            InitializeNormalQuest();
            InitializeMultiQuest();
        }
    }

    private void InitializeNormalQuest()
    {
        // LastOrDefault takes the last-listed normal record, whereas the StartQuest lookups take
        // the first match.
        var latestDungeonData =
            WebApi.GI().trnUserTable.trn_user_latest_dungeon.LastOrDefault(
                (DBRecord.trnUserLatestDungeon dungeon) => dungeon.type == 0);

        if (latestDungeonData == null) { return; }

        // The meet-user lists come from PlayerPrefs. A missing or unreadable save falls back to
        // empty friend and other arrays.
        var normalSaveData = LoadNormalQuestFromPlayerPrefs();

        var normalMeetUsers = new Dictionary<string, YushabuFriendData[]>();
        if (normalSaveData == null)
        {
            normalMeetUsers["friend"] = new YushabuFriendData[0];
            normalMeetUsers["other"] = new YushabuFriendData[0];
        }
        else
        {
            // The saved map replaces the new dictionary outright, so whatever keys it holds are
            // used as they are.
            normalMeetUsers = normalSaveData.MeetUsers;
        }
        // The locally saved dungeon list comes first and the server's record is appended last. For
        // example, two saved entries plus the server record give a list of three in that order.
        var normalDungeonList = this.loadContinueDungeonData(SaveFileManager.FILENAME_LATEST_DUNGEON);
        normalDungeonList.Add(latestDungeonData);
        StartContinueQuest(normalDungeonList, normalMeetUsers);
    }

    private void InitializeMultiQuest()
    {
        var latestDungeonData =
            WebApi.GI().trnUserTable.trn_user_latest_dungeon.LastOrDefault(
                (DBRecord.trnUserLatestDungeon dungeon) => dungeon.type == 1);

        if (latestDungeonData == null) { return; }

        var path = SaveFileManager.getSavePath(SaveFileManager.FILENAME_MULTI_ROOM_DATA);
        var json = SaveFileManager.load(path);
        // The cooperative quest is resumed only when a saved room-response file exists; a server
        // record alone is not enough.
        if (json != null)
        {
            var multiQuest = LitJson.JsonMapper.ToObject<MultiQuestResponse>(json);

            var multiDungeonList = loadContinueDungeonData(SaveFileManager.FILENAME_MULTI_LATEST_DUNGEON);
            multiDungeonList.Add(latestDungeonData);

            // canSave is false so the file is not written back. The saved list plus the server
            // record go to MultiQuestData.
            StartMultiQuest(multiQuest, canSave: false, latestDungeons: multiDungeonList);
        }
    }

    /// <summary>
    /// Returns a new empty list when the file load returns null, so callers can always Add to the
    /// result.
    /// </summary>
    private List<DBRecord.trnUserLatestDungeon> loadContinueDungeonData(string filename)
    {
        var path = SaveFileManager.getSavePath(filename);
        var dungeonJson = SaveFileManager.load(path);

        List<DBRecord.trnUserLatestDungeon> dungeonDataList;
        if (dungeonJson != null)
        {
            dungeonDataList = JsonMapper.ToObject<List<DBRecord.trnUserLatestDungeon>>(dungeonJson);
        } else {
            dungeonDataList = new List<DBRecord.trnUserLatestDungeon>();
        }
        return dungeonDataList;
    }

    private void Update()
    {
        // Runs every frame. The flag lets both quests be paused together.
        if (!_isUpdateActive) { return; }

        // The normal and cooperative quests advance separately in the same frame; the past quest
        // is not advanced here.
        if (_activeQuest != null) { _activeQuest.Update(); }

        if (_multiQuest != null) { _multiQuest.Update(); }
    }

    public void OnDestroy()
    {
    }

    /// <summary>
    /// 表示するクエストを取得する
    /// </summary>
    /// <returns></returns>
    public static Quest GetDisplayQuest()
    {
        Quest quest = null;
        // The NORMAL and EVENT tabs share the single normal-quest slot. Any tab value not listed
        // here leaves the result null, as does an empty slot.
        switch(GameDataManager.Instance.QuestTab)
        {
        case AreaSelectTabControl.selectTab.NORMAL:
        case AreaSelectTabControl.selectTab.EVENT:
            quest = QuestManager.ActiveQuest;
            break;
        case AreaSelectTabControl.selectTab.COOP:
            quest = QuestManager.MultiQuest;
            break;
        case AreaSelectTabControl.selectTab.PAST:
                quest = PastQuest;
            break;
        }
        return quest;
    }

    public static Quest PastQuest { get { return Instance._pastQuest; } }

    public static void SaveNormalQuestToPlayerPrefs(NormalQuestSaveData saveData)
    {
        var json = JsonMapper.ToJson(saveData);
        // PlayerPrefs.Save is called right away so the data is written at once instead of only
        // when Unity quits normally.
        PlayerPrefs.SetString(PlayerPrefsUtility.PLAYER_PREFS_QUEST_NORMAL, json);
        PlayerPrefs.Save();
    }

    private static NormalQuestSaveData LoadNormalQuestFromPlayerPrefs()
    {
        // A missing key gives an empty string, which goes through the same parsing path.
        var json = PlayerPrefs.GetString(PlayerPrefsUtility.PLAYER_PREFS_QUEST_NORMAL, string.Empty);
        NormalQuestSaveData data;
        try
        {
            data = JsonMapper.ToObject<NormalQuestSaveData>(json);
        }
        catch (LitJson.JsonException)
        {
            PlayerPrefs.DeleteKey(PlayerPrefsUtility.PLAYER_PREFS_QUEST_NORMAL);
            return null;
        }
        catch (System.SystemException)
        {
            PlayerPrefs.DeleteKey(PlayerPrefsUtility.PLAYER_PREFS_QUEST_NORMAL);
            return null;
        }
        if (data == null)
        {
            return null;
        }
        return data;
    }

    /// <summary>
    /// A typed shape whose members match the object built in the static DebugOutQuestParam. The
    /// setters are private, so code outside this class can only read the values.
    /// </summary>
    public class NormalQuestParam
    {
        public DBRecord.trnUserLatestDungeon trn_user_latest_dungeon { get; private set; }

        public DBRecord.trnUserDungeon trn_user_dungeon { get; private set; }

        public DBRecord.trnUserDungeonChara[] charas { get; private set; }

        public DBRecord.trnUserDungeonEquip[] equips { get; private set; }

        public DBRecord.trnUserDungeonStill[] stills { get; private set; }

        public DBRecord.trnUserDungeonAbility[] abilities { get; private set; }

        public DBRecord.trnUserDungeonAbilityExtra[] abilityExtras { get; private set; }

        public YushabuFriendData[] meetUsers { get; private set; }
    }
}
