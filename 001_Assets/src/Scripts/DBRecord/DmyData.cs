/*
 * A per-player record holding a player data ID and a count, both read by key from the server's
 * JSON hashtable.
 */
using System.Collections;

namespace DBRecord
{
    public sealed class DmyData : DataRecord
    {
        public DmyData(Hashtable json) : base(json)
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
        /// 個数
        /// </summary>
        public int num
        {
            get { return getInt32Element("num"); }
        }
    }
}
