/// <summary>
/// Gathers review flags for a quest run: whether an enemy attack or a trap took more than a quarter
/// of party HP, and whether the leader's attack or speed falls short against the boss. The update
/// methods and SetupBoss only ever turn flags on. IsTimeUp is set only through its setter.
/// </summary>
public class QuestReviewStatus
{
    /// <summary>
    /// エネミーに4分の1以上のダメージをくらったかどうか true ＝くらった
    /// </summary>
    public bool IsEnemyDamage { get; set; }

    /// <summary>
    /// 罠に4分の1以上のダメージをくらったかどうか true ＝くらった
    /// </summary>
    public bool IsTrapDamage { get; set; }

    /// <summary>
    /// 残り時間が30分以下かどうか true ＝30分以下
    /// </summary>
    public bool IsTimeUp { get; set; }


    /// <summary>
    /// リーダーのATKが敵のDEFの125%未満かどうか true＝125%未満
    /// </summary>
    public bool IsLowAttack { get; set; }

    /// <summary>
    /// リーダーのSPDが敵のSPDの75%未満かどうか true＝75%未満
    /// </summary>
    public bool IsLowSpeed { get; set; }

    public void UpdateEnemyDamage(int damage, int partyTotalHp)
    {
        // The test is strictly above 0.25: with 1000 total HP, 250 damage leaves the flag off and
        // 251 sets it.
        if (!IsEnemyDamage && (float)damage / (float)partyTotalHp > 0.25f)
        {
            IsEnemyDamage = true;
        }
    }

    public void UpdateTrapDamage(int damage, int partyTotalHp)
    {
        if (!IsTrapDamage && (float)damage / (float)partyTotalHp > 0.25f)
        {
            IsTrapDamage = true;
        }
    }

    public void SetupBoss(Character leaderCharacter, QuaviRex.DataModel.Master.Enemy bossEnemy)
    {
        // A zero boss stat skips its check. For example, attack 120 against defence 100 gives 1.2,
        // below 1.25, so IsLowAttack is set.
        if (0 != bossEnemy.Defence && leaderCharacter.Attack / (float)bossEnemy.Defence < 1.25f)
        {
            IsLowAttack = true;
        }

        if (0 != bossEnemy.Speed && leaderCharacter.Speed / (float)bossEnemy.Speed < 0.75f)
        {
            IsLowSpeed = true;
        }
    }
}
