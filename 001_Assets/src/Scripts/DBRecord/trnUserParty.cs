/*
 * Party row with three member character ids and a leader id; AlbumLeaderCharacter reads the leader
 * of the first party.
 */
namespace DBRecord
{
    public class trnUserParty
    {
		public int id;
		public int player_data_id;
		public int chara_data_id_0;
		public int chara_data_id_1;
		public int chara_data_id_2;
		public int leader_chara_data_id;
		public string created;
		public string modified;
    }
}
