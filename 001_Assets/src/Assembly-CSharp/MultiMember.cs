/*
 * Plain data record of one room member: identity, name and comment, rank, fame, hp, and attack,
 * defense, speed and search values kept apart for job, equip and still sources.
 */
using LitJson;

namespace DBRecord
{
	public struct MultiMember
	{
		public int player_data_id;

		public object name;

		public object comment;

		public int player_rank;

		public int fame;

		public int chara_hp;

		public int chara_job_attack;

		public int chara_job_defense;

		public int chara_job_speed;

		public int chara_job_search;

		public int equip_attack;

		public int equip_defense;

		public int equip_speed;

		public int equip_search;

		public int still_attack;

		public int still_defense;

		public int still_speed;

		public int still_search;

		/// <summary>
		/// These ids and levels are typed object rather than int, so readers must cast or convert
		/// them.
		/// </summary>
		public object chara_info_id;

		public object job_info_id;

		public object job_level;

		public object chara_level;

		public object equip_info_id_protect;

		public object equip_info_id_weapon;
	}
}
