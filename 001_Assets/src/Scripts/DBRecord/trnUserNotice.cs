/*
 * Notice row for one player. visible is an int flag, and start and end times are strings, not
 * parsed dates.
 */
namespace DBRecord
{
    public class trnUserNotice
    {
		public int id;
		public int player_data_id;
		public int visible;
		public string title;
		public string text;
		public string image_id;
		public string start_time;
		public string end_time;
		public string created;
		public string modified;
    }
}
