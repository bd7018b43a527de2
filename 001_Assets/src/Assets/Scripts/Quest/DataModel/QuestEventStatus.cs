/*
 * Holds the elapsed time, party HP and action type passed to its constructor, as public fields.
 */
using System;

public class QuestEventStatus
{
    public TimeSpan ElapsedTimeSpan;
    public int PartyHp;
    public ActionType ActionType;

    public QuestEventStatus(TimeSpan elapsedTimeSpan, int partyHp, ActionType actionType)
    {
        ElapsedTimeSpan = elapsedTimeSpan;
        PartyHp = partyHp;
        ActionType = actionType;
    }
}
