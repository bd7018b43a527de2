/*
 * Per-player totals and maxima as int fields, including experience, quest play counts, damage
 * records and firstest_time.
 */
namespace DBRecord
{	
    public class trnUserRecord
    {
		public int id;
		public int player_data_id;
		public int exp_total;
		public int noramal_quest_play_total;
		public int multi_quest_play_total;
		public int quest_continue_total;
		public int damage_max;
		public int damage_over_kill;
		public int firstest_time;
		public string created;
		public string modified;
    }
}
