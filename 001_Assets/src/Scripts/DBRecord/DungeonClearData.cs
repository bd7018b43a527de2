/*
 * A per-player dungeon progress record: owner and dungeon IDs, a clear condition master ID, five
 * data counts, five enemy counts and five clear flags, each read by key from the server's JSON
 * hashtable.
 */
using System.Collections;

namespace DBRecord
{
    public sealed class DungeonClearData : DataRecord
    {

        public DungeonClearData(Hashtable json) : base(json)
        {
        }

        public long playerDataId
        {
            get { return getInt64Element("player_data_id"); }
        }

        public long dungeonDataId
        {
            get { return getInt64Element("dungeon_data_id"); }
        }

        /// <summary>
        /// A 64-bit master ID, while the counts below are 32-bit ints.
        /// </summary>
        public long dungeonClearInfoId
        {
            get { return getInt64Element("dungeon_clear_info_id"); }
        }

        /// <summary>
        /// dataNum1 to dataNum5 and enemyNum1 to enemyNum5 are five numbered columns each, read
        /// separately. This class gives them no meaning beyond their position.
        /// </summary>
        public int dataNum1
        {
            get { return getInt32Element("data_num1"); }
        }

        public int dataNum2
        {
            get { return getInt32Element("data_num2"); }
        }

        public int dataNum3
        {
            get { return getInt32Element("data_num3"); }
        }

        public int dataNum4
        {
            get { return getInt32Element("data_num4"); }
        }

        public int dataNum5
        {
            get { return getInt32Element("data_num5"); }
        }

        public int enemyNum1
        {
            get { return getInt32Element("enemy_num1"); }
        }

        public int enemyNum2
        {
            get { return getInt32Element("enemy_num2"); }
        }

        public int enemyNum3
        {
            get { return getInt32Element("enemy_num3"); }
        }

        public int enemyNum4
        {
            get { return getInt32Element("enemy_num4"); }
        }

        public int enemyNum5
        {
            get { return getInt32Element("enemy_num5"); }
        }

        /// <summary>
        /// クリア状態 アイテム取得
        /// </summary>
        /// <returns>[true]取得可能 [false]取得不可</returns>
        public bool clearFlagTreasure
        {
            // This flag and the three below arrive as integers and read as true for any nonzero
            // value.
            get { return getInt32Element("clear_flag_treasure") != 0; }
        }

        /// <summary>
        /// クリア状態 敵の撃破
        /// </summary>
        /// <returns>[true]撃破可能 [false]撃破不可</returns>
        public bool clearFlagEnemy
        {
            get { return getInt32Element("clear_flag_enemy") != 0; }
        }

        /// <summary>
        /// クリア状態 ゴール認定
        /// </summary>
        /// <returns>[true]ゴール可能 [false]ゴール不可</returns>
        public bool clearFlagGoal
        {
            get { return getInt32Element("clear_flag_goal") != 0; }
        }

        /// <summary>
        /// クリア状態 中ボスの撃破
        /// </summary>
        /// <returns>[true]撃破可能 [false]撃破不可</returns>
        public bool clearFlagBoss
        {
            get { return getInt32Element("clear_flag_boss") != 0; }
        }

        /// <summary>
        /// エリアクリア状態
        /// </summary>
        /// <returns>[true]クリア済み [false]未クリア</returns>
        public bool clearComplete
        {
            // A separate column of its own; it is not computed from the four clear flags above.
            get { return getInt32Element("clear_complete") != 0; }
        }
    }
}
