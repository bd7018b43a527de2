using System.Collections;
using UnityEngine;

//サーバが送ってくる情報にはいくつか種類がある
//その中でもバッチなどが率先して更新するのではないデータをDataRecordの継承して表現する

namespace DBRecord
{
    // P_OWNCHA or M_CHARA from Server
    public abstract class DataRecord : SimpleRecord
    {
        /// <summary>
        /// Adds nothing to SimpleRecord; it only marks which record types are data rather than
        /// InfoRecord masters.
        /// </summary>
        public DataRecord(Hashtable json) : base(json)
        {
        }
    }
}
