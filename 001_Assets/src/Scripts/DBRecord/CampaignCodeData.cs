/*
 * A per-player record that pairs a player data ID with a campaign code master ID, both read as
 * 64-bit integers from the server's JSON hashtable.
 */
using System.Collections;

namespace DBRecord
{
    public sealed class CampaignCodeData : DataRecord
    {
        public CampaignCodeData(Hashtable json) : base(json)
        {
        }

        /// <summary>
        /// プレイヤーデータID
        /// </summary>
        public long playerDataId
        {
            get { return getInt64Element("player_data_id"); }
        }

        /// <summary>
        /// キャンペーンコードマスタID
        /// </summary>
        public long campaignCodeInfoId
        {
            get { return getInt64Element("campaign_code_info_id"); }
        }
    }
}
