/*
 * A read-only view of one campaign master record: type, name, text, start and end times, a banner
 * ID and two reward master IDs, each read by key from the server's JSON hashtable.
 */
using System;
using System.Collections;

namespace DBRecord
{
    /// <summary>
    /// キャンペーンマスター
    /// </summary>
    public sealed class CampaignInfo : InfoRecord
    {
        public CampaignInfo(Hashtable json) : base(json)
        {
        }

        /// <summary>
        /// キャンペーンの種類
        /// </summary>
        public string type
        {
            get { return getStringElement("type"); }
        }

        /// <summary>
        /// キャンペーン名
        /// </summary>
        public string name
        {
            get { return getStringElement("name"); }
        }

        /// <summary>
        /// 説明文
        /// </summary>
        public string text
        {
            get { return getStringElement("text"); }
        }

        /// <summary>
        /// 開始期
        /// </summary>
        public DateTime startSeason
        {
            // start_season and end_season are both parsed with the fixed layout "yyyy-MM-dd
            // HH:mm:ss", a 24-hour clock with no time zone part, so the server string must follow
            // that layout.
            get { return getDateTimeElement("start_season", "yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// 終了期
        /// </summary>
        public DateTime endSeason
        {
            get { return getDateTimeElement("end_season", "yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// バナーID
        /// </summary>
        public string bannerId
        {
            // Returned as a string, unlike the reward IDs below, which are read as 64-bit
            // integers.
            get { return getStringElement("banner_id"); }
        }

        /// <summary>
        /// 報酬マスタ[初期]
        /// </summary>
        public long rewardInfoId1
        {
            get { return getInt64Element("reward_info_id1"); }
        }

        /// <summary>
        /// 報酬マスタ[再招待]
        /// </summary>
        public long rewardInfoId2
        {
            get { return getInt64Element("reward_info_id2"); }
        }
    }

}
