/*
 * Extra ability row for a player in a multi-dungeon room, holding a job id and two separate user
 * ability ids.
 */
namespace DBRecord
{
    public class trnUserMultiDungeonAbilityExtra
    {
		public int id;
		public int player_data_id;
		public int room_data_id;
		public int mst_chara_id;
		public int mst_job_id;
		public int trn_user_ability_id;
		public int trn_user_ability_id2;
		public int random_value;
		public string created;
		public string modified;
    }
}
