/*
 * A character master record: identifier, name, image ID, touch level master ID, an RGB colour, a
 * release time and an unlock list, each read by key from the server's JSON hashtable.
 */
using System;
using System.Collections;

namespace DBRecord
{
    /// <summary>
    /// キャラクターマスターデータ
    /// </summary>
    public sealed class CharaInfo : InfoRecord
    {
        public CharaInfo(Hashtable json) : base(json)
        {
        }

        /// <summary>
        /// キャラクター識別子
        /// </summary>
        public string identifier
        {
            // AssetLoader puts this identifier in the middle of face texture asset names; for
            // example, "abc" at Large size with Normal gives "face_abc_0001".
            get { return getStringElement("identifier"); }
        }

        /// <summary>
        /// キャラクター名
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
        /// タッチレベルマスタID
        /// </summary>
        public string touchLvInfoId
        {
            // Returned as a string, even though it names a master ID.
            get { return getStringElement("touch_lv_info_id"); }
        }

        /// <summary>
        /// 赤値
        /// </summary>
        public int colorR
        {
            // The three colour components are plain ints, and no range is checked here.
            get { return getInt32Element("color_r"); }
        }

        /// <summary>
        /// 緑値
        /// </summary>
        public int colorG
        {
            get { return getInt32Element("color_g"); }
        }

        /// <summary>
        /// 青値
        /// </summary>
        public int colorB
        {
            get { return getInt32Element("color_b"); }
        }

        /// <summary>
        /// 解禁予定時間
        /// </summary>
        public DateTime releaseDate
        {
            // Parsed with the fixed layout "yyyy-MM-dd HH:mm:ss".
            get { return getDateTimeElement("release_date", "yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// 解放リスト
        /// </summary>
        public string eventUnlock
        {
            get { return getStringElement("event_unlock"); }
        }
    }
}
