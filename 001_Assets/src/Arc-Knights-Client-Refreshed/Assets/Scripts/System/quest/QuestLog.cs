/*
 * A serializable record of one quest-progress step that pairs an action type and talk state with
 * the message shown on the board and a character's spoken line. A new record starts from fixed
 * start-of-quest defaults.
 */
using System;
using UnityEngine;

/// <summary>
/// クエスト進行ログ？
/// </summary>
[System.Serializable]
public class QuestLog
{
    public QuestLog()
    {
        Type = ActionType.Start;
        State = TalkState.None;
        LogMessage = "クエスト開始";
        CharacterId = 1;
        CharacterMessageId = 4;
        CharacterMessage = "がんばります！";
        // Feeling is readonly and only this constructor assigns it, so every record has a Feeling
        // of 1.
        Feeling = 1;
    }

    /// <summary>
    /// Chaining to the parameterless constructor sets every default first, so only Type differs.
    /// </summary>
    public QuestLog(ActionType type)
        : this()
    {
        Type = type;
    }

    public ActionType Type { get; set; }

    public TalkState State { get; set; }

    public DateTime ElapsedTime { get; set; }

    public int CharacterId { get; set; }

    /// <summary>
    /// The setter is private, and nothing shown here reassigns it, so the value stays at 4.
    /// </summary>
    public int CharacterMessageId { get; private set; }

    public DBRecord.mstCharaMsg MstCharaMessage { get; set; }

    /// <summary>
    /// キャラクターのセリフ
    /// </summary>
    public string CharacterMessage;

    /// <summary>
    /// ボードに書いてあるメッセージ
    /// </summary>
    public string LogMessage;

    /// <summary>
    /// キャラクターの気分。
    /// </summary>
    public readonly int Feeling;

    private ActionType _eventType;
}
