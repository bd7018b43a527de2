/*
 * Declares flat record classes with public fields and no methods, one class per table, plus
 * MasterDataTableDeletes, which holds one int array per table. Every record class has an int id
 * and string created and modified values. Rows refer to other rows only through int or string
 * fields such as mst_job_id or chara_info_id, and nothing here resolves or checks those links.
 * Dates and times stay as strings, so any code that compares or parses them has to do that itself.
 */
namespace DBRecord
{
	/// <summary>
	/// Holds one int array per record class below, in the same alphabetical order, with each field
	/// named after its table (mst_ability goes with mstAbility); the 71 arrays match the 71 record
	/// classes one for one. The arrays are int, the type of the id field every record class
	/// declares. No array has an initialiser, so a table left unset stays null rather than empty,
	/// and code reading this object must test each array for null before looping over it.
	/// </summary>
	public class MasterDataTableDeletes
	{
		public int[] mst_ability;
		public int[] mst_ability_rank;
		public int[] mst_album;
		public int[] mst_banner;
		public int[] mst_campaign;
		public int[] mst_chara;
		public int[] mst_chara_msg;
		public int[] mst_chara_voice;
		public int[] mst_consumables;
		public int[] mst_costume;
		public int[] mst_dungeon;
		public int[] mst_enemy;
		public int[] mst_enemy_group;
		public int[] mst_enemy_skill_group;
		public int[] mst_equip;
		public int[] mst_equip_category;
		public int[] mst_equip_family;
		public int[] mst_equip_material;
		public int[] mst_equip_rarity;
		public int[] mst_error_code;
		public int[] mst_exchange;
		public int[] mst_exchange_detail;
		public int[] mst_exp;
		public int[] mst_fureai_level;
		public int[] mst_fureai_text;
		public int[] mst_gacha;
		public int[] mst_gacha_bonus;
		public int[] mst_gacha_element;
		public int[] mst_gacha_limited;
		public int[] mst_gacha_rarity;
		public int[] mst_gacha_type;
		public int[] mst_guidance;
		public int[] mst_header_text;
		public int[] mst_information;
		public int[] mst_invite_reward;
		public int[] mst_item;
		public int[] mst_job;
		public int[] mst_job_need_item;
		public int[] mst_login_bonus;
		public int[] mst_login_reward;
		public int[] mst_maintenance;
		public int[] mst_mission;
		public int[] mst_present;
		public int[] mst_product;
		public int[] mst_product_extra;
		public int[] mst_quest_campaign;
		public int[] mst_rank;
		public int[] mst_ranking;
		public int[] mst_ranking_reward;
		public int[] mst_ranking_setting;
		public int[] mst_resource_version;
		public int[] mst_review;
		public int[] mst_serial;
		public int[] mst_serial_reward;
		public int[] mst_set_item;
		public int[] mst_skill;
		public int[] mst_skill_effect;
		public int[] mst_special_effect;
		public int[] mst_special_effect_element;
		public int[] mst_still;
		public int[] mst_still_chara;
		public int[] mst_still_job;
		public int[] mst_tips;
		public int[] mst_trap;
		public int[] mst_trap_unit;
		public int[] mst_treasure_box;
		public int[] mst_tribe;
		public int[] mst_value_setting;
		public int[] mst_version;
		public int[] mst_world;
		public int[] mst_world_text;
	}

	/// <summary>
	/// Ties an ability to a job through mst_job_id; the per-rank numbers are held in mstAbilityRank
	/// rows that carry this id in mst_ability_id.
	/// </summary>
	public class mstAbility
	{
		public int id;
		public int mst_job_id;
		public string name;
		public string created;
		public string modified;
	}

	/// <summary>
	/// One ability can appear in several of these rows, each with its own rank value;
	/// release_job_level and all the effect_* values are raw ints, with no unit or range enforced
	/// here.
	/// </summary>
	public class mstAbilityRank
	{
		public int id;
		public int mst_ability_id;
		public int rank;
		public int release_job_level;
		public string text;
		public int effect_type;
		public int effect_value;
		public int effect_target;
		public int effect_probability;
		public int effect_rate;
		public int effect_time;
		public string created;
		public string modified;
	}

	/// <summary>
	/// type and open_category are plain strings rather than enums, so matching on them is a string
	/// comparison and any spelling in the data is accepted; open_id is a separate int.
	/// </summary>
	public class mstAlbum
	{
		public int id;
		public int chara_info_id;
		public string type;
		public string filename;
		public string text;
		public string open_category;
		public int open_id;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Carries two windows as strings, start_datetime/end_datetime and start_time/end_time, and two
	/// ints, repeat_type and weekly; mstMission and mstWorld also declare repeat_type and weekly.
	/// </summary>
	public class mstBanner
	{
		public int id;
		public string image_id;
		public int transition;
		public int target_id;
		public string start_datetime;
		public string end_datetime;
		public string start_time;
		public string end_time;
		public int repeat_type;
		public int weekly;
		public string created;
		public string modified;
	}

	/// <summary>
	/// mst_serial_id points at an mstSerial row by int; accept_datetime is a third date string kept
	/// beside the start and end pair.
	/// </summary>
	public class mstCampaign
	{
		public int id;
		public string name;
		public int type;
		public int mst_serial_id;
		public string start_datetime;
		public string end_datetime;
		public string accept_datetime;
		public string banner_url;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Stats come in triples for hp, attack, defense, speed and search, each made of a value, a
	/// max_ value and a _rate value, all int; this class does not say how the three combine.
	/// </summary>
	public class mstChara
	{
		public int id;
		public string identifier;
		public string name;
		public int hp;
		public int max_hp;
		public int hp_rate;
		public int attack;
		public int max_attack;
		public int attack_rate;
		public int defense;
		public int max_defense;
		public int defense_rate;
		public int speed;
		public int max_speed;
		public int speed_rate;
		public int search;
		public int max_search;
		public int search_rate;
		public string release_date;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Names its character through chara_info_id, while mstCharaVoice and mstCostume use
	/// mst_chara_id; voice_id is a string here, as it is in mstCharaVoice, mstFureaiText, mstReview
	/// and mstWorldText.
	/// </summary>
	public class mstCharaMsg
	{
		public int id;
		public string type;
		public string state;
		public int chara_info_id;
		public string expression;
		public string text;
		public string voice_id;
		public string created;
		public string modified;
	}

	public class mstCharaVoice
	{
		public int id;
		public int mst_chara_id;
		public int situation;
		public string voice_id;
		public string created;
		public string modified;
	}

	/// <summary>
	/// category and effect_type are strings and effect_rate is an int; mstItem carries a
	/// consumables_info_id field that points here.
	/// </summary>
	public class mstConsumables
	{
		public int id;
		public string category;
		public string effect_type;
		public int effect_rate;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Apart from its own id, a costume carries a separate costume_id int and a still_number;
	/// mstFureaiLevel and mstFureaiText both have an mst_costume_id field that points to these
	/// rows.
	/// </summary>
	public class mstCostume
	{
		public int id;
		public int mst_chara_id;
		public int still_number;
		public string name;
		public string image_id;
		public int costume_id;
		public string costume_bg;
		public string created;
		public string modified;
	}

	/// <summary>
	/// The widest record. It holds unlock fields, two costs, reward fields, timing ints, three
	/// clear_rank_time thresholds, group links for treasure, enemies and traps, five weights, and
	/// fixed slots for allowed characters and jobs. Every numbered or optional field is a plain
	/// int, so one that is never assigned keeps the default 0.
	/// </summary>
	public class mstDungeon
	{
		public int id;
		public int world_info_id;
		public int unlock_dungeon;
		public int unlock_job_info_id;
		public string name;
		public string description;
		public int cost;
		public int entry_cost;
		public string image_id;
		public string start_text_id;
		public string end_text_id;
		public string reward_picture_id;
		public string reward_data_type;
		public int reward_data_id;
		public int reward_data_num;
		public int type;
		public int limit_time;
		public int action_count;
		public int explore_time_first;
		public int explore_time;
		public int clear_rank_time1;
		public int clear_rank_time2;
		public int clear_rank_time3;
		public string start_season;
		public string end_season;
		/// <summary>
		/// Named after mstTreasureBox.group_id, which is separate from that class's id, so one
		/// value here can match several treasure rows; enemy_group_id has the same relationship
		/// with mstEnemyGroup.group_id.
		/// </summary>
		public int treasure_box_group_id;
		public int enemy_group_id;
		public int trap_unit_info_id;
		/// <summary>
		/// The five weights (trap, treasure, battle, meet, nothing) are separate ints; no total or
		/// range is enforced, so any combination is accepted here.
		/// </summary>
		public int trap_weight;
		public int treasure_weight;
		public int battle_weight;
		public int meet_weight;
		public int nothing_weight;
		public int boss_id;
		/// <summary>
		/// Three fixed slots each for character and job ids instead of arrays, so a fourth allowed
		/// value would need new fields.
		/// </summary>
		public int valid_chara_info_id1;
		public int valid_chara_info_id2;
		public int valid_chara_info_id3;
		public int valid_job_info_id1;
		public int valid_job_info_id2;
		public int valid_job_info_id3;
		/// <summary>
		/// These _flg fields are int rather than bool, so the type itself allows values other than
		/// 0 and 1.
		/// </summary>
		public int once_day_flg;
		public int not_continue_flg;
		public int not_now_end_flg;
		public string created;
		public string modified;
	}

	/// <summary>
	/// type and s_type are strings while color and size are ints; skill_group_id follows the naming
	/// of mstEnemySkillGroup.group_id, and tribe_info_id is an int link in the same style as other
	/// _info_id fields.
	/// </summary>
	public class mstEnemy
	{
		public int id;
		public string name;
		public int tribe_info_id;
		public string type;
		public string s_type;
		public int color;
		public int size;
		public int hp;
		public int attack;
		public int defense;
		public int speed;
		public int skill_group_id;
		public int drop_rate;
		public int gold;
		public int exp;
		public int touch_point;
		public int attack_order_by_defense;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Each row pairs one enemy_id and its enemy_weight with a group_id, so a group of three
	/// enemies is three rows that share one group_id value.
	/// </summary>
	public class mstEnemyGroup
	{
		public int id;
		public int group_id;
		public int enemy_id;
		public int enemy_weight;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Same one-row-per-member shape as mstEnemyGroup: a group_id, a weight and one mst_skill_id
	/// per row.
	/// </summary>
	public class mstEnemySkillGroup
	{
		public int id;
		public int group_id;
		public int weight;
		public int mst_skill_id;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Stats are value and max_ pairs for attack, defense, speed and search, with none of the hp or
	/// _rate fields that mstChara has; max_lv and limit_max are separate ints, and family and
	/// rarity are linked through equip_family_info_id and equip_rarity_info_id.
	/// </summary>
	public class mstEquip
	{
		public int id;
		public int skill_info_id;
		public string name;
		public string type;
		public string equipment_type;
		public int equip_family_info_id;
		public string text;
		public string image_id;
		public int equip_rarity_info_id;
		public int max_lv;
		public int limit_max;
		public int attack;
		public int max_attack;
		public int defense;
		public int max_defense;
		public int speed;
		public int max_speed;
		public int search;
		public int max_search;
		/// <summary>
		/// Shares its name with mstSpecialEffect.mst_special_effect_no, a number separate from that
		/// class's id, so one value here can match several effect rows; mstStill declares the same
		/// field.
		/// </summary>
		public int mst_special_effect_no;
		public string created;
		public string modified;
	}

	public class mstEquipCategory
	{
		public int id;
		public string name;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Sits between mstEquip and mstEquipCategory: an equipment row names a family, and the family
	/// names its category through equip_category_id.
	/// </summary>
	public class mstEquipFamily
	{
		public int id;
		public int equip_category_id;
		public string name;
		public string image_name;
		public string created;
		public string modified;
	}

	public class mstEquipMaterial
	{
		public int id;
		public string name;
		public string created;
		public string modified;
	}

	/// <summary>
	/// identifier, name and name_s are three text forms kept side by side, as name and name_s are
	/// in mstJob; count_rank_factor and limit_rank_factor are plain ints.
	/// </summary>
	public class mstEquipRarity
	{
		public int id;
		public string identifier;
		public string exp_column_name;
		public string name;
		public string name_s;
		public int count_rank_factor;
		public int limit_rank_factor;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Holds error_code as a string and error_id as an int, so a lookup can key on either one;
	/// category, title and text are strings.
	/// </summary>
	public class mstErrorCode
	{
		public int id;
		public string error_code;
		public int error_id;
		public string category;
		public string title;
		public string text;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Each exchange has a single cost_id and a date window; its detail rows are mstExchangeDetail
	/// entries that carry this id in mst_exchange_id.
	/// </summary>
	public class mstExchange
	{
		public int id;
		public string title;
		public string text;
		public int cost_id;
		public string start_datetime;
		public string end_datetime;
		public string image_id;
		public string created;
		public string modified;
	}

	/// <summary>
	/// type and data_id together name what a row refers to, with amount, cost_num and limit_num as
	/// ints; mstGachaBonus, mstQuestCampaign and mstRankingSetting use the same type and data_id
	/// pair.
	/// </summary>
	public class mstExchangeDetail
	{
		public int id;
		public int mst_exchange_id;
		public int cost_num;
		public int limit_num;
		public int type;
		public int data_id;
		public int amount;
		public string created;
		public string modified;
	}

	/// <summary>
	/// chara_n and chara_n_total are two ints on each row; the class does not tie one to the other,
	/// so whether they agree depends on the data.
	/// </summary>
	public class mstExp
	{
		public int id;
		public int chara_n;
		public int chara_n_total;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Each row carries mst_costume_id and level, so one costume spreads over several rows;
	/// next_level_exp, max_gain_exp, need_point, touch_max and talk_ratio are plain ints.
	/// </summary>
	public class mstFureaiLevel
	{
		public int id;
		public int mst_costume_id;
		public string name;
		public int level;
		public int next_level_exp;
		public int max_gain_exp;
		public int need_point;
		public int touch_max;
		public int talk_ratio;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Names its time window time_start and time_end, unlike the start_time and end_time names used
	/// elsewhere; type and region are free strings, and level and weight are ints.
	/// </summary>
	public class mstFureaiText
	{
		public int id;
		public int mst_costume_id;
		public int chara_info_id;
		public string type;
		public string region;
		public string time_start;
		public string time_end;
		public int level;
		public int weight;
		public string expression;
		public string text;
		public string voice_id;
		public string created;
		public string modified;
	}

	/// <summary>
	/// cost and continuity_cost are two separate int costs, and cost_mst_item_id points at an
	/// mstItem row by int; the three description fields are fixed slots rather than a list.
	/// </summary>
	public class mstGacha
	{
		public int id;
		public int mst_gacha_type_id;
		public string name;
		public string text;
		public string image_id;
		public string start_datetime;
		public string end_datetime;
		public int cost;
		public int continuity_cost;
		public int cost_mst_item_id;
		public string last_update_datetime;
		public string description1;
		public string description2;
		public string description3;
		public int information_flg;
		public int mst_information_id;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Uses start_date and end_date instead of the start_datetime and end_datetime names in
	/// mstGacha, so code that reads both must use different field names.
	/// </summary>
	public class mstGachaBonus
	{
		public int id;
		public int mst_gacha_id;
		public int type;
		public int data_id;
		public int num;
		public int num_max;
		public string start_date;
		public string end_date;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Links a data_id to a rarity row through mst_gacha_rarity_id and gives it an int rate; no
	/// scale for rate is fixed here.
	/// </summary>
	public class mstGachaElement
	{
		public int id;
		public int mst_gacha_rarity_id;
		public int data_id;
		public int rate;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Numbered fields come in fixed sets of three num ints, three continuity_num ints and two
	/// magnify_num ints, with stepup_flg and stepup_magnify_flg next to them as int flags.
	/// </summary>
	public class mstGachaLimited
	{
		public int id;
		public int mst_gacha_id;
		public string name;
		public string text;
		public string start_datetime;
		public string end_datetime;
		public int free_type;
		public int stepup_flg;
		public int num1;
		public int num2;
		public int num3;
		public int continuity_num1;
		public int continuity_num2;
		public int continuity_num3;
		public int stepup_magnify_flg;
		public int magnify_num1;
		public int magnify_num2;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Each rarity row carries three rate fields, rate, rate2 and rate3; RarityList repeats the
	/// same three names.
	/// </summary>
	public class mstGachaRarity
	{
		public int id;
		public int mst_gacha_type_id;
		public int type;
		public int rarity;
		public int rate;
		public int rate2;
		public int rate3;
		public string created;
		public string modified;
	}

	/// <summary>
	/// cost_type is a string; mstGacha and mstGachaRarity both have an mst_gacha_type_id field that
	/// points here.
	/// </summary>
	public class mstGachaType
	{
		public int id;
		public string cost_type;
		public string created;
		public string modified;
	}

	public class mstGuidance
	{
		public int id;
		public int page_no;
		public int page;
		public string image_id;
		public string created;
		public string modified;
	}

	public class mstHeaderText
	{
		public int id;
		public int priority;
		public int page_no;
		public string title;
		public string text;
		public string start_datetime;
		public string end_datetime;
		public string created;
		public string modified;
	}

	/// <summary>
	/// active is an int rather than bool, and display_datetime is a third date string beside the
	/// start and end window; modified is declared before created here, the reverse of the other
	/// records.
	/// </summary>
	public class mstInformation
	{
		public int id;
		public int category;
		public int target;
		public string title;
		public string text;
		public string display_datetime;
		public int active;
		public string start_datetime;
		public string end_datetime;
		public string modified;
		public string created;
	}

	public class mstInviteReward
	{
		public int id;
		public int mst_campaign_id;
		public int target;
		public int number;
		public string title;
		public string comment;
		public string created;
		public string modified;
	}

	/// <summary>
	/// price and limit_num are ints with no range enforced; consumables_info_id links to
	/// mstConsumables by int.
	/// </summary>
	public class mstItem
	{
		public int id;
		public int type;
		public string name;
		public string text;
		public string image_id;
		public int price;
		public int consumables_info_id;
		public int limit_num;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Holds five _rate ints with the same stat names as the rate fields in mstChara, plus
	/// max_level; no base or max stat values are kept here.
	/// </summary>
	public class mstJob
	{
		public int id;
		public string name;
		public string name_s;
		public string job_type;
		public int wear_select;
		public int max_level;
		public int hp_rate;
		public int attack_rate;
		public int defense_rate;
		public int speed_rate;
		public int search_rate;
		public string text;
		public string created;
		public string modified;
	}

	/// <summary>
	/// One row per item at a given job level: the mst_job_id and level pair can repeat across rows,
	/// and each row adds one mst_item_id with its item_num.
	/// </summary>
	public class mstJobNeedItem
	{
		public int id;
		public int mst_job_id;
		public int level;
		public int mst_item_id;
		public int item_num;
		public string created;
		public string modified;
	}

	public class mstLoginBonus
	{
		public int id;
		public string name;
		public string image_id;
		public int type;
		public string start_season;
		public string end_season;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Links to mstLoginBonus through login_bonus_info_id, with day as an int; the comment,
	/// present_message and image_filename strings are stored as given.
	/// </summary>
	public class mstLoginReward
	{
		public int id;
		public int login_bonus_info_id;
		public int day;
		public string comment;
		public string present_message;
		public string image_filename;
		public string created;
		public string modified;
	}

	/// <summary>
	/// device_type is an int, as it is in mstProduct and mstSerial.
	/// </summary>
	public class mstMaintenance
	{
		public int id;
		public int device_type;
		public string information;
		public string start_datetime;
		public string end_datetime;
		public string created;
		public string modified;
	}

	/// <summary>
	/// condition_type is a string while condition_value and condition_param are ints; unlock_id and
	/// limited_flg are ints as well, and move_page is a string.
	/// </summary>
	public class mstMission
	{
		public int id;
		public string identifier;
		public string type;
		public string name;
		public string comment;
		public int unlock_id;
		public string condition_type;
		public int condition_value;
		public int condition_param;
		public string start_datetime;
		public string end_datetime;
		public int limited_flg;
		public int repeat_type;
		public int weekly;
		public string move_page;
		public string created;
		public string modified;
	}

	public class mstPresent
	{
		public int id;
		public string comment;
		public string created;
		public string modified;
	}

	/// <summary>
	/// product_id is a string, distinct from the int id; device_type and test_flg are ints.
	/// </summary>
	public class mstProduct
	{
		public int id;
		public int device_type;
		public string name;
		public string description;
		public int price;
		public int charge_gem;
		public string product_id;
		public int test_flg;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Adds free_gem and limit_num to a product for a date window, linked through mst_product_id.
	/// </summary>
	public class mstProductExtra
	{
		public int id;
		public int mst_product_id;
		public int free_gem;
		public int limit_num;
		public string start_datetime;
		public string end_datetime;
		public string created;
		public string modified;
	}

	public class mstQuestCampaign
	{
		public int id;
		public int type;
		public int mst_dungeon_id;
		public int value;
		public int data_id;
		public string start_datetime;
		public string end_datetime;
		public string created;
		public string modified;
	}

	public class mstRank
	{
		public int id;
		public string name;
		public int fame;
		public string created;
		public string modified;
	}

	public class mstRanking
	{
		public int id;
		public string name;
		public string image_id;
		public string start_datetime;
		public string end_datetime;
		public string created;
		public string modified;
	}

	/// <summary>
	/// min_ranking_range and max_ranking_range are two ints; nothing here checks that min is not
	/// above max or that the ranges of different rows do not overlap.
	/// </summary>
	public class mstRankingReward
	{
		public int id;
		public int mst_ranking_setting_id;
		public int min_ranking_range;
		public int max_ranking_range;
		public string present_message;
		public string created;
		public string modified;
	}

	public class mstRankingSetting
	{
		public int id;
		public int mst_ranking_id;
		public int daily_flg;
		public int type;
		public int data_id;
		public string created;
		public string modified;
	}

	/// <summary>
	/// resource_version is an int, so two versions compare as plain integers; path is a string, and
	/// type and target_id are ints.
	/// </summary>
	public class mstResourceVersion
	{
		public int id;
		public int type;
		public int target_id;
		public string path;
		public int resource_version;
		public string created;
		public string modified;
	}

	public class mstReview
	{
		public int id;
		public string situation1;
		public string situation2;
		public string targe_type;
		public int chara_info_id;
		public string expression;
		public int turn;
		public string text;
		public string voice_id;
		public string created;
		public string modified;
	}

	/// <summary>
	/// serial_length, limit and open_flg are ints; parmit_header and parmit_string are strings
	/// stored as given.
	/// </summary>
	public class mstSerial
	{
		public int id;
		public string name;
		public string description;
		public int device_type;
		public string parmit_header;
		public string parmit_string;
		public int serial_length;
		public int type;
		public int limit;
		public int open_flg;
		public string created;
		public string modified;
	}

	public class mstSerialReward
	{
		public int id;
		public int mst_campaign_id;
		public string title;
		public string comment;
		public string created;
		public string modified;
	}

	/// <summary>
	/// table is a string and record_id an int, so one row here can refer to a record in any table
	/// by name; data_type, data_id and data_num then describe a single entry.
	/// </summary>
	public class mstSetItem
	{
		public int id;
		public string table;
		public int record_id;
		public string data_type;
		public int data_id;
		public int data_num;
		public string image_id;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Two fixed target slots, each a target_id with its own value_min and value_max pair;
	/// mst_skill_effect_id links to mstSkillEffect.
	/// </summary>
	public class mstSkill
	{
		public int id;
		public string name;
		public string text;
		public int mst_skill_effect_id;
		public int target_id_1;
		public int value_min_1;
		public int value_max_1;
		public int target_id_2;
		public int value_min_2;
		public int value_max_2;
		public string created;
		public string modified;
	}

	public class mstSkillEffect
	{
		public int id;
		public string effect;
		public int effect_target;
		public int effect_timing;
		public int effect_value;
		public string created;
		public string modified;
	}

	/// <summary>
	/// mst_special_effect_no is separate from id, so several rows can share it, each adding one
	/// mst_special_effect_element_id with its own date window.
	/// </summary>
	public class mstSpecialEffect
	{
		public int id;
		public int mst_special_effect_no;
		public int mst_special_effect_element_id;
		public string start_datetime;
		public string end_datetime;
		public string created;
		public string modified;
	}

	/// <summary>
	/// add_damage_min and add_damage_max form an int range tied to a tribe through mst_tribe_id,
	/// with rate beside them.
	/// </summary>
	public class mstSpecialEffectElement
	{
		public int id;
		public int mst_tribe_id;
		public int rate;
		public int add_damage_min;
		public int add_damage_max;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Has skill_info_id and mst_special_effect_no, two fields mstEquip also has; characters and
	/// jobs are attached through mstStillChara and mstStillJob rows, not through fields here.
	/// </summary>
	public class mstStill
	{
		public int id;
		public int number;
		public int horo_flg;
		public string name;
		public string text;
		public string image_id;
		public int limit_max;
		public int effect_type;
		public int effect_value;
		public int skill_info_id;
		public int mst_special_effect_no;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Join row: each pairs one mst_still_id with one mst_chara_id, so a still linked to three
	/// characters takes three rows; mstStillJob does the same for jobs.
	/// </summary>
	public class mstStillChara
	{
		public int id;
		public int mst_still_id;
		public int mst_chara_id;
		public string created;
		public string modified;
	}

	public class mstStillJob
	{
		public int id;
		public int mst_still_id;
		public int mst_job_id;
		public string created;
		public string modified;
	}

	public class mstTips
	{
		public int id;
		public int priority;
		public string text;
		public string start_datetime;
		public string end_datetime;
		public string created;
		public string modified;
	}

	public class mstTrap
	{
		public int id;
		public string name;
		public int evasion;
		public int attack;
		public int status_down;
		public int status_rate;
		public int effect_time;
		public string created;
		public string modified;
	}

	/// <summary>
	/// Five fixed trap slots, each an id and weight pair of ints; trap_info_id is a string here,
	/// while the slot ids are ints.
	/// </summary>
	public class mstTrapUnit
	{
		public int id;
		public string trap_info_id;
		public int trap01_id;
		public int trap01_weight;
		public int trap02_id;
		public int trap02_weight;
		public int trap03_id;
		public int trap03_weight;
		public int trap04_id;
		public int trap04_weight;
		public int trap05_id;
		public int trap05_weight;
		public string created;
		public string modified;
	}

	/// <summary>
	/// rarity is a string while treasure_color is an int; min_num and max_num give an int range on
	/// each row.
	/// </summary>
	public class mstTreasureBox
	{
		public int id;
		public int group_id;
		public string data_type;
		public int data_id;
		public int weight;
		public string rarity;
		public int treasure_color;
		public int min_num;
		public int max_num;
		public string created;
		public string modified;
	}

	public class mstTribe
	{
		public int id;
		public string short_name;
		public string created;
		public string modified;
	}

	/// <summary>
	/// value is declared as object, so it can hold a number, a string or anything else, and readers
	/// must check its runtime type before casting; start_time and end_time are strings.
	/// </summary>
	public class mstValueSetting
	{
		public int id;
		public string name;
		public object value;
		public string description;
		public string start_time;
		public string end_time;
		public string created;
		public string modified;
	}

	public class mstVersion
	{
		public int id;
		public string key;
		public int type;
		public int version;
		public string created;
		public string modified;
	}

	/// <summary>
	/// world_id is a string kept apart from the int id, and sort_key is an int; world_text_info is
	/// a string, while mstWorldText rows carry their own identifier string.
	/// </summary>
	public class mstWorld
	{
		public int id;
		public string world_id;
		public int sort_key;
		public string name;
		public string title;
		public string image_id;
		public string type;
		public int unlock_world;
		public int unlock_job_info_id;
		public string world_text_info;
		public string reward_picture_id;
		public string reward_data_type;
		public int reward_data_id;
		public int reward_data_num;
		public string start_season;
		public string end_season;
		public string start_time;
		public string end_time;
		public int repeat_type;
		public int weekly;
		public string banner_id;
		public int debug_flg;
		public string created;
		public string modified;
	}

	public class mstWorldText
	{
		public int id;
		public string identifier;
		public int chara_info_id;
		public string expression;
		public string text;
		public string voice_id;
		public string created;
		public string modified;
	}
}
