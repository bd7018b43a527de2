/*
 * Plain data record of one friend: name and comment typed object, rank, fame, last login as text,
 * stat values kept apart for job, equip and still sources, the leader's name, levels and ids, plus
 * still id, status and limit count.
 */
using DBParam;

public struct YushabuFriendData
{
	public object name;

	public object comment;

	public int player_rank;

	public int fame;

	public string last_login_date;

	public int player_data_id;

	public int chara_job_attack;

	public int chara_job_defense;

	public int chara_job_speed;

	public int chara_job_search;

	public int chara_job_hp;

	public int equip_attack;

	public int equip_defense;

	public int equip_speed;

	public int equip_search;

	public int still_attack;

	public int still_defense;

	public int still_speed;

	public int still_search;

	public int still_hp;

	public string leader_name;

	public int leader_job_level;

	public int leader_chara_level;

	public int leader_chara_info_id;

	public int leader_job_info_id;

	public object mst_still_id;

	public object status;

	public int still_limit_num;
}
