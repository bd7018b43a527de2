/*
 * A character line master record: its type and state, the character it belongs to, the expression,
 * the line text and the voice ID, all read by key from the server's JSON hashtable.
 */
using System.Collections;

namespace DBRecord
{
    public sealed class CharaMsgInfo : InfoRecord
    {
        public CharaMsgInfo(Hashtable json) : base(json)
        {
        }

        /// <summary>
        /// セリフの種類
        /// </summary>
        public string type
        {
            get { return getStringElement("type"); }
        }

        /// <summary>
        /// 状態
        /// </summary>
        public string state
        {
            get { return getStringElement("state"); }
        }

        /// <summary>
        /// キャラ情報ID
        /// </summary>
        public long charaInfoId
        {
            get { return getInt64Element("chara_info_id"); }
        }

        /// <summary>
        /// 表情
        /// </summary>
        public string expression
        {
            // A string here, not the numeric FaceTextureElement.Expression that AssetLoader uses;
            // nothing in this record converts between the two.
            get { return getStringElement("expression"); }
        }

        /// <summary>
        /// セリフ
        /// </summary>
        public string text
        {
            get { return getStringElement("text"); }
        }

        /// <summary>
        /// ボイスID
        /// </summary>
        public string voiceId
        {
            get { return getStringElement("voice_id"); }
        }
    }

}
