/*
 * One equipment entry a player brings into a multi-dungeon room, with its stats and the id of the
 * character using it.
 */
namespace DBRecord
{	
    public class trnUserMultiDungeonEquip
    {
		public int id;
		public int room_data_id;
		public int player_data_id;
		public int use_chara_data_id;
		public int skill_info_id;
		public int equip_info_id;
		public int equipment_lv;
		public int limit_num;
		public int attack;
		public int defense;
		public int speed;
		public int search;
		public string created;
		public string modified;
    }
}
