/*
 * Reads one tutorial step row from a JSON Hashtable, giving its group_id and step_progress as
 * ints.
 */
using System.Collections;
namespace DBRecord
{
    /// <summary>TutorialStepInfoを読むための情報クラス。</summary>
    public sealed class TutorialStepInfo : InfoRecord
    {
        public TutorialStepInfo(Hashtable json) : base(json) { }

		public int groupId { get { return getInt32Element("group_id"); } }

		public int stepProgress { get { return getInt32Element("step_progress"); } }

    }
}
