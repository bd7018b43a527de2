/*
 * Keeps an in-memory copy of the master data tables, each held as a dictionary from a record's id
 * to the record. update takes a MasterDataTable whose fields are arrays of records; for every
 * table whose array is non-null it empties the matching dictionary and refills it, reading each
 * record's public "id" field by reflection. delete takes a MasterDataTableDeletes whose fields are
 * arrays of ids and removes those keys from the matching dictionaries, again only for non-null
 * arrays. convert turns a dictionary back into an array of its values. The dictionary objects are
 * created once with the container and are changed in place, never reassigned, so a reference taken
 * from a field keeps seeing later updates and deletes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DBRecord
{
	/// <summary>
	/// One public field per master table, plus update/delete/convert to maintain and read them. A
	/// table that an incoming update or delete leaves null keeps its current contents, so partial
	/// payloads only touch the tables they carry.
	/// </summary>
	public class MasterDataTableContainer
	{
		/// <summary>
		/// Every table field is created empty here, so lookups and convert work before the first
		/// update and simply find nothing. The key is the record's "id" field value, taken by
		/// cleanUpdateContainer, so a record type placed in a table must expose a public int field
		/// named "id".
		/// </summary>
		public Dictionary<int, mstAbility> mst_ability = new Dictionary<int, mstAbility>();
		public Dictionary<int, mstAbilityRank> mst_ability_rank = new Dictionary<int, mstAbilityRank>();
		public Dictionary<int, mstAlbum> mst_album = new Dictionary<int, mstAlbum>();
		public Dictionary<int, mstBanner> mst_banner = new Dictionary<int, mstBanner>();
		public Dictionary<int, mstCampaign> mst_campaign = new Dictionary<int, mstCampaign>();
		public Dictionary<int, mstChara> mst_chara = new Dictionary<int, mstChara>();
		public Dictionary<int, mstCharaMsg> mst_chara_msg = new Dictionary<int, mstCharaMsg>();
		public Dictionary<int, mstCharaVoice> mst_chara_voice = new Dictionary<int, mstCharaVoice>();
		public Dictionary<int, mstConsumables> mst_consumables = new Dictionary<int, mstConsumables>();
		public Dictionary<int, mstCostume> mst_costume = new Dictionary<int, mstCostume>();
		public Dictionary<int, mstDungeon> mst_dungeon = new Dictionary<int, mstDungeon>();
		public Dictionary<int, mstEnemy> mst_enemy = new Dictionary<int, mstEnemy>();
		public Dictionary<int, mstEnemyGroup> mst_enemy_group = new Dictionary<int, mstEnemyGroup>();
		public Dictionary<int, mstEnemySkillGroup> mst_enemy_skill_group = new Dictionary<int, mstEnemySkillGroup>();
		public Dictionary<int, mstEquip> mst_equip = new Dictionary<int, mstEquip>();
		public Dictionary<int, mstEquipCategory> mst_equip_category = new Dictionary<int, mstEquipCategory>();
		public Dictionary<int, mstEquipFamily> mst_equip_family = new Dictionary<int, mstEquipFamily>();
		public Dictionary<int, mstEquipMaterial> mst_equip_material = new Dictionary<int, mstEquipMaterial>();
		public Dictionary<int, mstEquipRarity> mst_equip_rarity = new Dictionary<int, mstEquipRarity>();
		public Dictionary<int, mstErrorCode> mst_error_code = new Dictionary<int, mstErrorCode>();
		public Dictionary<int, mstExchange> mst_exchange = new Dictionary<int, mstExchange>();
		public Dictionary<int, mstExchangeDetail> mst_exchange_detail = new Dictionary<int, mstExchangeDetail>();
		public Dictionary<int, mstExp> mst_exp = new Dictionary<int, mstExp>();
		public Dictionary<int, mstFureaiLevel> mst_fureai_level = new Dictionary<int, mstFureaiLevel>();
		public Dictionary<int, mstFureaiText> mst_fureai_text = new Dictionary<int, mstFureaiText>();
		public Dictionary<int, mstGacha> mst_gacha = new Dictionary<int, mstGacha>();
		public Dictionary<int, mstGachaBonus> mst_gacha_bonus = new Dictionary<int, mstGachaBonus>();
		public Dictionary<int, mstGachaElement> mst_gacha_element = new Dictionary<int, mstGachaElement>();
		public Dictionary<int, mstGachaLimited> mst_gacha_limited = new Dictionary<int, mstGachaLimited>();
		public Dictionary<int, mstGachaRarity> mst_gacha_rarity = new Dictionary<int, mstGachaRarity>();
		public Dictionary<int, mstGachaType> mst_gacha_type = new Dictionary<int, mstGachaType>();
		public Dictionary<int, mstGuidance> mst_guidance = new Dictionary<int, mstGuidance>();
		public Dictionary<int, mstHeaderText> mst_header_text = new Dictionary<int, mstHeaderText>();
		public Dictionary<int, mstInformation> mst_information = new Dictionary<int, mstInformation>();
		public Dictionary<int, mstInviteReward> mst_invite_reward = new Dictionary<int, mstInviteReward>();
		public Dictionary<int, mstItem> mst_item = new Dictionary<int, mstItem>();
		public Dictionary<int, mstJob> mst_job = new Dictionary<int, mstJob>();
		public Dictionary<int, mstJobNeedItem> mst_job_need_item = new Dictionary<int, mstJobNeedItem>();
		public Dictionary<int, mstLoginBonus> mst_login_bonus = new Dictionary<int, mstLoginBonus>();
		public Dictionary<int, mstLoginReward> mst_login_reward = new Dictionary<int, mstLoginReward>();
		public Dictionary<int, mstMaintenance> mst_maintenance = new Dictionary<int, mstMaintenance>();
		public Dictionary<int, mstMission> mst_mission = new Dictionary<int, mstMission>();
		public Dictionary<int, mstPresent> mst_present = new Dictionary<int, mstPresent>();
		public Dictionary<int, mstProduct> mst_product = new Dictionary<int, mstProduct>();
		public Dictionary<int, mstProductExtra> mst_product_extra = new Dictionary<int, mstProductExtra>();
		public Dictionary<int, mstQuestCampaign> mst_quest_campaign = new Dictionary<int, mstQuestCampaign>();
		public Dictionary<int, mstRank> mst_rank = new Dictionary<int, mstRank>();
		public Dictionary<int, mstRanking> mst_ranking = new Dictionary<int, mstRanking>();
		public Dictionary<int, mstRankingReward> mst_ranking_reward = new Dictionary<int, mstRankingReward>();
		public Dictionary<int, mstRankingSetting> mst_ranking_setting = new Dictionary<int, mstRankingSetting>();
		public Dictionary<int, mstResourceVersion> mst_resource_version = new Dictionary<int, mstResourceVersion>();
		public Dictionary<int, mstReview> mst_review = new Dictionary<int, mstReview>();
		public Dictionary<int, mstSerial> mst_serial = new Dictionary<int, mstSerial>();
		public Dictionary<int, mstSerialReward> mst_serial_reward = new Dictionary<int, mstSerialReward>();
		public Dictionary<int, mstSetItem> mst_set_item = new Dictionary<int, mstSetItem>();
		public Dictionary<int, mstSkill> mst_skill = new Dictionary<int, mstSkill>();
		public Dictionary<int, mstSkillEffect> mst_skill_effect = new Dictionary<int, mstSkillEffect>();
		public Dictionary<int, mstSpecialEffect> mst_special_effect = new Dictionary<int, mstSpecialEffect>();
		public Dictionary<int, mstSpecialEffectElement> mst_special_effect_element = new Dictionary<int, mstSpecialEffectElement>();
		public Dictionary<int, mstStill> mst_still = new Dictionary<int, mstStill>();
		public Dictionary<int, mstStillChara> mst_still_chara = new Dictionary<int, mstStillChara>();
		public Dictionary<int, mstStillJob> mst_still_job = new Dictionary<int, mstStillJob>();
		public Dictionary<int, mstTips> mst_tips = new Dictionary<int, mstTips>();
		public Dictionary<int, mstTrap> mst_trap = new Dictionary<int, mstTrap>();
		public Dictionary<int, mstTrapUnit> mst_trap_unit = new Dictionary<int, mstTrapUnit>();
		public Dictionary<int, mstTreasureBox> mst_treasure_box = new Dictionary<int, mstTreasureBox>();
		public Dictionary<int, mstTribe> mst_tribe = new Dictionary<int, mstTribe>();
		public Dictionary<int, mstValueSetting> mst_value_setting = new Dictionary<int, mstValueSetting>();
		public Dictionary<int, mstVersion> mst_version = new Dictionary<int, mstVersion>();
		public Dictionary<int, mstWorld> mst_world = new Dictionary<int, mstWorld>();
		public Dictionary<int, mstWorldText> mst_world_text = new Dictionary<int, mstWorldText>();
		/// <summary>
		/// Nothing to set up beyond the field initializers above; every dictionary already exists
		/// and is empty at this point.
		/// </summary>
		public MasterDataTableContainer()
		{ }
		
		/// <summary>
		/// Applies a full refresh per table: each non-null array replaces that table's whole
		/// contents, and each null array leaves that table as it was. The blocks are independent,
		/// each reading one array and writing only its own dictionary, so their order does not
		/// change the result.
		/// </summary>
		public void update(MasterDataTable table)
		{
			// Null means the table is not in this payload and is skipped. An empty array is
			// different: it passes the check, and cleanUpdateContainer then clears the dictionary
			// and adds nothing, leaving the table empty.
			if(table.mst_ability != null)
			{
				// The array and the dictionary are passed by ref, but cleanUpdateContainer assigns
				// neither of them, so the payload field and this container's field still point to
				// the same objects afterwards.
				this.cleanUpdateContainer(ref table.mst_ability, ref this.mst_ability);
			}
			if(table.mst_ability_rank != null)
			{
				this.cleanUpdateContainer(ref table.mst_ability_rank, ref this.mst_ability_rank);
			}
			if(table.mst_album != null)
			{
				this.cleanUpdateContainer(ref table.mst_album, ref this.mst_album);
			}
			if(table.mst_banner != null)
			{
				this.cleanUpdateContainer(ref table.mst_banner, ref this.mst_banner);
			}
			if(table.mst_campaign != null)
			{
				this.cleanUpdateContainer(ref table.mst_campaign, ref this.mst_campaign);
			}
			if(table.mst_chara != null)
			{
				this.cleanUpdateContainer(ref table.mst_chara, ref this.mst_chara);
			}
			if(table.mst_chara_msg != null)
			{
				this.cleanUpdateContainer(ref table.mst_chara_msg, ref this.mst_chara_msg);
			}
			if(table.mst_chara_voice != null)
			{
				this.cleanUpdateContainer(ref table.mst_chara_voice, ref this.mst_chara_voice);
			}
			if(table.mst_consumables != null)
			{
				this.cleanUpdateContainer(ref table.mst_consumables, ref this.mst_consumables);
			}
			if(table.mst_costume != null)
			{
				this.cleanUpdateContainer(ref table.mst_costume, ref this.mst_costume);
			}
			if(table.mst_dungeon != null)
			{
				this.cleanUpdateContainer(ref table.mst_dungeon, ref this.mst_dungeon);
			}
			if(table.mst_enemy != null)
			{
				this.cleanUpdateContainer(ref table.mst_enemy, ref this.mst_enemy);
			}
			if(table.mst_enemy_group != null)
			{
				this.cleanUpdateContainer(ref table.mst_enemy_group, ref this.mst_enemy_group);
			}
			if(table.mst_enemy_skill_group != null)
			{
				this.cleanUpdateContainer(ref table.mst_enemy_skill_group, ref this.mst_enemy_skill_group);
			}
			if(table.mst_equip != null)
			{
				this.cleanUpdateContainer(ref table.mst_equip, ref this.mst_equip);
			}
			if(table.mst_equip_category != null)
			{
				this.cleanUpdateContainer(ref table.mst_equip_category, ref this.mst_equip_category);
			}
			if(table.mst_equip_family != null)
			{
				this.cleanUpdateContainer(ref table.mst_equip_family, ref this.mst_equip_family);
			}
			if(table.mst_equip_material != null)
			{
				this.cleanUpdateContainer(ref table.mst_equip_material, ref this.mst_equip_material);
			}
			if(table.mst_equip_rarity != null)
			{
				this.cleanUpdateContainer(ref table.mst_equip_rarity, ref this.mst_equip_rarity);
			}
			if(table.mst_error_code != null)
			{
				this.cleanUpdateContainer(ref table.mst_error_code, ref this.mst_error_code);
			}
			if(table.mst_exchange != null)
			{
				this.cleanUpdateContainer(ref table.mst_exchange, ref this.mst_exchange);
			}
			if(table.mst_exchange_detail != null)
			{
				this.cleanUpdateContainer(ref table.mst_exchange_detail, ref this.mst_exchange_detail);
			}
			if(table.mst_exp != null)
			{
				this.cleanUpdateContainer(ref table.mst_exp, ref this.mst_exp);
			}
			if(table.mst_fureai_level != null)
			{
				this.cleanUpdateContainer(ref table.mst_fureai_level, ref this.mst_fureai_level);
			}
			if(table.mst_fureai_text != null)
			{
				this.cleanUpdateContainer(ref table.mst_fureai_text, ref this.mst_fureai_text);
			}
			// The gacha-related tables below are refreshed one by one like the rest; a payload can
			// carry mst_gacha without mst_gacha_element, and the element table then keeps its old
			// records.
			if(table.mst_gacha != null)
			{
				this.cleanUpdateContainer(ref table.mst_gacha, ref this.mst_gacha);
			}
			if(table.mst_gacha_bonus != null)
			{
				this.cleanUpdateContainer(ref table.mst_gacha_bonus, ref this.mst_gacha_bonus);
			}
			if(table.mst_gacha_element != null)
			{
				this.cleanUpdateContainer(ref table.mst_gacha_element, ref this.mst_gacha_element);
			}
			if(table.mst_gacha_limited != null)
			{
				this.cleanUpdateContainer(ref table.mst_gacha_limited, ref this.mst_gacha_limited);
			}
			if(table.mst_gacha_rarity != null)
			{
				this.cleanUpdateContainer(ref table.mst_gacha_rarity, ref this.mst_gacha_rarity);
			}
			if(table.mst_gacha_type != null)
			{
				this.cleanUpdateContainer(ref table.mst_gacha_type, ref this.mst_gacha_type);
			}
			if(table.mst_guidance != null)
			{
				this.cleanUpdateContainer(ref table.mst_guidance, ref this.mst_guidance);
			}
			if(table.mst_header_text != null)
			{
				this.cleanUpdateContainer(ref table.mst_header_text, ref this.mst_header_text);
			}
			if(table.mst_information != null)
			{
				this.cleanUpdateContainer(ref table.mst_information, ref this.mst_information);
			}
			if(table.mst_invite_reward != null)
			{
				this.cleanUpdateContainer(ref table.mst_invite_reward, ref this.mst_invite_reward);
			}
			if(table.mst_item != null)
			{
				this.cleanUpdateContainer(ref table.mst_item, ref this.mst_item);
			}
			if(table.mst_job != null)
			{
				this.cleanUpdateContainer(ref table.mst_job, ref this.mst_job);
			}
			if(table.mst_job_need_item != null)
			{
				this.cleanUpdateContainer(ref table.mst_job_need_item, ref this.mst_job_need_item);
			}
			if(table.mst_login_bonus != null)
			{
				this.cleanUpdateContainer(ref table.mst_login_bonus, ref this.mst_login_bonus);
			}
			if(table.mst_login_reward != null)
			{
				this.cleanUpdateContainer(ref table.mst_login_reward, ref this.mst_login_reward);
			}
			if(table.mst_maintenance != null)
			{
				this.cleanUpdateContainer(ref table.mst_maintenance, ref this.mst_maintenance);
			}
			if(table.mst_mission != null)
			{
				this.cleanUpdateContainer(ref table.mst_mission, ref this.mst_mission);
			}
			if(table.mst_present != null)
			{
				this.cleanUpdateContainer(ref table.mst_present, ref this.mst_present);
			}
			if(table.mst_product != null)
			{
				this.cleanUpdateContainer(ref table.mst_product, ref this.mst_product);
			}
			if(table.mst_product_extra != null)
			{
				this.cleanUpdateContainer(ref table.mst_product_extra, ref this.mst_product_extra);
			}
			if(table.mst_quest_campaign != null)
			{
				this.cleanUpdateContainer(ref table.mst_quest_campaign, ref this.mst_quest_campaign);
			}
			if(table.mst_rank != null)
			{
				this.cleanUpdateContainer(ref table.mst_rank, ref this.mst_rank);
			}
			if(table.mst_ranking != null)
			{
				this.cleanUpdateContainer(ref table.mst_ranking, ref this.mst_ranking);
			}
			if(table.mst_ranking_reward != null)
			{
				this.cleanUpdateContainer(ref table.mst_ranking_reward, ref this.mst_ranking_reward);
			}
			if(table.mst_ranking_setting != null)
			{
				this.cleanUpdateContainer(ref table.mst_ranking_setting, ref this.mst_ranking_setting);
			}
			if(table.mst_resource_version != null)
			{
				this.cleanUpdateContainer(ref table.mst_resource_version, ref this.mst_resource_version);
			}
			if(table.mst_review != null)
			{
				this.cleanUpdateContainer(ref table.mst_review, ref this.mst_review);
			}
			if(table.mst_serial != null)
			{
				this.cleanUpdateContainer(ref table.mst_serial, ref this.mst_serial);
			}
			if(table.mst_serial_reward != null)
			{
				this.cleanUpdateContainer(ref table.mst_serial_reward, ref this.mst_serial_reward);
			}
			if(table.mst_set_item != null)
			{
				this.cleanUpdateContainer(ref table.mst_set_item, ref this.mst_set_item);
			}
			if(table.mst_skill != null)
			{
				this.cleanUpdateContainer(ref table.mst_skill, ref this.mst_skill);
			}
			if(table.mst_skill_effect != null)
			{
				this.cleanUpdateContainer(ref table.mst_skill_effect, ref this.mst_skill_effect);
			}
			if(table.mst_special_effect != null)
			{
				this.cleanUpdateContainer(ref table.mst_special_effect, ref this.mst_special_effect);
			}
			if(table.mst_special_effect_element != null)
			{
				this.cleanUpdateContainer(ref table.mst_special_effect_element, ref this.mst_special_effect_element);
			}
			if(table.mst_still != null)
			{
				this.cleanUpdateContainer(ref table.mst_still, ref this.mst_still);
			}
			if(table.mst_still_chara != null)
			{
				this.cleanUpdateContainer(ref table.mst_still_chara, ref this.mst_still_chara);
			}
			if(table.mst_still_job != null)
			{
				this.cleanUpdateContainer(ref table.mst_still_job, ref this.mst_still_job);
			}
			if(table.mst_tips != null)
			{
				this.cleanUpdateContainer(ref table.mst_tips, ref this.mst_tips);
			}
			if(table.mst_trap != null)
			{
				this.cleanUpdateContainer(ref table.mst_trap, ref this.mst_trap);
			}
			if(table.mst_trap_unit != null)
			{
				this.cleanUpdateContainer(ref table.mst_trap_unit, ref this.mst_trap_unit);
			}
			if(table.mst_treasure_box != null)
			{
				this.cleanUpdateContainer(ref table.mst_treasure_box, ref this.mst_treasure_box);
			}
			if(table.mst_tribe != null)
			{
				this.cleanUpdateContainer(ref table.mst_tribe, ref this.mst_tribe);
			}
			if(table.mst_value_setting != null)
			{
				this.cleanUpdateContainer(ref table.mst_value_setting, ref this.mst_value_setting);
			}
			if(table.mst_version != null)
			{
				this.cleanUpdateContainer(ref table.mst_version, ref this.mst_version);
			}
			if(table.mst_world != null)
			{
				this.cleanUpdateContainer(ref table.mst_world, ref this.mst_world);
			}
			// Last table in the sequence; a new table needs a field above, a matching block here
			// and a matching block in delete, or it is never refreshed or trimmed.
			if(table.mst_world_text != null)
			{
				this.cleanUpdateContainer(ref table.mst_world_text, ref this.mst_world_text);
			}
		}

		/// <summary>
		/// Removes individual records by id, table by table; unlike update it never clears a table,
		/// so records whose ids are not listed stay in place. Example: with mst_item holding ids
		/// {1,2,3} and a deletes array {2,9}, mst_item ends up with {1,3}.
		/// </summary>
		public void delete(MasterDataTableDeletes table)
		{
			// A null id array means there is nothing to delete from this table. An empty array
			// passes the check, but the loop in deleteContainer then removes nothing.
			if(table.mst_ability != null)
			{
				// The element type is given explicitly here because the id array (int[]) carries
				// no record type to infer it from; it is still inferable from the dictionary
				// argument, so the two forms behave the same.
				this.deleteContainer<mstAbility>(ref table.mst_ability, ref this.mst_ability);
			}
			if(table.mst_ability_rank != null)
			{
				this.deleteContainer<mstAbilityRank>(ref table.mst_ability_rank, ref this.mst_ability_rank);
			}
			if(table.mst_album != null)
			{
				this.deleteContainer<mstAlbum>(ref table.mst_album, ref this.mst_album);
			}
			if(table.mst_banner != null)
			{
				this.deleteContainer<mstBanner>(ref table.mst_banner, ref this.mst_banner);
			}
			if(table.mst_campaign != null)
			{
				this.deleteContainer<mstCampaign>(ref table.mst_campaign, ref this.mst_campaign);
			}
			if(table.mst_chara != null)
			{
				this.deleteContainer<mstChara>(ref table.mst_chara, ref this.mst_chara);
			}
			if(table.mst_chara_msg != null)
			{
				this.deleteContainer<mstCharaMsg>(ref table.mst_chara_msg, ref this.mst_chara_msg);
			}
			if(table.mst_chara_voice != null)
			{
				this.deleteContainer<mstCharaVoice>(ref table.mst_chara_voice, ref this.mst_chara_voice);
			}
			if(table.mst_consumables != null)
			{
				this.deleteContainer<mstConsumables>(ref table.mst_consumables, ref this.mst_consumables);
			}
			if(table.mst_costume != null)
			{
				this.deleteContainer<mstCostume>(ref table.mst_costume, ref this.mst_costume);
			}
			if(table.mst_dungeon != null)
			{
				this.deleteContainer<mstDungeon>(ref table.mst_dungeon, ref this.mst_dungeon);
			}
			if(table.mst_enemy != null)
			{
				this.deleteContainer<mstEnemy>(ref table.mst_enemy, ref this.mst_enemy);
			}
			if(table.mst_enemy_group != null)
			{
				this.deleteContainer<mstEnemyGroup>(ref table.mst_enemy_group, ref this.mst_enemy_group);
			}
			if(table.mst_enemy_skill_group != null)
			{
				this.deleteContainer<mstEnemySkillGroup>(ref table.mst_enemy_skill_group, ref this.mst_enemy_skill_group);
			}
			if(table.mst_equip != null)
			{
				this.deleteContainer<mstEquip>(ref table.mst_equip, ref this.mst_equip);
			}
			if(table.mst_equip_category != null)
			{
				this.deleteContainer<mstEquipCategory>(ref table.mst_equip_category, ref this.mst_equip_category);
			}
			if(table.mst_equip_family != null)
			{
				this.deleteContainer<mstEquipFamily>(ref table.mst_equip_family, ref this.mst_equip_family);
			}
			if(table.mst_equip_material != null)
			{
				this.deleteContainer<mstEquipMaterial>(ref table.mst_equip_material, ref this.mst_equip_material);
			}
			if(table.mst_equip_rarity != null)
			{
				this.deleteContainer<mstEquipRarity>(ref table.mst_equip_rarity, ref this.mst_equip_rarity);
			}
			if(table.mst_error_code != null)
			{
				this.deleteContainer<mstErrorCode>(ref table.mst_error_code, ref this.mst_error_code);
			}
			if(table.mst_exchange != null)
			{
				this.deleteContainer<mstExchange>(ref table.mst_exchange, ref this.mst_exchange);
			}
			if(table.mst_exchange_detail != null)
			{
				this.deleteContainer<mstExchangeDetail>(ref table.mst_exchange_detail, ref this.mst_exchange_detail);
			}
			if(table.mst_exp != null)
			{
				this.deleteContainer<mstExp>(ref table.mst_exp, ref this.mst_exp);
			}
			if(table.mst_fureai_level != null)
			{
				this.deleteContainer<mstFureaiLevel>(ref table.mst_fureai_level, ref this.mst_fureai_level);
			}
			if(table.mst_fureai_text != null)
			{
				this.deleteContainer<mstFureaiText>(ref table.mst_fureai_text, ref this.mst_fureai_text);
			}
			if(table.mst_gacha != null)
			{
				this.deleteContainer<mstGacha>(ref table.mst_gacha, ref this.mst_gacha);
			}
			if(table.mst_gacha_bonus != null)
			{
				this.deleteContainer<mstGachaBonus>(ref table.mst_gacha_bonus, ref this.mst_gacha_bonus);
			}
			if(table.mst_gacha_element != null)
			{
				this.deleteContainer<mstGachaElement>(ref table.mst_gacha_element, ref this.mst_gacha_element);
			}
			if(table.mst_gacha_limited != null)
			{
				this.deleteContainer<mstGachaLimited>(ref table.mst_gacha_limited, ref this.mst_gacha_limited);
			}
			if(table.mst_gacha_rarity != null)
			{
				this.deleteContainer<mstGachaRarity>(ref table.mst_gacha_rarity, ref this.mst_gacha_rarity);
			}
			if(table.mst_gacha_type != null)
			{
				this.deleteContainer<mstGachaType>(ref table.mst_gacha_type, ref this.mst_gacha_type);
			}
			if(table.mst_guidance != null)
			{
				this.deleteContainer<mstGuidance>(ref table.mst_guidance, ref this.mst_guidance);
			}
			if(table.mst_header_text != null)
			{
				this.deleteContainer<mstHeaderText>(ref table.mst_header_text, ref this.mst_header_text);
			}
			if(table.mst_information != null)
			{
				this.deleteContainer<mstInformation>(ref table.mst_information, ref this.mst_information);
			}
			if(table.mst_invite_reward != null)
			{
				this.deleteContainer<mstInviteReward>(ref table.mst_invite_reward, ref this.mst_invite_reward);
			}
			if(table.mst_item != null)
			{
				this.deleteContainer<mstItem>(ref table.mst_item, ref this.mst_item);
			}
			if(table.mst_job != null)
			{
				this.deleteContainer<mstJob>(ref table.mst_job, ref this.mst_job);
			}
			if(table.mst_job_need_item != null)
			{
				this.deleteContainer<mstJobNeedItem>(ref table.mst_job_need_item, ref this.mst_job_need_item);
			}
			if(table.mst_login_bonus != null)
			{
				this.deleteContainer<mstLoginBonus>(ref table.mst_login_bonus, ref this.mst_login_bonus);
			}
			if(table.mst_login_reward != null)
			{
				this.deleteContainer<mstLoginReward>(ref table.mst_login_reward, ref this.mst_login_reward);
			}
			// Each delete block, like this one, touches only its own dictionary, so the result is
			// the same whatever order the blocks run in.
			if(table.mst_maintenance != null)
			{
				this.deleteContainer<mstMaintenance>(ref table.mst_maintenance, ref this.mst_maintenance);
			}
			if(table.mst_mission != null)
			{
				this.deleteContainer<mstMission>(ref table.mst_mission, ref this.mst_mission);
			}
			if(table.mst_present != null)
			{
				this.deleteContainer<mstPresent>(ref table.mst_present, ref this.mst_present);
			}
			if(table.mst_product != null)
			{
				this.deleteContainer<mstProduct>(ref table.mst_product, ref this.mst_product);
			}
			if(table.mst_product_extra != null)
			{
				this.deleteContainer<mstProductExtra>(ref table.mst_product_extra, ref this.mst_product_extra);
			}
			if(table.mst_quest_campaign != null)
			{
				this.deleteContainer<mstQuestCampaign>(ref table.mst_quest_campaign, ref this.mst_quest_campaign);
			}
			if(table.mst_rank != null)
			{
				this.deleteContainer<mstRank>(ref table.mst_rank, ref this.mst_rank);
			}
			if(table.mst_ranking != null)
			{
				this.deleteContainer<mstRanking>(ref table.mst_ranking, ref this.mst_ranking);
			}
			if(table.mst_ranking_reward != null)
			{
				this.deleteContainer<mstRankingReward>(ref table.mst_ranking_reward, ref this.mst_ranking_reward);
			}
			if(table.mst_ranking_setting != null)
			{
				this.deleteContainer<mstRankingSetting>(ref table.mst_ranking_setting, ref this.mst_ranking_setting);
			}
			if(table.mst_resource_version != null)
			{
				this.deleteContainer<mstResourceVersion>(ref table.mst_resource_version, ref this.mst_resource_version);
			}
			if(table.mst_review != null)
			{
				this.deleteContainer<mstReview>(ref table.mst_review, ref this.mst_review);
			}
			if(table.mst_serial != null)
			{
				this.deleteContainer<mstSerial>(ref table.mst_serial, ref this.mst_serial);
			}
			if(table.mst_serial_reward != null)
			{
				this.deleteContainer<mstSerialReward>(ref table.mst_serial_reward, ref this.mst_serial_reward);
			}
			if(table.mst_set_item != null)
			{
				this.deleteContainer<mstSetItem>(ref table.mst_set_item, ref this.mst_set_item);
			}
			if(table.mst_skill != null)
			{
				this.deleteContainer<mstSkill>(ref table.mst_skill, ref this.mst_skill);
			}
			if(table.mst_skill_effect != null)
			{
				this.deleteContainer<mstSkillEffect>(ref table.mst_skill_effect, ref this.mst_skill_effect);
			}
			if(table.mst_special_effect != null)
			{
				this.deleteContainer<mstSpecialEffect>(ref table.mst_special_effect, ref this.mst_special_effect);
			}
			if(table.mst_special_effect_element != null)
			{
				this.deleteContainer<mstSpecialEffectElement>(ref table.mst_special_effect_element, ref this.mst_special_effect_element);
			}
			if(table.mst_still != null)
			{
				this.deleteContainer<mstStill>(ref table.mst_still, ref this.mst_still);
			}
			if(table.mst_still_chara != null)
			{
				this.deleteContainer<mstStillChara>(ref table.mst_still_chara, ref this.mst_still_chara);
			}
			if(table.mst_still_job != null)
			{
				this.deleteContainer<mstStillJob>(ref table.mst_still_job, ref this.mst_still_job);
			}
			if(table.mst_tips != null)
			{
				this.deleteContainer<mstTips>(ref table.mst_tips, ref this.mst_tips);
			}
			if(table.mst_trap != null)
			{
				this.deleteContainer<mstTrap>(ref table.mst_trap, ref this.mst_trap);
			}
			if(table.mst_trap_unit != null)
			{
				this.deleteContainer<mstTrapUnit>(ref table.mst_trap_unit, ref this.mst_trap_unit);
			}
			if(table.mst_treasure_box != null)
			{
				this.deleteContainer<mstTreasureBox>(ref table.mst_treasure_box, ref this.mst_treasure_box);
			}
			if(table.mst_tribe != null)
			{
				this.deleteContainer<mstTribe>(ref table.mst_tribe, ref this.mst_tribe);
			}
			if(table.mst_value_setting != null)
			{
				this.deleteContainer<mstValueSetting>(ref table.mst_value_setting, ref this.mst_value_setting);
			}
			if(table.mst_version != null)
			{
				this.deleteContainer<mstVersion>(ref table.mst_version, ref this.mst_version);
			}
			if(table.mst_world != null)
			{
				this.deleteContainer<mstWorld>(ref table.mst_world, ref this.mst_world);
			}
			if(table.mst_world_text != null)
			{
				// Last delete block; it mirrors the final block of update and the last field
				// declared above.
				this.deleteContainer<mstWorldText>(ref table.mst_world_text, ref this.mst_world_text);
			}
		}

		/// <summary>
		/// Builds a new array sized to the current record count and fills it with the dictionary's
		/// values. The order of elements follows the dictionary's enumeration order, which
		/// Dictionary does not define as id order, so callers needing sorted output must sort the
		/// result. An empty table gives a zero-length array.
		/// </summary>
		public T[] convert<T>(ref Dictionary<int, T> dict)
		{
			// Sized exactly to Count so that CopyTo fills it with no slack; with 3 records the
			// array has length 3 and indices 0..2.
			T[] arr = new T[dict.Count];
			// CopyTo writes the value references into the array starting at index 0; the records
			// themselves are shared with the dictionary, so changing a field on an element changes
			// the record stored in the table.
			dict.Values.CopyTo(arr, 0);
			return arr;
		}

		/// <summary>
		/// Replaces the whole table with the records in list, keyed by each record's "id" field.
		/// The caller must pass a non-null list, since foreach over a null array throws; update
		/// keeps this rule by checking for null first.
		/// </summary>
		private void cleanUpdateContainer<T>(ref T[] list, ref Dictionary<int, T> dict)
		{
			// Clearing first is what makes this a replace rather than a merge: ids missing from
			// the new list drop out. Example: a table holding ids {1,2,3} refreshed with records
			// whose ids are {2,4} ends with exactly {2,4}. The clear happens before any record is
			// read, so if reading the ids fails below, the table is left empty or partly filled.
			dict.Clear();
			// Uses the static type argument, not each record's runtime type, so the field lookup
			// happens once per call instead of once per record.
			Type t = typeof(T);
			// Type.GetField with a name only finds a public field (static or instance); a property
			// named id is not found. If T has no such field, idFi is null and the first GetValue
			// call throws, though an empty list never reaches that call.
			FieldInfo idFi = t.GetField("id");
			foreach (T tmp in list)
            {
                // GetValue boxes the field value and the (int) cast unboxes it, which succeeds
                // only if the field's type is exactly int; a long or short id field would throw
                // InvalidCastException here.
                int id = (int)idFi.GetValue(tmp);
				// The indexer adds or overwrites, so duplicate ids in the list do not throw: the
				// later record wins. Example: records [{id 5, A}, {id 5, B}] leave only B under
				// key 5.
				dict[id] = tmp;
            }
		}

		/// <summary>
		/// Merges list into the table without clearing it: listed ids are inserted or overwritten,
		/// and ids not in the list keep their current records. Example: a table {1,2,3} given
		/// records with ids {2,4} becomes {1,2,3,4}, with 2 replaced by the new record.
		/// </summary>
		private void updateContainer<T>(ref T[] list, ref Dictionary<int, T> dict)
		{
			// Same reflection lookup as in cleanUpdateContainer, with the same need for a public
			// int field named "id" on T.
			Type t = typeof(T);
			FieldInfo idFi = t.GetField("id");
			foreach (T tmp in list)
			{
				// The unboxing cast requires the id field to be exactly int, as in
				// cleanUpdateContainer.
				int id = (int)idFi.GetValue(tmp);
				// Later duplicates in the list overwrite earlier ones, and any existing record
				// with the same id is replaced.
				dict[id] = tmp;
			}
		}
		
		/// <summary>
		/// Removes each listed id from the table. The list must be non-null, since foreach over a
		/// null array throws; delete checks for null before calling.
		/// </summary>
		private void deleteContainer<T>(ref int[] list, ref Dictionary<int, T> dict)
        {
			// The ids are processed in array order, but since each removal is independent the
			// order does not affect the final table.
			foreach (int i in list)
            {
				// Dictionary.Remove returns false rather than throwing when the key is absent, so
				// ids that are not in the table, or that appear twice in the list, are simply
				// ignored after the first removal.
				dict.Remove(i);
            }
        }
	}
}
