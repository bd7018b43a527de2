/*
 * Treasure box row giving a content type, id, count and rarity, tied to latest_dungeon_data_id.
 */
namespace DBRecord
{
    public class trnUserTreasureBox
    {
		public int id;
		public int player_data_id;
		public int latest_dungeon_data_id;
		public int data_id;
		public string data_type;
		public int data_num;
		public int rarity;
		public string created;
		public string modified;
    }
}
