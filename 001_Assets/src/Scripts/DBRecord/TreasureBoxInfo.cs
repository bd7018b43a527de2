/*
 * Wraps one treasure box row parsed from a JSON Hashtable and exposes it as five numbered slots,
 * each with a data type string, a long id, and int weight, rarity, min_num and max_num values.
 * Each property calls the base getter for its key on every read. Nothing here links the slots or
 * compares min_num with max_num.
 */
using System.Collections;
namespace DBRecord
{
    /// <summary>TreasureBoxInfoを読むための情報クラス。</summary>
    public sealed class TreasureBoxInfo : InfoRecord
    {
        /// <summary>
        /// The Hashtable goes straight to InfoRecord, and every property below looks up its key in
        /// it through the base getters.
        /// </summary>
        public TreasureBoxInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// Slot 1 of 5 uses keys ending in 1. Slots 2 to 5 repeat the same six fields with their
		/// own suffix, so adding a slot means adding six properties.
		/// </summary>
		public string dataType1 { get { return getStringElement("data_type1"); } }

		/// <summary>
		/// dataIdN is read as a 64-bit long, while weightN, rarityN, minNumN and maxNumN are 32-bit
		/// ints.
		/// </summary>
		public long dataId1 { get { return getInt64Element("data_id1"); } }

		public int weight1 { get { return getInt32Element("weight1"); } }

		public int rarity1 { get { return getInt32Element("rarity1"); } }

		public int minNum1 { get { return getInt32Element("min_num1"); } }

		public int maxNum1 { get { return getInt32Element("max_num1"); } }

		public string dataType2 { get { return getStringElement("data_type2"); } }

		public long dataId2 { get { return getInt64Element("data_id2"); } }

		public int weight2 { get { return getInt32Element("weight2"); } }

		public int rarity2 { get { return getInt32Element("rarity2"); } }

		public int minNum2 { get { return getInt32Element("min_num2"); } }

		public int maxNum2 { get { return getInt32Element("max_num2"); } }

		public string dataType3 { get { return getStringElement("data_type3"); } }

		public long dataId3 { get { return getInt64Element("data_id3"); } }

		public int weight3 { get { return getInt32Element("weight3"); } }

		public int rarity3 { get { return getInt32Element("rarity3"); } }

		public int minNum3 { get { return getInt32Element("min_num3"); } }

		public int maxNum3 { get { return getInt32Element("max_num3"); } }

		public string dataType4 { get { return getStringElement("data_type4"); } }

		public long dataId4 { get { return getInt64Element("data_id4"); } }

		public int weight4 { get { return getInt32Element("weight4"); } }

		public int rarity4 { get { return getInt32Element("rarity4"); } }

		public int minNum4 { get { return getInt32Element("min_num4"); } }

		public int maxNum4 { get { return getInt32Element("max_num4"); } }

		public string dataType5 { get { return getStringElement("data_type5"); } }

		public long dataId5 { get { return getInt64Element("data_id5"); } }

		public int weight5 { get { return getInt32Element("weight5"); } }

		public int rarity5 { get { return getInt32Element("rarity5"); } }

		public int minNum5 { get { return getInt32Element("min_num5"); } }

		public int maxNum5 { get { return getInt32Element("max_num5"); } }

    }
}
