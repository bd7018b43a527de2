/*
 * Room row with one leader player id, two further player ids and three finish flags numbered 0 to
 * 2.
 */
namespace DBRecord
{	
    public class trnUserRoom
    {
		public int id;
		public int player_data_id;
		public int dungeon_info_id;
		public int player_data_id_1;
		public int player_data_id_2;
		public int player_finish_flg_0;
		public int player_finish_flg_1;
		public int player_finish_flg_2;
		public string room_created;
		public string created;
		public string modified;
    }
}
