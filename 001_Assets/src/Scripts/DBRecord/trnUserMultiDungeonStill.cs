/*
 * Per-room copy of a player still that mirrors the fields of trnUserStill, plus room_data_id and
 * random_value.
 */
namespace DBRecord
{
    public class trnUserMultiDungeonStill
    {
		public int id;
		public int room_data_id;
		public int player_data_id;
		public int mst_still_id;
		public int limit_num;
		public int number;
		public int horo_flg;
		public int random_value;
		public string created;
		public string modified;
    }
}
