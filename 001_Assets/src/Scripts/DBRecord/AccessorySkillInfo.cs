/*
 * A read-only view of one accessory skill master record from the server. Each property reads its
 * field by key from the JSON hashtable given to the constructor, using the base record's typed
 * getters.
 */
using System.Collections;

namespace DBRecord
{
    // MstAccessorySkillInfoBean from Server
    public sealed class AccessorySkillInfo : InfoRecord
    {
        public AccessorySkillInfo(Hashtable json) : base(json)
        {
        }

        // 名称
        public string name
        {
            get { return getStringElement("name"); }
        }

        // 説明
        public string text
        {
            get { return getStringElement("text"); }
        }

        // 発動確率[0:never 1:always]
        public float activeRate
        {
            get { return getFloatElement("active_rate"); }
        }

        // アイテム消費マスタID
        public long consumablesInfoId
        {
            get { return getInt64Element("consumables_info_id"); }
        }
    }
}
