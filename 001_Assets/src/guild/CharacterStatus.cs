using System;
using System.Collections.Generic;
using System.Linq;
using DBRecord;

/// <summary>
/// 探索開始時のキャラクターのステータス
/// キャラ・ジョブの基本値 + 装備の加算値 + 思い出・装備スキルの上昇率、と各スキル効果
/// </summary>
public class CharacterStatus
{
	/// <summary>
	/// 効果を判定する日時（探索開始時刻）
	/// </summary>
	private readonly DateTime _effectTime;

	// 装備の加算値
	private int _equipAttack;
	private int _equipDefence;
	private int _equipSpeed;
	private int _equipSearch;

	/// <summary>
	/// ステータス上昇率(%)
	/// </summary>
	private readonly Dictionary<StatusUtility.StatusType, float> _statusRates = new Dictionary<StatusUtility.StatusType, float>();

	public CharacterStatus(trnUserChara original, DateTime effectTime)
	{
		Original = original;
		_effectTime = effectTime;

		MstEquips = new List<mstEquip>();
		AbilityRanks = new List<mstAbilityRank>();

		SpecialAttackEnemy = new Dictionary<int, float>();
		SpecialDefenceEnemy = new Dictionary<int, float>();
		SpecialAttackTribe = new Dictionary<int, float>();
		SpecialDefenceTribe = new Dictionary<int, float>();
		AbilityRankUp = new Dictionary<int, float>();
		AbilityRateUp = new Dictionary<int, float>();
		ExpUp = new Dictionary<int, float>();
		CoinUp = new Dictionary<int, float>();
		LimitExtend = new Dictionary<int, float>();
		TreasureUp = new Dictionary<int, float>();
		RareDropUp = new Dictionary<int, float>();
		ReviveEnhance = new Dictionary<int, float>();
		ExtraDamage = new Dictionary<int, float>();
		ExtraDamageWeight = new Dictionary<int, float>();
		DamageCut = new Dictionary<int, float>();
		Hardiness = new Dictionary<int, float>();
		CounterAttack = new Dictionary<int, float>();
		Heal = new Dictionary<int, float>();
		IronWall = new Dictionary<int, float>();
		Absorb = new List<float>();
		Weakness = new List<float>();
		BeatAttack = new Dictionary<int, float>();
	}

	/// <summary>
	/// 元のキャラクター（IDはトランザキャラID）
	/// </summary>
	public trnUserChara Original { get; private set; }

	public int Hp { get; private set; }
	public int Attack { get; private set; }
	public int Defence { get; private set; }
	public int Speed { get; private set; }
	public int Search { get; private set; }

	/// <summary>
	/// 装備
	/// </summary>
	public List<mstEquip> MstEquips { get; private set; }

	/// <summary>
	/// 使える能力
	/// </summary>
	public List<mstAbilityRank> AbilityRanks { get; private set; }

	/// <summary>対象の敵に特効(%) 敵ID → 値</summary>
	public Dictionary<int, float> SpecialAttackEnemy { get; private set; }
	/// <summary>対象の敵からの被ダメージ増減(%) 敵ID → 値</summary>
	public Dictionary<int, float> SpecialDefenceEnemy { get; private set; }
	/// <summary>対象の種族に特効(%) 種族ID → 値</summary>
	public Dictionary<int, float> SpecialAttackTribe { get; private set; }
	/// <summary>対象の種族からの被ダメージ増減(%) 種族ID → 値</summary>
	public Dictionary<int, float> SpecialDefenceTribe { get; private set; }
	/// <summary>能力の効果量上昇 能力ID → 値</summary>
	public Dictionary<int, float> AbilityRankUp { get; private set; }
	/// <summary>能力の発動確率上昇 能力ID → 値</summary>
	public Dictionary<int, float> AbilityRateUp { get; private set; }

	// 以下 スキルID → 値(%)
	public Dictionary<int, float> ExpUp { get; private set; }
	public Dictionary<int, float> CoinUp { get; private set; }
	public Dictionary<int, float> LimitExtend { get; private set; }
	public Dictionary<int, float> TreasureUp { get; private set; }
	public Dictionary<int, float> RareDropUp { get; private set; }
	public Dictionary<int, float> ReviveEnhance { get; private set; }
	public Dictionary<int, float> DamageCut { get; private set; }
	public Dictionary<int, float> Hardiness { get; private set; }
	public Dictionary<int, float> CounterAttack { get; private set; }
	public Dictionary<int, float> Heal { get; private set; }
	public Dictionary<int, float> IronWall { get; private set; }

	/// <summary>特殊効果 戦闘ダメージ上昇 種族ID → 追加ダメージ値</summary>
	public Dictionary<int, float> ExtraDamage { get; private set; }
	/// <summary>特殊効果 発動率の上乗せ(%) 種族ID → 値</summary>
	public Dictionary<int, float> ExtraDamageWeight { get; private set; }

	/// <summary>固有スキル 吸収攻撃の効果値</summary>
	public List<float> Absorb { get; private set; }
	/// <summary>固有スキル 脱力の効果値</summary>
	public List<float> Weakness { get; private set; }
	/// <summary>固有スキル 連続攻撃 攻撃回数 → 発動確率</summary>
	public Dictionary<int, float> BeatAttack { get; private set; }

	/// <summary>
	/// 装備を加える（加算値とスキル・特殊効果）
	/// </summary>
	public void AddEquip(mstEquip mstEquip, int limitNum, int attack, int defence, int speed, int search)
	{
		if (mstEquip == null)
		{
			return;
		}
		MstEquips.Add(mstEquip);

		_equipAttack += attack;
		_equipDefence += defence;
		_equipSpeed += speed;
		_equipSearch += search;

		AddSkill(WebApiUtility.getMstSkill(mstEquip.skill_info_id), limitNum, mstEquip.limit_max);
		AddSpecialEffect(mstEquip.mst_special_effect_no, limitNum, mstEquip.limit_max);
	}

	/// <summary>
	/// 思い出を加える（スキル・特殊効果）
	/// </summary>
	public void AddStill(mstStill mstStill, int limitNum)
	{
		AddSkill(WebApiUtility.getMstSkill(mstStill.skill_info_id), limitNum, mstStill.limit_max);
		AddSpecialEffect(mstStill.mst_special_effect_no, limitNum, mstStill.limit_max);
	}

	/// <summary>
	/// 能力を加える
	/// </summary>
	public void AddAbilityRank(mstAbilityRank abilityRank)
	{
		AbilityRanks.Add(abilityRank);
	}

	/// <summary>
	/// ステータスを計算する
	/// （キャラ・ジョブの値 + 装備の値）* (1 + 上昇率/100)
	/// </summary>
	public void CalcStatus()
	{
		var mstChara = WebApiUtility.getMstChara(Original.chara_info_id);
		var mstJob = WebApiUtility.getMstJob(Original.job_info_id);
		int level = Original.chara_level;
		int maxLevel = WebApi.GI().masterDataTable.mst_exp.Length;

		Hp = CalcValue(CalcCharaValue(mstChara.hp, mstChara.max_hp, level, maxLevel, mstJob.hp_rate), 0, StatusUtility.StatusType.Hp);
		Attack = CalcValue(CalcCharaValue(mstChara.attack, mstChara.max_attack, level, maxLevel, mstJob.attack_rate), _equipAttack, StatusUtility.StatusType.Attack);
		Defence = CalcValue(CalcCharaValue(mstChara.defense, mstChara.max_defense, level, maxLevel, mstJob.defense_rate), _equipDefence, StatusUtility.StatusType.Defence);
		Speed = CalcValue(CalcCharaValue(mstChara.speed, mstChara.max_speed, level, maxLevel, mstJob.speed_rate), _equipSpeed, StatusUtility.StatusType.Speed);
		Search = CalcValue(CalcCharaValue(mstChara.search, mstChara.max_search, level, maxLevel, mstJob.search_rate), _equipSearch, StatusUtility.StatusType.Search);
	}

	/// <summary>
	/// レベルとジョブ倍率によるキャラクターの値
	/// </summary>
	private static int CalcCharaValue(int value, int maxValue, int level, int maxLevel, int jobRate)
	{
		return (int)((value + (maxValue - value) * (float)(level - 1) / (maxLevel - 1)) * (jobRate / 100f));
	}

	private int CalcValue(int charaValue, int equipValue, StatusUtility.StatusType statusType)
	{
		float rate;
		_statusRates.TryGetValue(statusType, out rate);
		return charaValue + equipValue + (int)((charaValue + equipValue) * rate / 100f);
	}

	/// <summary>
	/// スキル効果を振り分ける
	/// </summary>
	private void AddSkill(mstSkill skill, int limitNum, int limitMax)
	{
		if (skill == null)
		{
			return;
		}

		float value = StatusUtility.GetSkillValue(skill, limitNum, limitMax);
		int target = skill.target_id_1;

		switch ((StatusUtility.SkillEffectType)skill.mst_skill_effect_id)
		{
			case StatusUtility.SkillEffectType.Status:
				{
					float rate;
					var statusType = (StatusUtility.StatusType)target;
					_statusRates.TryGetValue(statusType, out rate);
					_statusRates[statusType] = rate + value;
				}
				break;
			case StatusUtility.SkillEffectType.SpecialAttackEnemy: AddValue(SpecialAttackEnemy, target, value); break;
			case StatusUtility.SkillEffectType.SpecialDefenceEnemy: AddValue(SpecialDefenceEnemy, target, value); break;
			case StatusUtility.SkillEffectType.SpecialAttackTribe: AddValue(SpecialAttackTribe, target, value); break;
			case StatusUtility.SkillEffectType.SpecialDefenceTribe: AddValue(SpecialDefenceTribe, target, value); break;
			case StatusUtility.SkillEffectType.AbilityRankUp: AddValue(AbilityRankUp, target, value); break;
			case StatusUtility.SkillEffectType.AbilityRateUp: AddValue(AbilityRateUp, target, value); break;
			case StatusUtility.SkillEffectType.ExpUp: AddValue(ExpUp, skill.id, value); break;
			case StatusUtility.SkillEffectType.CoinUp: AddValue(CoinUp, skill.id, value); break;
			case StatusUtility.SkillEffectType.LimitExtend: AddValue(LimitExtend, skill.id, value); break;
			case StatusUtility.SkillEffectType.TreasureUp: AddValue(TreasureUp, skill.id, value); break;
			case StatusUtility.SkillEffectType.RareDropUp: AddValue(RareDropUp, skill.id, value); break;
			case StatusUtility.SkillEffectType.ReviveEnhance: AddValue(ReviveEnhance, skill.id, value); break;
			case StatusUtility.SkillEffectType.DamageCut: AddValue(DamageCut, skill.id, value); break;
			case StatusUtility.SkillEffectType.Hardiness: AddValue(Hardiness, skill.id, value); break;
			case StatusUtility.SkillEffectType.CounterAttack: AddValue(CounterAttack, skill.id, value); break;
			case StatusUtility.SkillEffectType.Heal: AddValue(Heal, skill.id, value); break;
			case StatusUtility.SkillEffectType.IronWall: AddValue(IronWall, skill.id, value); break;
			case StatusUtility.SkillEffectType.Absorb: Absorb.Add(value); break;
			case StatusUtility.SkillEffectType.Weakness: Weakness.Add(value); break;
			case StatusUtility.SkillEffectType.BeatAttack: AddValue(BeatAttack, target, value); break;
		}
	}

	/// <summary>
	/// 特殊効果（期間中の種族特攻）を加える
	/// </summary>
	private void AddSpecialEffect(int specialEffectNo, int limitNum, int limitMax)
	{
		if (specialEffectNo == 0)
		{
			return;
		}

		var masterData = WebApi.GI().masterDataTable;
		foreach (var specialEffect in masterData.mst_special_effect.Where(effect => effect.mst_special_effect_no == specialEffectNo))
		{
			if (!IsInPeriod(specialEffect.start_datetime, specialEffect.end_datetime))
			{
				continue;
			}
			var element = masterData.mst_special_effect_element.FirstOrDefault(e => e.id == specialEffect.mst_special_effect_element_id);
			if (element == null)
			{
				continue;
			}
			float addDamage = element.add_damage_min + (int)((element.add_damage_max - element.add_damage_min) * StatusUtility.GetLimitRate(limitNum, limitMax));
			AddValue(ExtraDamage, element.mst_tribe_id, addDamage);
			AddValue(ExtraDamageWeight, element.mst_tribe_id, element.rate);
		}
	}

	/// <summary>
	/// 期間内か（読めない日時は期限なし）
	/// </summary>
	private bool IsInPeriod(string start, string end)
	{
		DateTime time;
		if (DateTime.TryParse(start, out time) && _effectTime < time)
		{
			return false;
		}
		if (DateTime.TryParse(end, out time) && time < _effectTime)
		{
			return false;
		}
		return true;
	}

	private static void AddValue(Dictionary<int, float> dict, int key, float value)
	{
		float current;
		dict.TryGetValue(key, out current);
		dict[key] = current + value;
	}
}
