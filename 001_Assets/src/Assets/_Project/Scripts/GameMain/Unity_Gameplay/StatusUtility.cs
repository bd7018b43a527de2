using System;
using System.Collections.Generic;
using System.Linq;
using DBRecord;

/// <summary>
/// 探索用ステータスのユーティリティ
/// キャラ・ジョブ・装備・思い出(スチル)・能力のレコードから探索キャラクターのステータスを作る
/// </summary>
public static class StatusUtility
{
	/// <summary>
	/// ステータス種別
	/// mst_skill.target_id_1(ステータス上昇), mst_trap.status_down(0はダメージのみ)の値
	/// </summary>
	public enum StatusType
	{
		Hp = 1,
		Attack,
		Defence,
		Speed,
		Search,
	}

	/// <summary>
	/// バフ効果の発生元
	/// </summary>
	public enum EffectType
	{
		/// <summary>キャラクターの能力</summary>
		Ability,
		/// <summary>敵のスキル</summary>
		EnemySkill,
		/// <summary>罠</summary>
		Trap,
	}

	/// <summary>
	/// 能力の効果種別 mst_ability_rank.effect_type
	/// 12 は罠回避回数（Character で扱う）
	/// </summary>
	public enum AbilityEffectType
	{
		/// <summary>強攻撃</summary>
		StrongAttack = 1,
		/// <summary>連続攻撃</summary>
		BeatAttack = 2,
		/// <summary>吸収攻撃</summary>
		Absorb = 3,
		/// <summary>回復</summary>
		Heal = 4,
		/// <summary>ステータスバフ</summary>
		StatusBuff = 5,
		/// <summary>挑発</summary>
		HateUpBuff = 6,
		/// <summary>反撃</summary>
		CounterBuff = 7,
		/// <summary>継続回復</summary>
		HealBuff = 8,
		/// <summary>行動不能</summary>
		Stop = 9,
		/// <summary>完全ダメージカット</summary>
		DamageCut = 10,
		/// <summary>溜め</summary>
		Charge = 11,
	}

	/// <summary>
	/// スキルの効果種別 mst_skill.mst_skill_effect_id (= mst_skill_effect.id)
	/// 1～: 装備・思い出のスキル, 1001～: 固有スキル, 2001～: 敵のスキル
	/// </summary>
	public enum SkillEffectType
	{
		/// <summary>ステータス上昇(%) target: StatusType</summary>
		Status = 1,
		/// <summary>対象の敵に特効(%) target: 敵ID</summary>
		SpecialAttackEnemy = 3,
		/// <summary>対象の敵から被ダメージ増減(%) target: 敵ID</summary>
		SpecialDefenceEnemy = 4,
		/// <summary>対象の種族に特効(%) target: 種族ID</summary>
		SpecialAttackTribe = 5,
		/// <summary>対象の種族から被ダメージ増減(%) target: 種族ID</summary>
		SpecialDefenceTribe = 6,
		/// <summary>能力の効果量上昇 target: 能力ID</summary>
		AbilityRankUp = 7,
		/// <summary>能力の発動確率上昇 target: 能力ID</summary>
		AbilityRateUp = 8,
		/// <summary>経験値アップ(%)</summary>
		ExpUp = 9,
		/// <summary>幽魂アップ(%)</summary>
		CoinUp = 10,
		/// <summary>探索時間延長(%)</summary>
		LimitExtend = 11,
		/// <summary>宝箱発見率アップ(%)</summary>
		TreasureUp = 12,
		/// <summary>レアドロップ率アップ(%)</summary>
		RareDropUp = 13,
		/// <summary>復活強化</summary>
		ReviveEnhance = 14,
		/// <summary>被ダメージ減少(%)</summary>
		DamageCut = 15,
		/// <summary>窮鼠巨獣を噛む 全滅時にHP1で耐える確率(%)</summary>
		Hardiness = 16,
		/// <summary>反撃する確率(%)</summary>
		CounterAttack = 17,
		/// <summary>ターンごとのHP回復(%)</summary>
		Heal = 18,
		/// <summary>被ダメージを0にする確率(%)</summary>
		IronWall = 19,

		/// <summary>吸収攻撃</summary>
		Absorb = 1003,
		/// <summary>脱力（反動つき攻撃）</summary>
		Weakness = 1004,
		/// <summary>連続攻撃 target: 攻撃回数, value: 発動確率</summary>
		BeatAttack = 1005,

		/// <summary>敵 全体攻撃</summary>
		EnemyAllAttack = 2001,
		/// <summary>敵 反撃</summary>
		EnemyCounterAttack = 2002,
		/// <summary>敵 ステータスバフ target: StatusType</summary>
		EnemyStatusBuff = 2003,
		/// <summary>敵 ステータスデバフ target: StatusType</summary>
		EnemyStatusDebuff = 2004,
		/// <summary>敵 強攻撃</summary>
		EnemyStrongAttack = 2005,
		/// <summary>敵 連続攻撃 target: 攻撃回数</summary>
		EnemyBeatAttack = 2006,
	}

	/// <summary>
	/// 能力ID mst_ability.id
	/// 見習い(ジョブ1)は能力2つ、ほかのジョブは3つ
	/// </summary>
	public enum CharacterAbilityID
	{
		Job1_Ability1 = 1,
		Job1_Ability2 = 2,
		Job2_Ability1 = 3,
		Job2_Ability2 = 4,
		Job2_Ability3 = 5,
		Job3_Ability1 = 6,
		Job3_Ability2 = 7,
		Job3_Ability3 = 8,
		Job4_Ability1 = 9,
		Job4_Ability2 = 10,
		Job5_Ability2 = 13,
		Job5_Ability3 = 14,
		Job6_Ability2 = 16,
		Job6_Ability3 = 17,
	}

	/// <summary>
	/// 探索開始時のパーティ（通常探索）からキャラクターのステータスを作る
	/// </summary>
	public static List<CharacterStatus> InitDungeonCharacters(NormalQuestData questData)
	{
		var startTime = GetStartTime(questData.trn_user_latest_dungeon);
		var statuses = new List<CharacterStatus>();

		// 探索開始時の登録順 = パーティの並び
		foreach (var dungeonChara in questData.charas.OrderBy(chara => chara.id))
		{
			var status = new CharacterStatus(ToTrnUserChara(dungeonChara), startTime);

			// 装備
			if (questData.equips != null)
			{
				foreach (var equip in questData.equips.Where(equip => equip.use_chara_data_id == dungeonChara.chara_data_id))
				{
					status.AddEquip(WebApiUtility.getMstEquip(equip.equip_info_id), equip.limit_num, equip.attack, equip.defense, equip.speed, equip.search);
				}
			}

			// 思い出
			if (questData.stills != null)
			{
				foreach (var still in questData.stills)
				{
					var mstStill = WebApiUtility.getMstStill(still.mst_still_id);
					if (IsStillTarget(mstStill, dungeonChara.chara_info_id, dungeonChara.job_info_id))
					{
						status.AddStill(mstStill, still.limit_num);
					}
				}
			}

			// 能力
			var abilities = new Dictionary<int, int>();
			if (questData.abilities != null)
			{
				foreach (var ability in questData.abilities.Where(ability => ability.mst_chara_id == dungeonChara.chara_info_id))
				{
					abilities[ability.id] = ability.mst_ability_rank_id;
				}
			}
			var extra = questData.abilityExtras == null ? null : questData.abilityExtras.FirstOrDefault(
				ability => ability.mst_chara_id == dungeonChara.chara_info_id && ability.mst_job_id == dungeonChara.job_info_id);
			foreach (var rank in FetchAbilityRanks(dungeonChara.job_info_id, abilities,
				extra == null ? 0 : extra.trn_user_ability_id, extra == null ? 0 : extra.trn_user_ability_id2))
			{
				status.AddAbilityRank(rank);
			}

			status.CalcStatus();
			statuses.Add(status);
		}

		return statuses;
	}

	/// <summary>
	/// 探索開始時のパーティ（マルチ探索）からキャラクターのステータスを作る
	/// メンバーの装備・思い出・能力はプレイヤーごと
	/// </summary>
	public static List<CharacterStatus> InitDungeonCharacters(MultiQuestData questData)
	{
		var startTime = GetStartTime(questData.trn_user_latest_dungeon);
		var statuses = new List<CharacterStatus>();

		foreach (var member in questData.charas)
		{
			var playerKey = member.player_data_id.ToString();
			var status = new CharacterStatus(ToTrnUserChara(member), startTime);

			// 装備
			trnUserMultiDungeonEquip[] equips;
			if (questData.equips != null && questData.equips.TryGetValue(playerKey, out equips))
			{
				foreach (var equip in equips.Where(equip => equip.id == member.equip_did_wpn || equip.id == member.equip_did_prt))
				{
					status.AddEquip(WebApiUtility.getMstEquip(equip.equip_info_id), equip.limit_num, equip.attack, equip.defense, equip.speed, equip.search);
				}
			}

			// 思い出
			trnUserMultiDungeonStill[] stills;
			if (questData.stills != null && questData.stills.TryGetValue(playerKey, out stills))
			{
				var stillIds = new[] {
					member.trn_user_still_id0, member.trn_user_still_id1, member.trn_user_still_id2, member.trn_user_still_id3, member.trn_user_still_id4,
					member.trn_user_still_id5, member.trn_user_still_id6, member.trn_user_still_id7, member.trn_user_still_id8, member.trn_user_still_id9,
				};
				foreach (var still in stills.Where(still => stillIds.Contains(still.id)))
				{
					var mstStill = WebApiUtility.getMstStill(still.mst_still_id);
					if (IsStillTarget(mstStill, member.chara_info_id, member.job_info_id))
					{
						status.AddStill(mstStill, still.limit_num);
					}
				}
			}

			// 能力
			var abilities = new Dictionary<int, int>();
			trnUserMultiDungeonAbility[] memberAbilities;
			if (questData.abilities != null && questData.abilities.TryGetValue(playerKey, out memberAbilities))
			{
				foreach (var ability in memberAbilities.Where(ability => ability.mst_chara_id == member.chara_info_id))
				{
					abilities[ability.id] = ability.mst_ability_rank_id;
				}
			}
			trnUserMultiDungeonAbilityExtra[] extras;
			trnUserMultiDungeonAbilityExtra extra = null;
			if (questData.abilityExtras != null && questData.abilityExtras.TryGetValue(playerKey, out extras))
			{
				extra = extras.FirstOrDefault(ability => ability.mst_chara_id == member.chara_info_id && ability.mst_job_id == member.job_info_id);
			}
			foreach (var rank in FetchAbilityRanks(member.job_info_id, abilities,
				extra == null ? 0 : extra.trn_user_ability_id, extra == null ? 0 : extra.trn_user_ability_id2))
			{
				status.AddAbilityRank(rank);
			}

			status.CalcStatus();
			statuses.Add(status);
		}

		return statuses;
	}

	/// <summary>
	/// 思い出の編成を取得する（0: 通常探索用, 1: マルチ探索用）
	/// マルチ編成用の情報がない場合は null
	/// </summary>
	public static trnUserStillSet GetTrnUserStillSet(PartyType partyType)
	{
		var stillSets = WebApi.GI().trnUserTable.trn_user_still_set;
		var index = (int)partyType;
		if (stillSets == null || stillSets.Length <= index)
		{
			return null;
		}
		return stillSets[index];
	}

	/// <summary>
	/// 思い出の編成から、指定のキャラ・ジョブにかかるステータス上昇率(%)を集める
	/// </summary>
	public static Dictionary<StatusType, float> FetchStillStatusEffects(trnUserStillSet stillSet, int charaInfoId, int jobInfoId)
	{
		var effects = new Dictionary<StatusType, float>();
		if (stillSet == null)
		{
			return effects;
		}

		var stillIds = new[] {
			stillSet.trn_user_still_id0, stillSet.trn_user_still_id1, stillSet.trn_user_still_id2, stillSet.trn_user_still_id3, stillSet.trn_user_still_id4,
			stillSet.trn_user_still_id5, stillSet.trn_user_still_id6, stillSet.trn_user_still_id7, stillSet.trn_user_still_id8, stillSet.trn_user_still_id9,
		};
		foreach (var stillId in stillIds)
		{
			if (stillId == 0)
			{
				continue;
			}
			var still = WebApiUtility.getTrnUserStill_DataId(stillId);
			if (still == null)
			{
				continue;
			}
			var mstStill = WebApiUtility.getMstStill(still.mst_still_id);
			if (!IsStillTarget(mstStill, charaInfoId, jobInfoId))
			{
				continue;
			}
			var skill = WebApiUtility.getMstSkill(mstStill.skill_info_id);
			if (skill == null || skill.mst_skill_effect_id != (int)SkillEffectType.Status)
			{
				continue;
			}

			float value;
			var statusType = (StatusType)skill.target_id_1;
			effects.TryGetValue(statusType, out value);
			effects[statusType] = value + GetSkillValue(skill, still.limit_num, mstStill.limit_max);
		}
		return effects;
	}

	/// <summary>
	/// 探索用キャラクターの記録をユーザキャラクターの形に直す（IDはトランザキャラID）
	/// </summary>
	public static trnUserChara ToTrnUserChara(trnUserDungeonChara dungeonChara)
	{
		return new trnUserChara
		{
			id = dungeonChara.chara_data_id,
			player_data_id = dungeonChara.player_data_id,
			chara_info_id = dungeonChara.chara_info_id,
			job_info_id = dungeonChara.job_info_id,
			multi_quest_flg = dungeonChara.multi_quest_flg,
			chara_level = dungeonChara.chara_level,
			chara_exp = dungeonChara.chara_exp,
			hp = dungeonChara.hp,
			attack = dungeonChara.attack,
			defense = dungeonChara.defense,
			speed = dungeonChara.speed,
			search = dungeonChara.search,
			explore_search = dungeonChara.explore_search,
			random_value = dungeonChara.random_value,
			created = dungeonChara.created,
			modified = dungeonChara.modified,
		};
	}

	static trnUserChara ToTrnUserChara(trnUserMultiDungeonChara member)
	{
		return new trnUserChara
		{
			id = member.chara_data_id,
			player_data_id = member.player_data_id,
			chara_info_id = member.chara_info_id,
			job_info_id = member.job_info_id,
			multi_quest_flg = 1,
			chara_level = member.chara_level,
			chara_exp = member.chara_exp,
			hp = member.hp,
			attack = member.attack,
			defense = member.defense,
			speed = member.speed,
			search = member.search,
			created = member.created,
			modified = member.modified,
		};
	}

	/// <summary>
	/// スキルの効果量
	/// 習得値（下限）+（習得値（上限）-習得値（下限））*（限界突破-1）/（限界突破MAX-1）
	/// </summary>
	public static float GetSkillValue(mstSkill skill, int limitNum, int limitMax)
	{
		return skill.value_min_1 + (int)((skill.value_max_1 - skill.value_min_1) * GetLimitRate(limitNum, limitMax));
	}

	/// <summary>
	/// 限界突破の進み具合 0～1
	/// </summary>
	public static float GetLimitRate(int limitNum, int limitMax)
	{
		if (limitMax <= 1)
		{
			return 0f;
		}
		return (float)(limitNum - 1) / (float)(limitMax - 1);
	}

	/// <summary>
	/// 思い出の効果対象のキャラ・ジョブか
	/// </summary>
	static bool IsStillTarget(mstStill mstStill, int charaInfoId, int jobInfoId)
	{
		if (mstStill == null)
		{
			return false;
		}
		var masterData = WebApi.GI().masterDataTable;
		return masterData.mst_still_chara.Any(chara => chara.mst_still_id == mstStill.id && chara.mst_chara_id == charaInfoId)
			&& masterData.mst_still_job.Any(job => job.mst_still_id == mstStill.id && job.mst_job_id == jobInfoId);
	}

	/// <summary>
	/// 探索で使う能力
	/// ジョブの能力（所持している一番上のランク、未所持はランク1）と、付け替えた能力(トランザ能力ID)
	/// </summary>
	/// <param name="jobInfoId">ジョブ</param>
	/// <param name="abilities">所持している能力 トランザ能力ID → 能力ランクID</param>
	static List<mstAbilityRank> FetchAbilityRanks(int jobInfoId, Dictionary<int, int> abilities, int extraAbilityId1, int extraAbilityId2)
	{
		var ownRanks = abilities.Values
			.Select(rankId => WebApiUtility.getMstAbilityRank(rankId))
			.Where(rank => rank != null)
			.ToList();

		var ranks = new List<mstAbilityRank>();
		foreach (var jobRank in WebApiUtility.getMstJobAbilityRank(jobInfoId).GroupBy(rank => rank.mst_ability_id))
		{
			var rank = ownRanks.Where(own => own.mst_ability_id == jobRank.Key).OrderByDescending(own => own.rank).FirstOrDefault()
				?? jobRank.FirstOrDefault(own => own.rank == 1);
			if (rank != null)
			{
				ranks.Add(rank);
			}
		}

		foreach (var extraAbilityId in new[] { extraAbilityId1, extraAbilityId2 })
		{
			int rankId;
			if (extraAbilityId == 0 || !abilities.TryGetValue(extraAbilityId, out rankId))
			{
				continue;
			}
			var rank = WebApiUtility.getMstAbilityRank(rankId);
			if (rank != null && ranks.All(own => own.mst_ability_id != rank.mst_ability_id))
			{
				ranks.Add(rank);
			}
		}
		return ranks;
	}

	static DateTime GetStartTime(trnUserLatestDungeon latestDungeon)
	{
		return DateTime.ParseExact(latestDungeon.start_time, "yyyy-MM-dd HH:mm:ss", null);
	}
}
