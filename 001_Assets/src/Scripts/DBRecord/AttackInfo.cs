/*
 * A read-only view of one attack behaviour record: its ID and memo, the job to target first, and
 * two switches, all read by key from the server's JSON hashtable.
 */
using System.Collections;

namespace DBRecord
{
    /// <summary>
    /// 攻撃データ
    /// </summary>
    public sealed class AttackInfo : InfoRecord
    {

        public AttackInfo(Hashtable json) : base(json)
        {
        }

        /// <summary>
        /// 攻撃ID
        /// </summary>
        public string attackInfoId
        {
            get { return getStringElement("attack_info_id"); }
        }

        /// <summary>
        /// 説明メモ
        /// </summary>
        public string memo
        {
            get { return getStringElement("memo"); }
        }

        /// <summary>
        /// 標的優先職業
        /// </summary>
        public string priorityJob
        {
            get { return getStringElement("priority_job"); }
        }

        /// <summary>
        /// 防御優先
        /// </summary>
        /// <returns>[true]有効 [false]無効</returns>
        public bool priorityDefense
        {
            // The server sends an integer: any nonzero value reads as true and 0 reads as false.
            // skill_use below works the same way.
            get { return getInt32Element("priority_defense") != 0; }
        }

        /// <summary>
        /// スキル使用
        /// </summary>
        /// <returns>[true]有効 [false]無効</returns>
        public bool skillUse
        {
            get { return getInt32Element("skill_use") != 0; }
        }
    }

}
