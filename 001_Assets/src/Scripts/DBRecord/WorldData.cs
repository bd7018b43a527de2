/*
 * Wraps one world row tied to a player: player_data_id and world_info_id as longs, plus unlock_flg
 * and clear_flg kept as raw ints.
 */
using System.Collections;

namespace DBRecord
{
    /// <summary>WorldDataを読むための情報クラス。</summary>
    public sealed class WorldData : DataRecord
    {
        public WorldData(Hashtable json) : base(json) { }

        public long playerDataId { get { return getInt64Element("player_data_id"); } }

		public long worldInfoId { get { return getInt64Element("world_info_id"); } }

		public int unlockFlg { get { return getInt32Element("unlock_flg"); } }

		public int clearFlg { get { return getInt32Element("clear_flg"); } }

    }
}
