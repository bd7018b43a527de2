/*
 * Player's progress on one world. AreaNode matches dungeons by world_info_id and treats a
 * clear_flg of zero as not cleared.
 */
namespace DBRecord
{
    public class trnUserWorld
    {
		public int id;
		public int player_data_id;
		public int world_info_id;
		public int challenge_flg;
		public int unlock_flg;
		public int clear_flg;
		public int random_value;
		public string created;
		public string modified;
    }
}
