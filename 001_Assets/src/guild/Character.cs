/*
 * Holds one party member's battle state built from a CharacterStatus: base stats,
 * equipment-derived effect tables and chances, and the temporary buffs applied during combat. Buff
 * methods store BuffEffect records. The stat and Hate getters fold these in as a (1 + rate)
 * multiplier, UpdateBuff counts their time down and drops expired ones, and ClearBuff resets them.
 * GetAttackActionLots gives the battle a copy of the action table with already-active self-buff
 * abilities removed. The Check methods compare a supplied random number with chances computed once
 * in SetStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBRecord;
using LitJson;
using static Quest;

/// <summary>
/// ゲーム内キャラクター
/// </summary>
public class Character
{
    /// <summary>
    /// スキルIDに対応したキャラクター行動
    /// </summary>
    private Dictionary<int, CharacterAttackAction> AbilityActionDict;

    /// <summary>
    /// キャラクター位置ごとの挑発値
    /// </summary>
    private static readonly int[] HateValues = { 50, 30, 10 };

    /// <summary>
    /// Unbuffed base stats. The public properties write these directly and apply any
    /// StatusBuffEffects entry only when read.
    /// </summary>
    private int _attack;
    private int _defence;
    private int _speed;
    private int _search;

    /// <summary>
    /// 挑発
    /// </summary>
    private readonly int _hate;

    /// <summary>
    /// 溜めによるダメージ倍率
    /// 消費後0が代入される
    /// </summary>
    private float _chargeDamageBuffRate;

    /// <summary>
    /// Each actionLots value pairs an ability id (Key) with the int kept for that action in
    /// AttackActionLots (Value). The loop below splits them into the two lookup dictionaries.
    /// </summary>
    public Character(
        CharacterStatus status,
        int charaIndex,
        Dictionary<CharacterAttackAction, KeyValuePair<int, int>> actionLots
    )
    {
        // Out-of-range positions fall back to 0, so the HateValues lookup stays within its three
        // entries: position 0 gets hate 50, 1 gets 30 and 2 gets 10.
        if (charaIndex < 0 || HateValues.Length <= charaIndex) charaIndex = 0;

        Id = status.Original.id;
        CharaInfoId = status.Original.chara_info_id;
        JobId = status.Original.job_info_id;
        Index = charaIndex;
        Hp = status.Hp;

        // These setters only write the backing fields, so they can run before StatusBuffEffects
        // exists. The getters read that dictionary and need it to be created first.
        Attack = status.Attack;
        Defence = status.Defence;
        Speed = status.Speed;
        Search = status.Search;

        // SetStatus must run before GetWeaponType below, which reads Status.MstEquips.
        SetStatus(status);

        TrapEvasionCount = GetTrapEvationCount(status.AbilityRanks);

        _hate = HateValues[charaIndex];

        AttackActionLots = new Dictionary<CharacterAttackAction, int>();
        this.AbilityActionDict = new Dictionary<int, CharacterAttackAction>();

        // Dictionary.Add throws ArgumentException if two entries share an action or an ability id.
        foreach (var pair in actionLots)
        {
            this.AttackActionLots.Add(pair.Key, pair.Value.Value);
            this.AbilityActionDict.Add(pair.Value.Key, pair.Key);
        }

        this.WeaponType = GetWeaponType(Status.MstEquips);
        StatusBuffEffects = new Dictionary<StatusUtility.StatusType, BuffEffect>();
    }

    /// <summary>
    /// ID
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// キャラ情報
    /// </summary>
    public int CharaInfoId { get; set; }

    /// <summary>
    /// 職業情報
    /// </summary>
    public int JobId { get; set; }

    /// <summary>
    /// 名前
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 要素番号
    /// </summary>
    public int Index { get; private set; }

    /// <summary>
    /// HP
    /// </summary>
    public int Hp { get; set; }

    /// <summary>
    /// 攻撃力
    /// </summary>
    public int Attack
    {
        // For example, _attack 100 with an Attack buff of rate 0.25 returns 125, and a rate of
        // -0.5 returns 50. Defence, Speed and Search follow the same floor(base × (1 + rate))
        // rule.
        get
        {
            if (StatusBuffEffects.ContainsKey(StatusUtility.StatusType.Attack))
            {
                var buffRate = StatusBuffEffects[StatusUtility.StatusType.Attack].EffectRate;
                return UnityEngine.Mathf.FloorToInt(_attack * (1 + buffRate));
            }

            return _attack;
        }
        set { _attack = value; }
    }

    /// <summary>
    /// 防御力
    /// </summary>
    public int Defence
    {
        get
        {
            if (StatusBuffEffects.ContainsKey(StatusUtility.StatusType.Defence))
            {
                var buffRate = StatusBuffEffects[StatusUtility.StatusType.Defence].EffectRate;
                return UnityEngine.Mathf.FloorToInt(_defence * (1 + buffRate));
            }

            return _defence;
        }
        set { _defence = value; }
    }

    /// <summary>
    /// 素早さ
    /// </summary>
    public int Speed
    {
        get
        {
            if (StatusBuffEffects.ContainsKey(StatusUtility.StatusType.Speed))
            {
                var buffRate = StatusBuffEffects[StatusUtility.StatusType.Speed].EffectRate;
                return UnityEngine.Mathf.FloorToInt(_speed * (1 + buffRate));
            }

            return _speed;
        }
        set { _speed = value; }
    }

    /// <summary>
    /// 探索
    /// </summary>
    public int Search
    {
        get
        {
            if (StatusBuffEffects.ContainsKey(StatusUtility.StatusType.Search))
            {
                var buffRate = StatusBuffEffects[StatusUtility.StatusType.Search].EffectRate;
                return UnityEngine.Mathf.FloorToInt(_search * (1 + buffRate));
            }

            return _search;
        }
        set { _search = value; }
    }

    public EquipFamilyType WeaponType { get; private set; }

    /// <summary>
    /// 装備有効化スキルを用いたステータス
    /// </summary>
    public CharacterStatus Status { get; set; }

    /// <summary>
    /// 対象に特効
    /// </summary>
    public Dictionary<int, float> SpecialAttackEnemy { get; set; }

    /// <summary>
    /// 被ダメージ減少
    /// </summary>
    public Dictionary<int, float> SpecialDefenceEnemy { get; set; }

    /// <summary>
    /// 対象に特効
    /// </summary>
    public Dictionary<int, float> SpecialAttackTribe { get; set; }

    /// <summary>
    /// 被ダメージ減少
    /// </summary>
    public Dictionary<int, float> SpecialDefenceTribe { get; set; }

    /// <summary>
    /// スキル効果量上昇(Rank増加)
    /// </summary>
    public Dictionary<int, float> AbilityRankUp { get; set; }

    /// <summary>
    /// スキル発動確率(%)上昇(Rank増加)
    /// </summary>
    public Dictionary<int, float> AbilityRateUp { get; set; }

    public Dictionary<int, float> ExpUp { get; set; }
    public Dictionary<int, float> CoinUp { get; set; }
    public Dictionary<int, float> LimitExtend { get; set; }
    public Dictionary<int, float> TreasureUp { get; set; }
    public Dictionary<int, float> RareDropUp { get; set; }
    public Dictionary<int, float> ReviveEnhance { get; set; }

    /// <summary>
    /// 戦闘ダメージ上昇
    /// </summary>
    public Dictionary<int, float> ExtraDamage { get; set; }

    /// <summary>
    /// 戦闘ダメージ上昇 重さ依存
    /// </summary>
    public Dictionary<int, float> ExtraDamageWeight { get; set; }

    /// <summary>
    /// 被ダメージ減少（乗算）
    /// </summary>
    public float DamageCutRate { get; set; }

    /// <summary>
    /// 被ダメ0回避回数
    /// </summary>
    public int PerfectDamageCutCount { get; set; }

    /// <summary>
    /// 罠回避回数
    /// </summary>
    public int TrapEvasionCount { get; set; }

    /// <summary>
    /// 挑発
    /// </summary>
    public int Hate
    {
        // Starts from the position-based base value: a hate buff of rate 0.5 turns 50 into 75.
        get
        {
            if (HateBuffEffect != null)
            {
                var buffRate = HateBuffEffect.EffectRate;
                return UnityEngine.Mathf.FloorToInt(_hate * (1 + buffRate));
            }

            return _hate;
        }
    }

    /// <summary>
    /// 溜め
    /// 呼出側で初期化するのでreadonlyにしない
    /// </summary>
    public float ChargeDamageBuffRate
    {
        // Reading consumes the charge. The value is returned once and the field becomes 0, so
        // GetBuffStatus and GetAttackActionLots look at _chargeDamageBuffRate directly to avoid
        // using it up.
        get
        {
            // 消費されたら0に
            var value = _chargeDamageBuffRate;
            _chargeDamageBuffRate = 0;
            return value;
        }
    }

    /// <summary>
    /// ステータスバフ
    /// </summary>
    public Dictionary<StatusUtility.StatusType, BuffEffect> StatusBuffEffects { get; private set; }

    /// <summary>
    /// 挑発
    /// </summary>
    public BuffEffect HateBuffEffect { get; private set; }

    /// <summary>
    /// 反撃
    /// </summary>
    public BuffEffect CounterBuffEffect { get; private set; }

    /// <summary>
    /// 回復
    /// </summary>
    public BuffEffect HealBuffEffect { get; private set; }

    /// <summary>
    /// 装備効果 常時回復
    /// </summary>
    public float PermanenceHealBuffEffect { get; private set; }

    /// <summary>
    /// 装備効果 反撃チカラ
    /// </summary>
    public float PermanenceCounterBuffEffect { get; private set; }

    /// <summary>
    /// 装備効果 窮鼠の一撃
    /// </summary>
    public float PermanenceIronWallBuffEffect { get; private set; }

    /// <summary>
    /// Combined chance built from status.Hardiness, checked by CheckHardiness while CanHardiness is
    /// true.
    /// </summary>
    public float HardinessBuffEffect { get; private set; }

    /// <summary>
    /// スキル 窮鼠巨獣を噛む
    /// </summary>
    public bool CanHardiness { get; set; }

    /// <summary>
    /// 攻撃行動Dictionary
    /// </summary>
    public Dictionary<CharacterAttackAction, int> AttackActionLots { get; private set; }

    /// <summary>
    /// 装備有効スキル反映後のパラメータ作成
    /// </summary>
    private void SetStatus(CharacterStatus status)
    {
        Status = status;

        SpecialAttackEnemy = status.SpecialAttackEnemy;
        SpecialDefenceEnemy = status.SpecialDefenceEnemy;
        SpecialAttackTribe = status.SpecialAttackTribe;
        SpecialDefenceTribe = status.SpecialDefenceTribe;
        AbilityRankUp = status.AbilityRankUp;
        AbilityRateUp = status.AbilityRateUp;
        ReviveEnhance = status.ReviveEnhance;
        ExtraDamage = status.ExtraDamage;
        ExtraDamageWeight = status.ExtraDamageWeight;
        // Damage cut entries are added, not combined as chances: 10 and 20 give 30.
        DamageCutRate = status.DamageCut.Sum(pair => pair.Value);
        HardinessBuffEffect = CalcProbability(status.Hardiness);
        // Hardiness starts out available. ExecHardiness turns it off, and ClearBuff does not turn
        // it back on.
        CanHardiness = true;

        PermanenceCounterBuffEffect = CalcProbability(status.CounterAttack);
        // Heal entries are summed as percentages and turned into a fraction of HP per turn: 5 and
        // 3 give 0.08.
        PermanenceHealBuffEffect = status.Heal.Sum(pair => pair.Value)/100;
        PermanenceIronWallBuffEffect = CalcProbability(status.IronWall);
    }

    /// <summary>
    /// 一定確率を確認
    /// </summary>
    private float CalcProbability(Dictionary<int, float> values)
    {
        // An empty table gives a chance of 0.
        if (values.Count == 0) return 0;

        // Combines independent percent chances through their complements: 50 and 50 give 1 - 0.5 ×
        // 0.5 = 0.75.
        var check = 1.0f;
        foreach (var value in values) check *= 1 - value.Value / 100;
        return 1 - check;
    }

    /// <summary>
    /// 窮鼠の一撃所持チェック処理
    /// </summary>
    public void SetHardiness(float rand)
    {
    }

    /// <summary>
    /// 指定した装備ファミリーのチェック
    /// </summary>
    public bool IsEquipFamily(EquipFamilyType equipFamilyType)
    {
        // True when any equipped item's family id equals the given family.
        return Status.MstEquips.Any(t => t.equip_family_info_id == (int)equipFamilyType);
    }

    /// <summary>
    /// 武器所持チェック 装備ファミリー
    /// </summary>
    private static EquipFamilyType GetWeaponType(IEnumerable<mstEquip> mstEquips)
    {
        // Returns the family of the first equipped item that IsWeapon accepts. Later weapons are
        // ignored, and None means no item passed.
        foreach (var mstEquip in mstEquips)
            if (IsWeapon(mstEquip))
                return (EquipFamilyType)mstEquip.equip_family_info_id;
        return EquipFamilyType.None;
    }

    /// <summary>
    /// 武器所持チェック 装備カテゴリー
    /// </summary>
    public static bool IsWeapon(mstEquip mstEquip)
    {
        // A family id with no lookup result counts as not a weapon; otherwise only
        // equip_category_id 1 passes.
        var equipFamily = WebApiUtility.getMstEquipFamily(mstEquip.equip_family_info_id);
        return equipFamily != null && equipFamily.equip_category_id == 1;
    }

    /// <summary>
    /// 罠回避回数計算
    /// </summary>
    private static int GetTrapEvationCount(List<mstAbilityRank> abilityRanks)
    {
        // Only the first ability rank with effect_type 12 counts. Its effect_rate becomes the
        // evasion count, or 0 if there is no such rank.
        var abilityRank = abilityRanks.FirstOrDefault(rank => rank.effect_type == 12);
        return abilityRank != null ? abilityRank.effect_rate : 0;
    }

    /// <summary>
    /// バフ（ステータスバフ：攻撃、防御、速度）
    /// </summary>
    public void TakeBuff(StatusUtility.StatusType statusType, BuffEffect buffEffect)
    {
        // One buff per status type: a new buff replaces the old one instead of stacking. A
        // negative rate is what RemoveDebuff treats as a debuff.
        StatusBuffEffects[statusType] = buffEffect;
    }

    /// <summary>
    /// バフ（執着）
    /// </summary>
    public void TakeHateBuff(int mstId, float effectRate, int effectTime)
    {
        // Each call replaces any hate buff still running, along with its remaining time.
        this.HateBuffEffect = new BuffEffect(effectRate, effectTime, StatusUtility.EffectType.Ability, mstId);
    }

    /// <summary>
    /// バフ（反撃）
    /// </summary>
    public void TakeCounterBuff(int mstId, int effectTime)
    {
        // The rate is fixed at 1; this class reads only whether the buff exists.
        this.CounterBuffEffect = new BuffEffect(1, effectTime, StatusUtility.EffectType.Ability, mstId);
    }

    /// <summary>
    /// バフ（回復）
    /// </summary>
    public void TakeHealBuff(int mstId, float effectRate, int effectTime)
    {
        this.HealBuffEffect = new BuffEffect(effectRate, effectTime, StatusUtility.EffectType.Ability, mstId);
    }

    /// <summary>
    /// バフ（ダメージカット）
    /// </summary>
    public void TakeDamageCutBuff(int cutCount)
    {
        // Overwrites any remaining count rather than adding to it.
        PerfectDamageCutCount = cutCount;
    }

    /// <summary>
    /// Overwrites any unconsumed charge; ChargeDamageBuffRate hands it out once.
    /// </summary>
    public void TakeChargeBuff(float damageBuffRate)
    {
        this._chargeDamageBuffRate = damageBuffRate;
    }

    /// <summary>
    ///     バフ情報を更新
    /// </summary>
    public void UpdateBuff(int deltaTime)
    {
        // Iterates a snapshot so entries can be removed during the loop. A buff expires only once
        // its time drops below 0: time 3 with deltaTime 3 leaves 0, so it stays for one more
        // update.
        foreach (var pair in StatusBuffEffects.ToArray())
        {
            var buffEffect = pair.Value;
            buffEffect.EffectTime -= deltaTime;

            if (buffEffect.EffectTime < 0)
                StatusBuffEffects.Remove(pair.Key);
            else
                StatusBuffEffects[pair.Key] = buffEffect;
        }

        // Hate, counter and heal buffs use the same below-zero expiry.
        if (HateBuffEffect != null)
        {
            HateBuffEffect.EffectTime -= deltaTime;
            if (HateBuffEffect.EffectTime < 0) HateBuffEffect = null;
        }

        if (CounterBuffEffect != null)
        {
            CounterBuffEffect.EffectTime -= deltaTime;
            if (CounterBuffEffect.EffectTime < 0) CounterBuffEffect = null;
        }

        if (HealBuffEffect != null)
        {
            HealBuffEffect.EffectTime -= deltaTime;
            if (HealBuffEffect.EffectTime < 0) HealBuffEffect = null;
        }
    }

    /// <summary>
    /// ターンごとに発生するHP回復値を算出
    /// </summary>
    public int CalcTurnHealValue()
    {
        // Healing is a share of the current Hp. With Hp 200, a permanent rate of 0.05 and a heal
        // buff of 0.1, the result is floor(10 + 20) = 30.
        var heal = this.PermanenceHealBuffEffect * Hp;
        if (this.HealBuffEffect != null) heal += this.HealBuffEffect.EffectRate * Hp;
        return UnityEngine.Mathf.FloorToInt(heal);
    }

    /// <summary>
    ///     バフ情報のクリア
    /// </summary>
    public void ClearBuff()
    {
        // Resets every temporary effect and restores TrapEvasionCount to the value derived from
        // the ability ranks. Base stats, hate position and CanHardiness are left unchanged.
        StatusBuffEffects.Clear();
        HateBuffEffect = null;
        CounterBuffEffect = null;
        HealBuffEffect = null;
        PerfectDamageCutCount = 0;
        _chargeDamageBuffRate = 0;

        TrapEvasionCount = GetTrapEvationCount(Status.AbilityRanks);
    }

    /// <summary>
    /// デバフ情報のクリア
    /// </summary>
    public void RemoveDebuff()
    {
        // A negative rate marks a debuff. Hate, counter and heal buffs are not checked here.
        foreach (var pair in StatusBuffEffects.ToArray())
        {
            var buffEffect = pair.Value;
            if (buffEffect.EffectRate < 0)
                StatusBuffEffects.Remove(pair.Key);
        }
    }

    /// <summary>
    /// バフアイコンタイプやバフ効果値の配列を取得
    /// </summary>
    public BuffIconArgs[] GetBuffStatus()
    {
        // Status buffs come first, in dictionary order, then hate, counter, heal, damage cut and
        // charge. Only status buffs carry their rate; the others report 0.
        var buffs = new List<BuffIconArgs>();

        if (StatusBuffEffects != null)
            foreach (var pair in StatusBuffEffects)
            {
                var key = pair.Key;
                var value = pair.Value.EffectRate;

                switch (key)
                {
                    // An HP status buff has no icon of its own and shows as Other.
                    case StatusUtility.StatusType.Hp:
                        buffs.Add(new BuffIconArgs(BuffIconType.Other, value));
                        break;
                    case StatusUtility.StatusType.Attack:
                        buffs.Add(new BuffIconArgs(BuffIconType.Attack, value));
                        break;
                    case StatusUtility.StatusType.Defence:
                        buffs.Add(new BuffIconArgs(BuffIconType.Defence, value));
                        break;
                    case StatusUtility.StatusType.Speed:
                        buffs.Add(new BuffIconArgs(BuffIconType.Speed, value));
                        break;
                    case StatusUtility.StatusType.Search:
                        buffs.Add(new BuffIconArgs(BuffIconType.Search, value));
                        break;
                }
            }

        if (HateBuffEffect != null) buffs.Add(new BuffIconArgs(BuffIconType.Other, 0));

        if (CounterBuffEffect != null) buffs.Add(new BuffIconArgs(BuffIconType.Other, 0));

        if (HealBuffEffect != null) buffs.Add(new BuffIconArgs(BuffIconType.Other, 0));

        if (0 < PerfectDamageCutCount) buffs.Add(new BuffIconArgs(BuffIconType.Other, 0));

        // Reads the field, not ChargeDamageBuffRate, so showing the icon does not consume the
        // charge.
        if (0 < this._chargeDamageBuffRate) buffs.Add(new BuffIconArgs(BuffIconType.Other, 0));
        return buffs.ToArray();
    }

    /// <summary>
    /// ステータスをjson文字列に変換
    /// </summary>
    public string ToJson()
    {
        // Serializes base values through the backing fields (_attack, _hate and so on), so active
        // buffs do not appear. Each dictionary is converted with ToArray first.
        var json = new
        {
            Id,
            CharaInfoId,
            JobId,
            Index,
            Hp,
            _attack,
            _defence,
            _speed,
            _search,
            SpecialAttackEnemy = SpecialAttackEnemy.ToArray(),
            SpecialDefenceEnemy = SpecialDefenceEnemy.ToArray(),
            SpecialDefenceTribe = SpecialDefenceTribe.ToArray(),
            AbilityRankUp = AbilityRankUp.ToArray(),
            AbilityRateUp = AbilityRateUp.ToArray(),
            ReviveEnhance = ReviveEnhance.ToArray(),
            ExtraDamage = ExtraDamage.ToArray(),
            ExtraDamageWeight = ExtraDamageWeight.ToArray(),
            DamageCutRate,
            TrapEvasionCount,
            _hate,
            WeaponType = WeaponType.ToString()
        };
        return LitJson.JsonMapper.ToJson(json);
    }

    /// <summary>
    /// Works on a copy, so AttackActionLots itself is never changed. Each active effect removes the
    /// ability that would grant it again, a stopEffect removes Job6_Ability2, and one enemy Speed
    /// buff removes Job4_Ability1.
    /// </summary>
    public Dictionary<CharacterAttackAction, int> GetAttackActionLots(Dictionary<StatusUtility.StatusType, BuffEffect> enemyBuffEffect, BuffEffect stopEffect)
    {
        Dictionary<CharacterAttackAction, int> actionLot = new Dictionary<CharacterAttackAction, int>(this.AttackActionLots);
        // Attack, Defence and Speed buffs remove their ability only when the buff came from that
        // exact ability; see CheckBuffEffect.
        CheckBuffEffect(ref actionLot, StatusUtility.StatusType.Attack, StatusUtility.CharacterAbilityID.Job3_Ability3);
        CheckBuffEffect(ref actionLot, StatusUtility.StatusType.Defence, StatusUtility.CharacterAbilityID.Job2_Ability2);
        CheckBuffEffect(ref actionLot, StatusUtility.StatusType.Speed, StatusUtility.CharacterAbilityID.Job4_Ability2);

        if (HateBuffEffect != null)
        {
            RemoveAbilityID(ref actionLot, StatusUtility.CharacterAbilityID.Job2_Ability1);
        }

        if (CounterBuffEffect != null)
        {
            RemoveAbilityID(ref actionLot, StatusUtility.CharacterAbilityID.Job3_Ability2);
        }

        if (HealBuffEffect != null)
        {
            RemoveAbilityID(ref actionLot, StatusUtility.CharacterAbilityID.Job5_Ability3);
        }

        if (0 < PerfectDamageCutCount)
        {
            RemoveAbilityID(ref actionLot, StatusUtility.CharacterAbilityID.Job2_Ability3);
        }

        if (0 < this._chargeDamageBuffRate)
        {
            RemoveAbilityID(ref actionLot, StatusUtility.CharacterAbilityID.Job3_Ability1);
        }

        if (stopEffect != null)
        {
            RemoveAbilityID(ref actionLot, StatusUtility.CharacterAbilityID.Job6_Ability2);
        }
        //Speed系統を使用した怯み行動を行う攻撃アビリティの対策
        if (enemyBuffEffect.ContainsKey(StatusUtility.StatusType.Speed)
            && enemyBuffEffect[StatusUtility.StatusType.Speed].EffectType == StatusUtility.EffectType.Ability
            && enemyBuffEffect[StatusUtility.StatusType.Speed].MstId == 9)
        {
            RemoveAbilityID(ref actionLot, StatusUtility.CharacterAbilityID.Job4_Ability1);
        }
        return actionLot;
    }

    private void CheckBuffEffect(ref Dictionary<CharacterAttackAction, int> dict, StatusUtility.StatusType type, StatusUtility.CharacterAbilityID abilityId)
    {
        // A matching status buff of another EffectType leaves the ability in place. Only an
        // Ability-type buff whose MstId equals the ability id removes it.
        if (StatusBuffEffects.ContainsKey(type)
            && StatusBuffEffects[type].EffectType == StatusUtility.EffectType.Ability
            && (int)abilityId == StatusBuffEffects[type].MstId)
        {
            RemoveAbilityID(ref dict, abilityId);
        }
    }

    private void RemoveAbilityID(ref Dictionary<CharacterAttackAction, int> dict, StatusUtility.CharacterAbilityID abilityId)
    {
        var id = (int)abilityId;
        // Characters without this ability have no entry, so nothing is removed.
        if (AbilityActionDict.ContainsKey(id))
        {
            dict.Remove(AbilityActionDict[id]);
        }
    }

    /// <summary>
    /// The comparison is inclusive, so rand 0.3 against a chance of 0.75 passes, and a rand equal
    /// to the chance also passes.
    /// </summary>
    public bool CheckEquipCounterAttack(float rand)
    {
        return rand <= PermanenceCounterBuffEffect;
    }

    public bool CheckEquipIronWall(float rand)
    {
        return rand <= PermanenceIronWallBuffEffect;
    }

    /// <summary>
    /// Fails after ExecHardiness until CanHardiness is set to true again.
    /// </summary>
    public bool CheckHardiness(float rand)
    {
        return CanHardiness && rand <= HardinessBuffEffect;
    }

    public void ExecHardiness()
    {
        CanHardiness = false;
    }
}
