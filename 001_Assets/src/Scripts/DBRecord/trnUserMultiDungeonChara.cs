/*
 * Per-room snapshot of one player character, with its ids, stats, levels, equipment ids and still
 * slots, as plain public fields.
 */
namespace DBRecord
{
    public class trnUserMultiDungeonChara
    {
		public int id;
		public int chara_data_id;
		public int player_data_id;
		public int room_data_id;
		public int chara_info_id;
		public int job_info_id;
		
		public int hp;
		public int attack;
		public int defense;
		public int speed;
		public int search;
		public int chara_level;
		public int chara_exp;
		public int job_level;
		
		public int equip_did_wpn;
		public int equip_did_prt;
		/// <summary>
		/// The ten still slots are separate fields numbered 0 to 9, like trnUserStillSet, so code
		/// must address each slot by name.
		/// </summary>
		public int trn_user_still_id0;
		public int trn_user_still_id1;
		public int trn_user_still_id2;
		public int trn_user_still_id3;
		public int trn_user_still_id4;
		public int trn_user_still_id5;
		public int trn_user_still_id6;
		public int trn_user_still_id7;
		public int trn_user_still_id8;
		public int trn_user_still_id9;
		public string created;
		public string modified;
    }
}
