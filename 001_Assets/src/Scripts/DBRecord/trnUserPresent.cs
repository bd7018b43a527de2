/*
 * Present row for one player. data_type, data_id and data_num describe the content, accept_flg is
 * an int flag, and open_datetime is a string.
 */
namespace DBRecord
{
    public class trnUserPresent
    {
		public int id;
		public int player_data_id;
		public int from_pdid;
		public string name;
		public string data_type;
		public int data_id;
		public int data_num;
		public string text;
		public int source_origin;
		public string open_datetime;
		public int accept_flg;
		public int random_value;
		public string created;
		public string modified;
    }
}
