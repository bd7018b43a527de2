/*
 * Collects the campaign bonuses active for one dungeon at one quest start time and answers lookups
 * for them. The constructor scans the quest campaign master table and keeps rows whose dungeon is
 * 0 (any dungeon) or equal to the given one, and whose start and end window contains the start
 * time. It then sums their values per Type. Item rows are summed per data_id in a separate table
 * that only GetValue(Type.Item, id) reads.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// クエストキャンペーンのデータを保持するクラス
/// </summary>
class QuestCampaign
{
    public enum Type
    {
        /// <summary>
        /// 経験値UPを表す
        /// </summary>
        Exp = 0,

        /// <summary>
        /// ゴールドUPを表す
        /// </summary>
        Coin = 1,

        /// <summary>
        /// スキルポイントUPを表す
        /// </summary>
        FureaiPoint = 2,

        /// <summary>
        /// エンカウント確率UPを表す
        /// </summary>
        Meet = 3,

        /// <summary>
        /// アイテム数UPを表す
        /// </summary>
        Treasure = 4,

        /// <summary>
        /// 秘宝UPを表す
        /// </summary>
        Item = 5
    }

    /// <summary>
    /// Summed bonus per Type, excluding Type.Item; a missing key means no active campaign, which
    /// GetValue reports as 0.
    /// </summary>
    private readonly Dictionary<Type, int> _values = new Dictionary<Type, int>();
    /// <summary>
    /// Summed Type.Item bonuses keyed by each row's data_id.
    /// </summary>
    private readonly Dictionary<int, int> _itemValues = new Dictionary<int, int>();

    public QuestCampaign()
    {
        // 何もしない
    }

    /// <summary>
    /// クエスト開始日時から、該当するクエストキャンペーンマスタ情報を読みだします
    /// </summary>
    /// <param name="mstDungeonId">ダンジョンID</param>
    /// <param name="startTime">クエスト開始日時</param>
    public QuestCampaign(int mstDungeonId, DateTime startTime)
    {
        // With no master table both dictionaries stay empty, so every lookup returns 0.
        var masters = WebApi.GI().masterDataTable.mst_quest_campaign;
        if (masters == null) { return; }
        var list = new List<DBRecord.mstQuestCampaign>();

        foreach (var master in masters)
        {
            // An unparseable start counts as unbounded in the past and an unparseable end as
            // unbounded in the future; both bounds are inclusive.
            var startDatetime = DateTime.TryParse(master.start_datetime, out var tmpStart) ? tmpStart : DateTime.MinValue;
            var endDatetime = DateTime.TryParse(master.end_datetime, out var tmpEnd) ? tmpEnd : DateTime.MaxValue;

            // ダンジョンが一致し、かつ開始終了日時の中にあれば保持
            if ((master.mst_dungeon_id == 0 || master.mst_dungeon_id == mstDungeonId) && startDatetime <= startTime && startTime <= endDatetime)
            {
                list.Add(master);
            }
        }

        foreach (var item in list)
        {
            // Matching rows stack: two Exp rows with values 10 and 20 give GetValue(Type.Exp) ==
            // 30.
            var type = (Type)item.type;
            if (type == Type.Item)
            {
                if (_itemValues.ContainsKey(item.data_id))
                {
                    _itemValues[item.data_id] += item.value;
                }
                else
                {
                    _itemValues[item.data_id] = item.value;
                }
            }
            else if (_values.ContainsKey(type))
            {
                _values[type] += item.value;
            }
            else
            {
                _values[type] = item.value;
            }
        }
    }

    /// <summary>
    /// Typeを指定して増量値を取得
    /// </summary>
    public int GetValue(Type type)
    {
        return _values.ContainsKey(type) ? _values[type] : 0;
    }

    public int GetValue(Type type, int mstItemId)
    {
        return (type == Type.Item && _itemValues.ContainsKey(mstItemId)) ? _itemValues[mstItemId] : 0;
    }
}
