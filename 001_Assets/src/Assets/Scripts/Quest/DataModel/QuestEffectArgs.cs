/*
 * Event data for a quest presentation effect: an EffectType plus at most one payload, chosen by
 * the constructor overload. Payload properties the overload does not set keep their default of 0
 * or null. QuestEffectController.OnQuestEffect reads TreasureColor for the two treasure kinds,
 * TrapEffectArgs for EncountTrap, PassingFriendData for EncountPassing and SkillCutInArgs for
 * SkillCutIn. Effect and TreasureColor can only be set here.
 */
using System;


/// <summary>
/// クエストの演出の引数
/// </summary>
public class QuestEffectArgs : EventArgs
{
    public enum EffectType
    {
        /// <summary>
        /// 宝箱
        /// </summary>
        EncountTreasure,
        /// <summary>
        /// エネミーからの宝
        /// </summary>
        EnemyTreasure,
        /// <summary>
        /// 罠
        /// </summary>
        EncountTrap,
        /// <summary>
        /// ゆうしゃぶフレンド
        /// </summary>
        EncountPassing,
        /// <summary>
        /// スキルを使った場合のカットインイベント
        /// </summary>
        SkillCutIn,
        /// <summary>
        /// 終了確認
        /// </summary>
        FinishCheck,
        /// <summary>
        /// クエストログの反映
        /// </summary>
        QuestLogUpdate
    }

    public EffectType Effect { get; private set; }
    public int TreasureColor { get; private set; }
    public Quest.TrapEffectArgs TrapEffectArgs { get; set; }
    public YushabuFriendData PassingFriendData { get; set; }
    public SkillCutIn.Args SkillCutInArgs { get; set; }

    /// <summary>
    /// Every other overload chains here, so Effect is set before the payload.
    /// </summary>
    public QuestEffectArgs(EffectType effect)
    {
        Effect = effect;
    }

    public QuestEffectArgs(EffectType effect, int treasureColor)
        : this(effect)
    {
        TreasureColor = treasureColor;
    }

    public QuestEffectArgs(EffectType effect, Quest.TrapEffectArgs trapEffectArgs)
        : this(effect)
    {
        TrapEffectArgs = trapEffectArgs;
    }

    public QuestEffectArgs(EffectType effect, YushabuFriendData friendData)
        : this(effect)
    {
        PassingFriendData = friendData;
    }

    public QuestEffectArgs(EffectType effect, SkillCutIn.Args cutinArgs)
        : this(effect)
    {
        SkillCutInArgs = cutinArgs;
    }
}
