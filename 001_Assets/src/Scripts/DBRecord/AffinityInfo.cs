/*
 * A read-only view of one affinity master record. It pairs a job ID and a tribe ID with an
 * affinity ID for each, plus attack, defense and hit values for each, all read by key from the
 * server's JSON hashtable.
 */
using System.Collections;

namespace DBRecord
{
    // m_affinity from Server
    public sealed class AffinityInfo : InfoRecord
    {
        public AffinityInfo(Hashtable json) : base(json)
        {
        }

        // 職業マスターID
        public long jobInfoId
        {
            get { return getInt64Element("job_info_id"); }
        }

        // 種族マスターID
        public long tribeInfoId
        {
            get { return getInt64Element("tribe_info_id"); }
        }

        // 職業との相性ID
        public int jobAffinity
        {
            get { return getInt32Element("job_affinity"); }
        }

        // 種族の相性ID
        public int tribeAffinity
        {
            get { return getInt32Element("tribe_affinity"); }
        }

        /// <summary>
        /// Float job modifiers read from job_attack, job_defense and job_hit. The tribe_ properties
        /// below mirror them for the tribe side.
        /// </summary>
        public float jobAttack
        {
            get { return getFloatElement("job_attack"); }
        }

        public float jobDefense
        {
            get { return getFloatElement("job_defense"); }
        }

        public float jobHit
        {
            get { return getFloatElement("job_hit"); }
        }

        public float tribeAttack
        {
            get { return getFloatElement("tribe_attack"); }
        }

        public float tribeDefense
        {
            get { return getFloatElement("tribe_defense"); }
        }

        public float tribeHit
        {
            get { return getFloatElement("tribe_hit"); }
        }
    }
}
