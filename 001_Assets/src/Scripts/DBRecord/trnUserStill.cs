/*
 * One owned still per row, pointing to its master row by mst_still_id; every counter is a plain
 * int.
 */
namespace DBRecord
{	
    public class trnUserStill
    {
		public int id;
		public int player_data_id;
		public int mst_still_id;
		public int number;
		public int horo_flg;
		public int limit_num;
		public string created;
		public string modified;
    }
}
