using System;

/// <summary>
/// バトル演出イベント引数
/// </summary>
public class BattleEventArgs : EventArgs
{
    /// <summary>
    /// 演出タイプ
    /// </summary>
    public BattleEffect Effect;

    /// <summary>
    /// 攻撃を仕掛けるターゲット Enemy or ダメージを受けるParty
    /// </summary>
    public int TargetParty;

    /// <summary>
    /// ターゲットが受けるダメージ
    /// </summary>
    public int Damage;

    /// <summary>
    /// ヒットエフェクトSS
    /// </summary>
    public int HitEffectType { get; set; }

    /// <summary>
    /// 全体か
    /// </summary>
    public bool IsAll { get; set; }

    /// <summary>
    /// ダメージチップを表示するかどうか
    /// </summary>
    public bool DamageVisible { get; set; }

    /// <summary>
    /// スキルでキャラクターが回復した量
    /// </summary>
    public int HealHp { get; set; }

    /// <summary>
    /// ダメージ全体,与えたダメージ順
    /// </summary>
    public int[] Damages;

    /// <summary>
    /// 与えたExダメージ
    /// </summary>
    public int ExtraDamage;

    /// <summary>
    /// 戦闘に勝ったかどうか
    /// </summary>
    public bool IsWin { get; set; }

    /// <summary>
    /// 戦闘に負けたかどうか
    /// </summary>
    public bool IsLose { get; set; }

    /// <summary>
    /// 戦闘開始
    /// </summary>
    public void StartBattle()
    {
        // Only Effect is set; every other field keeps what earlier calls left on this instance.
        Effect = BattleEffect.Start;
    }

    /// <summary>
    /// パーティーに与えるダメージのイベント引数をセットする
    /// </summary>
    /// <param name="target"></param>
    /// <param name="hitEffectType"></param>
    /// <param name="damage"></param>
    /// <param name="isLose"></param>
    /// <param name="damageVisible"></param>
    public void SetPartyDamage(int target, int hitEffectType, int damage, bool isLose, bool damageVisible = true)
    {
        // Each setter overwrites only its own fields. Damages, IsAll, ExtraDamage and HealHp keep
        // values from earlier calls on the same instance.
        Effect = BattleEffect.PartyDamage;
        TargetParty = target;
        Damage = damage;
        HitEffectType = hitEffectType;
        DamageVisible = damageVisible;
        IsLose = isLose;
    }

    /// <summary>
    /// パーティーにダメージのイベント引数をセットする
    /// </summary>
    /// <param name="target"></param>
    /// <param name="hitEffectType"></param>
    /// <param name="damage"></param>
    /// <param name="damages"></param>
    /// <param name="isAll"></param>
    /// <param name="isLose"></param>
    public void SetPartyDamage(int target, int hitEffectType, int damage, int[] damages, bool isAll, bool isLose)
    {
        // This overload always shows the damage chip, whatever was passed before.
        SetPartyDamage(target, hitEffectType, damage, isLose, true);
        Damages = damages;
        IsAll = isAll;
    }

    /// <summary>
    /// 敵にダメージを与える
    /// </summary>
    /// <param name="charIndex"></param>
    /// <param name="weaponType"></param>
    /// <param name="damage"></param>
    /// <param name="isEnemyDead"></param>
    public void SetEnemyDamage(int charIndex, EquipFamilyType weaponType, int damage, bool isEnemyDead)
    {
        // DamageVisible is forced on for every enemy hit, and IsWin mirrors isEnemyDead.
        Effect = BattleEffect.EnemyDamage;
        TargetParty = charIndex;
        Damage = damage;
        DamageVisible = true;
        IsWin = isEnemyDead;

        switch (weaponType)
        {
            case EquipFamilyType.None:
                HitEffectType = 6; // EFFECT_TYPE_IMPACT になるため Enumのかわりに数値を入力
                break;
            case EquipFamilyType.Sword:
                HitEffectType = 0; // EFFECT_TYPE_SWORD になるため Enumのかわりに数値を入力
                break;
            case EquipFamilyType.Spear:
                HitEffectType = 1; // EFFECT_TYPE_SPEAR になるため Enumのかわりに数値を入力
                break;
            case EquipFamilyType.Gun:
                HitEffectType = 2; // EFFECT_TYPE_GUN になるため Enumのかわりに数値を入力
                break;
            case EquipFamilyType.Bow:
                HitEffectType = 3; // EFFECT_TYPE_ARROW になるため Enumのかわりに数値を入力
                break;
            case EquipFamilyType.Staff:
                HitEffectType = 4; // EFFECT_TYPE_MAGIC になるため Enumのかわりに数値を入力
                break;
            // Weapon families not listed fall through here and leave HitEffectType at its previous
            // value.
            default:
                break;
        }
    }

    /// <summary>
    /// 複数回攻撃
    /// </summary>
    /// <param name="charIndex"></param>
    /// <param name="weaponType"></param>
    /// <param name="damage"></param>
    /// <param name="damages"></param>
    /// <param name="isEnemyDead"></param>
    public void SetEnemyDamage(int charIndex, EquipFamilyType weaponType, int damage, int[] damages, bool isEnemyDead)
    {
        // Damages is set after the base call, which never clears it, so single-hit calls can leave
        // an old array behind.
        SetEnemyDamage(charIndex, weaponType, damage, isEnemyDead);
        Damages = damages;
    }

    /// <summary>
    /// ExDamageも与える
    /// </summary>
    /// <param name="charIndex"></param>
    /// <param name="weaponType"></param>
    /// <param name="damage"></param>
    /// <param name="extraDamage"></param>
    /// <param name="isEnemyDead"></param>
    /// <param name="healHp"></param>
    public void SetEnemyDamage(int charIndex, EquipFamilyType weaponType, int damage, int extraDamage, bool isEnemyDead, int healHp = 0)
    {
        // healHp defaults to 0, so calling without it still overwrites any heal amount from an
        // earlier call.
        SetEnemyDamage(charIndex, weaponType, damage, isEnemyDead);
        ExtraDamage = extraDamage;
        HealHp = healHp;
    }

    /// <summary>
    /// スキルで回復させる
    /// </summary>
    /// <param name="charIndex"></param>
    /// <param name="healHp"></param>
    public void SetSkillHeal(int charIndex, int healHp)
    {
        // Damage and the hit fields are left untouched; only the heal target and amount change.
        Effect = BattleEffect.SkillHeal;
        TargetParty = charIndex;
        HealHp = healHp;
    }

    /// <summary>
    /// スキルアクション
    /// </summary>
    /// <param name="charIndex"></param>
    public void SetSkillAction(int charIndex)
    {
        Effect = BattleEffect.SkillAction;
        TargetParty = charIndex;
    }

    /// <summary>
    /// パーティーを回復するのイベント引数をセットする
    /// </summary>
    /// <param name="charIndex"></param>
    /// <param name="healHp"></param>
    public void SetPartyHeal(int charIndex, int healHp)
    {
        // Sets the same fields as SetSkillHeal; only the Effect value differs.
        Effect = BattleEffect.PartyHeal;
        TargetParty = charIndex;
        HealHp = healHp;
    }

    /// <summary>
    /// 敵スキルアクション
    /// </summary>
    public void SetEnemySkillAction()
    {
        Effect = BattleEffect.EnemySkillAction;
    }

    /// <summary>
    /// 戦闘継続
    /// </summary>
    public void Continue()
    {
        Effect = BattleEffect.Continue;
    }
}
