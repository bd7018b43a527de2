/*
 * A consumable item master record: a category string and five generic string parameters read from
 * param1 to param5 in the server's JSON hashtable.
 */
using System.Collections;

namespace DBRecord
{
    // MstConsumablesInfoBean from Server
    public sealed class ConsumablesInfo : InfoRecord
    {
        public ConsumablesInfo(Hashtable json) : base(json)
        {
        }

        // アイテム種別[item, ticket]
        public string category
        {
            get { return getStringElement("category"); }
        }

        // アイテムパラメータ
        public string param1
        {
            // All five parameters are returned as raw strings, so any conversion to numbers or IDs
            // is left to the code that reads them.
            get { return getStringElement("param1"); }
        }

        // アイテムパラメータ
        public string param2
        {
            get { return getStringElement("param2"); }
        }

        // アイテムパラメータ
        public string param3
        {
            get { return getStringElement("param3"); }
        }

        // アイテムパラメータ
        public string param4
        {
            get { return getStringElement("param4"); }
        }

        // アイテムパラメータ
        public string param5
        {
            get { return getStringElement("param5"); }
        }
    }
}
