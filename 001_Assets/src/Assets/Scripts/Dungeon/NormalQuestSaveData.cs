/*
 * Carries the met-user map for saved quest state; the empty constructor leaves MeetUsers null.
 */
using System.Collections.Generic;

public class NormalQuestSaveData
{
  public Dictionary<string, YushabuFriendData[]> MeetUsers;

  public NormalQuestSaveData()
  {
  }

  public NormalQuestSaveData(Dictionary<string, YushabuFriendData[]> meetUsers)
  {
    this.MeetUsers = meetUsers;
  }
}
