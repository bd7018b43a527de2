/*
 * Exposes one tutorial progress row from a JSON Hashtable: the player_data_id as a long and four
 * step_progress counters as ints.
 */
using System.Collections;

namespace DBRecord
{
    /// <summary>TutorialProgressDataを読むための情報クラス。</summary>
    public sealed class TutorialProgressData : DataRecord
    {
        public TutorialProgressData(Hashtable json) : base(json) { }

        public long playerDataId { get { return getInt64Element("player_data_id"); } }

		/// <summary>
		/// The counters are numbered 1 to 4 with no array, so a fifth needs a new property.
		/// </summary>
		public int stepProgress1 { get { return getInt32Element("step_progress1"); } }

		public int stepProgress2 { get { return getInt32Element("step_progress2"); } }

		public int stepProgress3 { get { return getInt32Element("step_progress3"); } }

		public int stepProgress4 { get { return getInt32Element("step_progress4"); } }

    }
}
