/*
 * One ability row per player and character in a multi-dungeon room, held as plain public fields.
 */
namespace DBRecord
{
    public class trnUserMultiDungeonAbility
    {
		public int id;
		public int room_data_id;
		public int player_data_id;
		public int mst_chara_id;
		public int mst_ability_rank_id;
		public int random_value;
		public string created;
		public string modified;
    }
}
