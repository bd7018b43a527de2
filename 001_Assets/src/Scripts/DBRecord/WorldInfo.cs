/*
 * Reads one world definition row from a JSON Hashtable. It exposes text fields, a sort key, the
 * unlock_world id, a season date range, a daily time window and seven day-of-week switches. Dates
 * and times go through base helpers with explicit format strings. Each day switch becomes a bool
 * from a stored int.
 */
using System.Collections;
namespace DBRecord
{
    /// <summary>WorldInfoを読むための情報クラス。</summary>
    public sealed class WorldInfo : InfoRecord
    {
        public WorldInfo(Hashtable json) : base(json) { }

        public string worldId { get { return getStringElement("world_id"); } }

		public int sortKey { get { return getInt32Element("sort_key"); } }

		public string name { get { return getStringElement("name"); } }

		public string imageId { get { return getStringElement("image_id"); } }

		public string type { get { return getStringElement("type"); } }

		public long unlockWorld { get { return getInt64Element("unlock_world"); } }

		public string worldTextInfo { get { return getStringElement("world_text_info"); } }

		/// <summary>
		/// The season bounds pass the pattern yyyy-MM-dd HH:mm:ss to the base parser. The daily
		/// bounds below pass HH:mm:ss.
		/// </summary>
		public System.DateTime startSeason { get { return getDateTimeElement("start_season", "yyyy-MM-dd HH:mm:ss"); } }

		public System.DateTime endSeason { get { return getDateTimeElement("end_season", "yyyy-MM-dd HH:mm:ss"); } }

		public TimeOfDay startTime { get { return getTimeElement("start_time", "HH:mm:ss"); } }

		public TimeOfDay endTime { get { return getTimeElement("end_time", "HH:mm:ss"); } }

		/// <summary>
		/// Any nonzero int reads as true, so 1 and 2 both give true and only 0 gives false.
		/// </summary>
		public bool sun { get { return getInt32Element("sun") != 0; } }

		public bool mon { get { return getInt32Element("mon") != 0; } }

		public bool tue { get { return getInt32Element("tue") != 0; } }

		public bool wed { get { return getInt32Element("wed") != 0; } }

		public bool tur { get { return getInt32Element("tur") != 0; } }

		public bool fri { get { return getInt32Element("fri") != 0; } }

		public bool sat { get { return getInt32Element("sat") != 0; } }

		public string bannerId { get { return getStringElement("banner_id"); } }

    }
}
