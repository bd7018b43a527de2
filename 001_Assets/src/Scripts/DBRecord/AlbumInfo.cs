/*
 * A read-only view of one album master record: its character, the kind of unlock condition, the
 * image file name and description, and the gift category and ID, each read by key from the
 * server's JSON hashtable.
 */
using System.Collections;

namespace DBRecord
{
    // MstAlbumInfoBean from Server
    public sealed class AlbumInfo : InfoRecord
    {
        public AlbumInfo(Hashtable json) : base(json)
        {
        }

        /// <summary>
        /// キャラクタID
        /// </summary>
        public int charaInfoId
        {
            // Read as a 32-bit int, unlike the 64-bit chara_info_id read by CharaData and
            // CharaMsgInfo.
            get { return getInt32Element("chara_info_id"); }
        }

        /// <summary>
        /// 開放条件の種類(友好度等)
        /// </summary>
        public string type
        {
            get { return getStringElement("type"); }
        }

        /// <summary>
        /// ファイル名（拡張子なし）
        /// </summary>
        public string filename
        {
            get { return getStringElement("filename"); }
        }

        /// <summary>
        /// 説明文
        /// </summary>
        public string text
        {
            get { return getStringElement("text"); }
        }

        /// <summary>
        /// ギフトカテゴリ
        /// </summary>
        public string openCategory
        {
            get { return getStringElement("open_category"); }
        }

        /// <summary>
        /// ギフトマスタID
        /// </summary>
        public string openId
        {
            // Returned as a string, even though it names a master ID.
            get { return getStringElement("open_id"); }
        }
    }
}
