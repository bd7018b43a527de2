/*
 * Lazily created plain singleton that holds two badge counters and computes three more on demand.
 * These are new stills from a save file, cleared but unaccepted missions, and presents already
 * open and not yet accepted. HomeMenuBatchSetup reads all five.
 */
using System.Collections.Generic;
using System;

public class HomeBadgeNotificateManager
{
    private static HomeBadgeNotificateManager m_instance;

    /// <summary>
    /// Plain public counters; HomeMenuBatchSetup polls them every frame and redraws when they
    /// change.
    /// </summary>
    public int informationNum = 0;
    public int friendNum = 0;


    public static HomeBadgeNotificateManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new HomeBadgeNotificateManager();
            }
            return m_instance;
        }
    }

    public int GetNewStillCount()
    {
        string savepath = SaveFileManager.getSavePath(SaveFileManager.FILENAME_NEW_STILL);
        string text = SaveFileManager.load( savepath );
        if( string.IsNullOrEmpty( text ) ) {
            return 0;
        }

        int cnt = 0;

        // The save file holds a JSON object of name to flag; only entries equal to 1 count, so
        // {"a":1,"b":0} gives 1.
        Dictionary<string, int> dictionary = LitJson.JsonMapper.ToObject<Dictionary<string, int>>( text );
        foreach( var model in dictionary ) {
            if( model.Value == 1 ) {
                ++cnt;
            }
        }
        return cnt;
    }

    public int GetMissionReward()
    {
        int retNum = 0;
        foreach (DBRecord.trnUserMission mission in WebApi.GI().trnUserTable.trn_user_mission)
        {
            // Counts missions that are cleared but whose reward has not been accepted.
            if (mission.clear_flg == 1 && mission.accept_flg == 0) retNum++;
        }
        return retNum;
    }

    public int GetPresentCnt()
    {
        int cnt = 0;
        DateTime nowTime = WebApi.GI().nowSyncTimeServer;
        if ( WebApi.GI().trnUserTable.trn_user_present != null )
        {
            foreach ( DBRecord.trnUserPresent present in WebApi.GI().trnUserTable.trn_user_present )
            {
                DateTime openTime;
                // If parsing fails, openTime stays DateTime.MinValue, which is never later than
                // now, so such a present counts as open.
                DateTime.TryParse( present.open_datetime, out openTime );

                if ( present.accept_flg == 0 && openTime <= nowTime )
                {
                    cnt++;
                }
            }
        }

        return cnt;
    }
}
