/*
 * Reads one tribe row from a JSON Hashtable and exposes its short_name string.
 */
using System.Collections;

namespace DBRecord
{
    /// <summary>TribeInfoを読むための情報クラス。</summary>
    public sealed class TribeInfo : InfoRecord
    {
        public TribeInfo(Hashtable json) : base(json) { }

        public string shortName { get { return getStringElement("short_name"); } }
    }
}
