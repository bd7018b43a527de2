/*
 * Player account row holding currencies, login counters, tutorial progress and multi-quest room
 * links, all as public fields with dates kept as strings.
 */
namespace DBRecord
{
    public class trnUserPlayer
    {
		public int id;
		public int device_type;
		public int status;
		/// <summary>
		/// name and comment are typed object, so callers must convert them before using them as
		/// text.
		/// </summary>
		public object name;
		public object comment;
		public int coin;
		public int coin_total;
		public int free_gem;
		public int charge_gem;
		public int dungeon_free_now_end;
		public int tutorial_progress;
		public string delta_check_date;
		public int player_rank;
		public int fame;
		public int invited_id;
		public int fureai_point;
		public string last_login_date;
		public int login_count;
		public int continue_login_count;
		public int multi_quest_status;
		public int room_data_id;
		public int room_leader_player_data_id;
		public int move_player_data_id;
		public string created;
		public string modified;
    }
}
