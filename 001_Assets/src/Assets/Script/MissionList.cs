/*
 * Sorts every mission in the master table into normal, limited-time and cleared lists when the
 * component starts, based on the user's mission records, then fills m_content with one cell per
 * mission of the tab chosen in MissionTabControl. Start must run before SwitchList or UpdateList,
 * since it creates the three lists. SwitchList destroys the current cells and rebuilds them from
 * one list. UpdateList marks a mission's reward as accepted in its list and tells the matching
 * cell. Locked missions go into no list and are never shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionList : MonoBehaviour
{
    [SerializeField]
    private GameObject m_content;

    [SerializeField]
    private GameObject m_nodePrefab;

    [SerializeField]
    private MissionConnection m_missionConnection;

    [SerializeField]
    private ShowMissionPopup m_showMissionPopup;

    private List<MissionData> m_normalMission;
    private List<MissionData> m_limitMission;
    private List<MissionData> m_clearMission;

    private void Start()
    {
        this.m_normalMission = new List<MissionData>();
        this.m_limitMission = new List<MissionData>();
        this.m_clearMission = new List<MissionData>();
        // Each master mission is classified once; MISSION_LOCK has no case below, so locked
        // missions are dropped.
        foreach (DBRecord.mstMission current in WebApi.GI().masterDataTable.mst_mission)
        {
            switch (this.checkMissionStatus(current))
            {
                case MissionStatus.MISSION_CLEARED:
                    this.addMissionData(ref this.m_clearMission, current);
                    break;
                case MissionStatus.MISSION_LIMITED:
                    this.addMissionData(ref this.m_limitMission, current);
                    break;
                case MissionStatus.MISSION_NORMAL:
                    this.addMissionData(ref this.m_normalMission, current);
                    break;
            }
        }
        // Only the normal and limited lists are sorted; the cleared list keeps master table order.
        this.m_normalMission.Sort(new Comparison<MissionData>(MissionList.Sort));
        this.m_limitMission.Sort(new Comparison<MissionData>(MissionList.Sort));
        // The tab value is cast to int, and 0, 1 and 2 pick the normal, limited and cleared lists
        // in SwitchList.
        this.SwitchList((int)MissionTabControl._tabType);
    }


    public void SwitchList(int type)
    {
        // Any other value matches no case, so the existing cells are left as they are.
        switch (type)
        {
            case 0:
                this.createMissionList(ref this.m_normalMission);
                break;
            case 1:
                this.createMissionList(ref this.m_limitMission);
                break;
            case 2:
                this.createMissionList(ref this.m_clearMission);
                break;
        }
    }

    /// <summary>
    /// Searches the normal list, then the limited list; the cleared list is not searched, and an
    /// unknown id changes nothing.
    /// </summary>
    public void UpdateList(int mstMissionId)
    {
        int index = -1;
        if ((index = this.m_normalMission.FindIndex((MissionData data)=> {
            return data.mstMissionId == mstMissionId;
        })) != -1)
        {
            this.UpdateList(index, ref this.m_normalMission);
        }
        else if ((index = this.m_limitMission.FindIndex((MissionData data) => {
            return data.mstMissionId == mstMissionId;
        })) != -1)
        {
            this.UpdateList(index, ref this.m_limitMission);
        }
    }

    /// <summary>
    /// The list index is reused as the child index of m_content, so the cells must have been built
    /// from this same list in the same order.
    /// </summary>
    private void UpdateList(int index, ref List<MissionData> list)
    {
        // MissionData is a struct, so the change is made on a copy and written back; without the
        // assignment below the list would keep isAccept false.
        MissionData val = list[index];
        val.isAccept = true;
        list[index] = val;
        MissionCellControl component = this.m_content.transform.GetChild(index).GetComponent<MissionCellControl>();
        component.takeReward();
    }

    /// <summary>
    /// Orders cleared missions first, then new ones, then by ascending id. Example: cleared id 5
    /// against uncleared id 3 gives -1, so 5 comes first; two plain missions 7 and 3 give 7 - 3 =
    /// 4, so 3 comes first.
    /// </summary>
    private static int Sort(MissionData x, MissionData y)
    {
        if (x.isClear && !y.isClear)
        {
            return -1;
        }
        if (!x.isClear && y.isClear)
        {
            return 1;
        }
        if (x.isNew && !y.isNew)
        {
            return -1;
        }
        if (!x.isNew && y.isNew)
        {
            return 1;
        }
        return x.mstMissionId - y.mstMissionId;
    }

    private void RemoveChildAll(Transform form)
    {
        int childCount = form.childCount;
        // Walks from the last child down to index 0.
        for (int i = childCount - 1; i >= 0; i--)
        {
            RectTransform rectTransform = form.GetChild(i) as RectTransform;
            UnityEngine.Object.Destroy(rectTransform.gameObject);
        }
    }

    private void createMissionList(ref List<MissionData> list)
    {
        RectTransform component = this.m_content.GetComponent<RectTransform>();
        this.RemoveChildAll(component);
        foreach (MissionData current in list)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(this.m_nodePrefab) as GameObject;
            gameObject.transform.SetParent(component);
            // The new cell copies the content object's scale after it is parented.
            gameObject.transform.localScale = gameObject.transform.parent.localScale;
            DBRecord.mstSetItem[] array = WebApiUtility.getMissionSetItemArray(current.mstMissionId);
            MissionCellControl component2 = gameObject.GetComponent<MissionCellControl>();
            component2.missionConnection = this.m_missionConnection;
            component2.setParam(current, ref array);
            // component2 is declared inside the loop, so each button's listener opens the popup
            // for its own cell's mission.
            component2.GetComponent<ScrollUiButton>().onClick.AddListener(() => this.m_showMissionPopup.SetPopup(true, component2.missionId));
        }
    }

    private MissionData generateMissionData(DBRecord.mstMission mission)
    {
        MissionData result = new MissionData(mission);
        DBRecord.trnUserMission trnUserMission = WebApiUtility.getTrnUserMission(mission.id);
        // Without a user record, all three flags keep the false values set by the constructor.
        if (trnUserMission != null)
        {
            result.isClear = (1 == trnUserMission.clear_flg);
            result.isAccept = (1 == trnUserMission.accept_flg);
            result.isNew = (1 == trnUserMission.new_flg);
        }
        return result;
    }

    private void addMissionData(ref List<MissionData> list, DBRecord.mstMission mission)
    {
        MissionData item = this.generateMissionData(mission);
        list.Add(item);
    }

    public struct MissionData
    {
        public int mstMissionId;
        public bool isClear;
        public bool isAccept;
        public bool isNew;
        public string title;
        public string description;
        public bool isLimiteMission;
        public DateTime start;
        public DateTime end;
        public MissionData(DBRecord.mstMission mission)
        {
            this.mstMissionId = mission.id;
            this.isClear = false;
            this.isAccept = false;
            this.isNew = false;
            this.title = mission.name;
            this.description = mission.comment;
            this.isLimiteMission = (0 != mission.limited_flg);
            // ParseExact with a null provider uses the current culture and throws if the text does
            // not match DATETIME_FORMAT.
            this.start = DateTime.ParseExact(mission.start_datetime, MissionCellControl.DATETIME_FORMAT, null);
            this.end = DateTime.ParseExact(mission.end_datetime, MissionCellControl.DATETIME_FORMAT, null);
        }
    }

    private enum MissionStatus
    {
        MISSION_LOCK,
        MISSION_CLEARED,
        MISSION_LIMITED,
        MISSION_NORMAL
    }

    private MissionStatus checkMissionStatus(DBRecord.mstMission mstMission)
    {
        // A nonzero unlock_id names a prerequisite mission, and this mission stays locked until
        // that one has a record with a nonzero clear_flg.
        if (mstMission.unlock_id != 0)
        {
            DBRecord.trnUserMission trnUserMission = WebApiUtility.getTrnUserMission(mstMission.unlock_id);
            if (trnUserMission == null || trnUserMission.clear_flg == 0)
            {
                return MissionStatus.MISSION_LOCK;
            }
        }
        DBRecord.trnUserMission trnUserMission2 = WebApiUtility.getTrnUserMission(mstMission.id);
        // A mission counts as cleared only when it is both cleared and accepted; a cleared but
        // unaccepted mission falls through to the limited or normal list, where its reward can
        // still be taken.
        if (trnUserMission2 != null && trnUserMission2.clear_flg == 1 && trnUserMission2.accept_flg == 1)
        {
            return MissionStatus.MISSION_CLEARED;
        }
        bool flag = MissionCellControl.checkLimitMission(mstMission);
        if (flag)
        {
            DateTime d;
            DateTime d2;
            DateTime nowSyncTimeServer = WebApi.GI().nowSyncTimeServer;
            // A failed TryParse leaves DateTime.MinValue, which passes the start check but fails
            // the end check below.
            DateTime.TryParse(mstMission.start_datetime, out d);
            DateTime.TryParse(mstMission.end_datetime, out d2);
            // Both ends of the window are inclusive, compared against the server-synced time.
            if (d <= nowSyncTimeServer && d2 >= nowSyncTimeServer)
            {
                return MissionStatus.MISSION_LIMITED;
            }
            // A limited mission outside its window is treated as locked and is not listed.
            return MissionStatus.MISSION_LOCK;
        }
        return MissionStatus.MISSION_NORMAL;
    }
}
