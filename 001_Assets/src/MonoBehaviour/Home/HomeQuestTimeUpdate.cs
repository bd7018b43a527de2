/*
 * Progress label for a normal or multi quest. After setFinishTime activates it, each Update reads
 * the matching quest and shows its action progress in steps of 10%. Once the quest is gone or
 * finished, it shows "完了", calls the stored callback once and deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using DBRecord;
using System;

public class HomeQuestTimeUpdate : MonoBehaviour {

    [SerializeField]
    QuestType m_questType;

    [SerializeField]
    private Text m_text;

    private System.Action m_callback;

    private bool m_activate;

    private enum QuestType {
        NORMAL,
        MULTI
    }

	// Use this for initialization
	public void setFinishTime ( DateTime time ,System.Action callback) {
        m_callback = callback;
        m_activate = true;
	}

    void Update()
    {
        if( !m_activate ) return;
        updateTimer();
    }

    private void updateTimer()
    {
        Quest quest = QuestManager.ActiveQuest;

        if ( m_questType == QuestType.MULTI ) {
            quest = QuestManager.MultiQuest;
        }
       
            
        if ( quest != null && ( !quest.Finished ) ) {
            DateTime FinishTime = quest.EndTime;
            TimeSpan diffTime = FinishTime - WebApi.GI().nowSyncTimeServer;

            if ( 0 < diffTime.Milliseconds ) {
                float progress = ( float )quest.FinishedActionCount / ( float )quest.MstDungeon.action_count;
                progress = Mathf.Clamp( progress, 0.0f, 1.0f );

                // Progress is floored to tens: 7 of 20 actions gives 0.35, then 3, then "30%".
                int val = ( int )( progress * 10.0f ) * 10;

                m_text.text = val.ToString() + "%";
            }
        } else {
            m_text.text = "完了";

            // Called once because m_activate is cleared right after; the callback must not be
            // null.
            m_callback();
            m_activate = false;
        }

    }

}
