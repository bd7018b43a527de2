/*
 * Reads one world text row from a JSON Hashtable: an identifier, the chara_info_id as a long, and
 * expression, text and voice_id strings.
 */
using System.Collections;
namespace DBRecord
{
    /// <summary>WorldTextInfoを読むための情報クラス。</summary>
    public sealed class WorldTextInfo : InfoRecord
    {
        public WorldTextInfo(Hashtable json) : base(json) { }

        public string identifier { get { return getStringElement("identifier"); } }

		public long charaInfoId { get { return getInt64Element("chara_info_id"); } }

		public string expression { get { return getStringElement("expression"); } }

		public string text { get { return getStringElement("text"); } }

		public string voiceId { get { return getStringElement("voice_id"); } }

    }
}
