/*
 * Event data that carries a list of quest log entries, stored as the reference given.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// クエストログ追加イベントの引数
/// </summary>
public class LogInclEventArgs : EventArgs
{
    public LogInclEventArgs(List<QuestLog> questLogs)
    {
        QuestLogs = questLogs;
    }

    public List<QuestLog> QuestLogs { get; private set; }
}
