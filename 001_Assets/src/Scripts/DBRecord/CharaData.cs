/*
 * A per-player character record: the owning player data ID, the character and job master IDs, name
 * and image ID, two flags, and the touch-interaction level, experience, times and count. Each
 * property reads its key from the server's JSON hashtable through the base record's typed getters.
 */
using System;
using System.Collections;

namespace DBRecord
{
    public sealed class CharaData : DataRecord
    {
        public CharaData(Hashtable json) : base(json)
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
        /// キャラクタマスタID
        /// </summary>
        public long charaInfoId
        {
            // chara_info_id and job_info_id are both 64-bit, matching the long keys used by
            // AssetLoader's face and body texture caches.
            get { return getInt64Element("chara_info_id"); }
        }

        /// <summary>
        /// 職業マスタID
        /// </summary>
        public long jobInfoId
        {
            get { return getInt64Element("job_info_id"); }
        }

        /// <summary>
        /// キャラクタ名
        /// </summary>
        public string name
        {
            get { return getStringElement("name"); }
        }

        /// <summary>
        /// 立ち絵ID
        /// </summary>
        public string imageId
        {
            get { return getStringElement("image_id"); }
        }

        /// <summary>
        /// フレンド探索中
        /// </summary>
        /// <returns>[true]フレンド探索中 [false]フレンド探索中でない</returns>
        public bool exploreSearch
        {
            // explore_search and chara_unlock arrive as integers; any nonzero value reads as true.
            get { return getInt32Element("explore_search") != 0; }
        }

        /// <summary>
        /// キャラクタアンロックフラグ
        /// </summary>
        /// <returns>[true]開始済 [false]未開始</returns>
        public bool charaUnlock
        {
            get { return getInt32Element("chara_unlock") != 0; }
        }

        /// <summary>
        /// 触れ合いレベル
        /// </summary>
        public int fureaiLevel
        {
            // fureai_level and fureai_exp are read as 32-bit ints; no range is enforced here.
            get { return getInt32Element("fureai_level"); }
        }

        /// <summary>
        /// 触れ合いレベルEXP
        /// </summary>
        public int fureaiExp
        {
            get { return getInt32Element("fureai_exp"); }
        }

        /// <summary>
        /// 触れ合い取得日時
        /// </summary>
        public DateTime fureaiDate
        {
            // fureai_date and dont_fureai_date are both parsed with the fixed layout "yyyy-MM-dd
            // HH:mm:ss".
            get { return getDateTimeElement("fureai_date", "yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// 触れあい禁止日時
        /// </summary>
        public DateTime dontFureaiDate
        {
            get { return getDateTimeElement("dont_fureai_date", "yyyy-MM-dd HH:mm:ss"); }
        }
        /// <summary>
        /// 触れ合い回数
        /// </summary>
        public int fureaiTouchNum
        {
            // The touch count is a plain 32-bit int, read separately from the level and
            // experience.
            get { return getInt32Element("fureai_touch_num"); }
        }
    }
}
