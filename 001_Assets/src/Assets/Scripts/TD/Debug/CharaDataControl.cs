/*
 * Debug panel that shows one owned character at a time from the user table held by WebApi, with
 * its chara_info_id, character level, fureai level and six job levels with their caps, and sends
 * edited values back through WebApi.debug_chara. Start calls init, which loads the character array
 * and shows entry 0. The arrow buttons move _DataIndex through that array and redraw through
 * drawUpdate. OnPressEnter reads each input field, falling back to the displayed value when the
 * field is empty, validates it with DebugInputManager and posts the request. The request's
 * completion callback reruns init and then opens the success popup.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharaDataControl : MonoBehaviour {

	[SerializeField] private Text _Member_Id;
    [SerializeField] private Text _Character_Level;
    /// <summary>
    /// _Job_Level, _Input_Job_Level and _Job_Level_Max are indexed by job slot 0 to 5, which the
    /// switches below take from job_info_id minus one; OnPressEnter walks _Input_Job_Level and
    /// reads _Job_Level at the same index, so _Job_Level needs at least as many entries.
    /// </summary>
    [SerializeField] private Text[] _Job_Level;
    [SerializeField] private Text _Fureai_Level;

    [SerializeField] private Text _Input_Member_Id;
    [SerializeField] private Text _Input_Character_Level;
    [SerializeField] private Text[] _Input_Job_Level;
    [SerializeField] private Text _Input_Fureai_Level;

    /// <summary>
    /// Shows the number of mst_exp entries; OnPressEnter uses that same count as the upper bound
    /// for the entered character level.
    /// </summary>
    [SerializeField] private Text _Chara_Level_Max;
    [SerializeField] private Text _Fureai_Level_Max;
    [SerializeField] private Text[] _Job_Level_Max;

    [SerializeField] private DebugInputManager _DIManager;

    /// <summary>
    /// Position in _Data_Chara that is currently shown; init resets it to 0 and
    /// OnPressCharaIdChange moves it.
    /// </summary>
    private int _DataIndex;
    private DBRecord.trnUserChara[] _Data_Chara;

    /// <summary>
    /// Job rows of the shown character, rebuilt by getTrnUserJob on every init and redraw.
    /// </summary>
    private List<DBRecord.trnUserJob> _JobList;

    /// <summary>
    /// Values run from 1 to 6, so a job_info_id maps to slot id minus one: BEGINNER (1) fills slot
    /// 0, BOW (4) slot 3, CANE (6) slot 5; ids outside 1 to 6 match no case and fill no slot.
    /// </summary>
    enum JOB_LIST{
    	BEGINNER = 1,	//初心者
		SWORD,			//剣士
		SPEAR,			//騎槍兵
		BOW,			//弓兵
		GUN,			//銃兵
		CANE,	
    };

    //エラー
    private string ErrorMessage = "数値以外の入力 又は最大桁数を超えた入力をされている項目があります";
    //完了
    private string SuccessMessage = "部員操作を反映しました。";

	// Use this for initialization
	void Start () {
        init();	
	}

    private void init() {

        //APIから全キャラ取得
        if (WebApi.GI().trnUserTable == null) {
            // With no user table the labels keep their scene text, and on the first run
            // _Data_Chara stays null, so OnPressCharaIdChange returns early.
            return;
        }

        _Chara_Level_Max.text = WebApi.GI().masterDataTable.mst_exp.Length.ToString();
        _Data_Chara = WebApi.GI().trnUserTable.trn_user_chara;
        _DataIndex = 0;


        if (_Data_Chara != null) {
            //Job情報一斉取得
            getTrnUserJob(_Data_Chara[0].id);

            _Member_Id.text = _Data_Chara[0].chara_info_id.ToString();
            _Input_Member_Id.text = _Data_Chara[0].chara_info_id.ToString();
            _Character_Level.text = _Data_Chara[0].chara_level.ToString();

            DBRecord.trnUserFureai fureai = WebApiUtility.getTrnUserFureai(_Data_Chara[0].chara_info_id);
            _Fureai_Level.text = fureai.fureai_level.ToString();

            // A slot with no job row for this character keeps whatever text it already had.
            for (int i = 0; i < _JobList.Count; i++) {
                switch ((JOB_LIST)_JobList[i].job_info_id) {
                    case JOB_LIST.BEGINNER:
                        _Job_Level[0].text = _JobList[i].job_level.ToString();
                        _Job_Level_Max[0].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                        break;
                    case JOB_LIST.SWORD:
                        _Job_Level[1].text = _JobList[i].job_level.ToString();
                        _Job_Level_Max[1].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                        break;
                    case JOB_LIST.SPEAR:
                        _Job_Level[2].text = _JobList[i].job_level.ToString();
                        _Job_Level_Max[2].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                        break;
                    case JOB_LIST.BOW:
                        _Job_Level[3].text = _JobList[i].job_level.ToString();
                        _Job_Level_Max[3].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                        break;
                    case JOB_LIST.GUN:
                        _Job_Level[4].text = _JobList[i].job_level.ToString();
                        _Job_Level_Max[4].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                        break;
                    case JOB_LIST.CANE:
                        _Job_Level[5].text = _JobList[i].job_level.ToString();
                        _Job_Level_Max[5].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                        break;
                }
            }
        }
        else {
        }
        return;
    }

    private void getTrnUserJob(int id) {
        _JobList = new List<DBRecord.trnUserJob>();
        for (int i = 0; i < WebApi.GI().trnUserTable.trn_user_job.Length; i++) {
            if (id == WebApi.GI().trnUserTable.trn_user_job[i].chara_data_id) {
                _JobList.Add(WebApi.GI().trnUserTable.trn_user_job[i]);
            }
        }
    }

    //引数はボタンで渡す indexはキャラ切り替え用
    public void OnPressCharaIdChange(int index) {
        if(_Data_Chara == null) {
            return;
        }

        int Data = 0;

        //indexの長さを超えた時
        if (_DataIndex + index > _Data_Chara.Length - 1) {
            _DataIndex = 0;
            Data = _Data_Chara[_DataIndex].chara_info_id;
        }
        else if (_DataIndex + index < 0) {
            _DataIndex = _Data_Chara.Length - 1;
            Data = _Data_Chara[_DataIndex].chara_info_id; 
        }
        else {
            Data = _Data_Chara[_DataIndex + index].chara_info_id;
            _DataIndex = _DataIndex + index;
        }
        // drawUpdate receives the chara_info_id, not the position, and finds the position again by
        // scanning.
        drawUpdate(Data);
    }

    /// <summary>
    /// The scan keeps the last position whose chara_info_id matches, or 0 if none does, then
    /// reloads the jobs and fills the same labels that init fills.
    /// </summary>
    private void drawUpdate(int charaId) {
        _Input_Member_Id.text = charaId.ToString();
        _Member_Id.text = charaId.ToString();
        int index = 0;
        for (int i = 0; i < _Data_Chara.Length; i++) {
            if (charaId == _Data_Chara[i].chara_info_id) {
                index = i;
            }
        }

        getTrnUserJob(_Data_Chara[index].id);
        _Character_Level.text = _Data_Chara[index].chara_level.ToString();
        DBRecord.trnUserFureai fureai = WebApiUtility.getTrnUserFureai(_Data_Chara[index].chara_info_id);
        _Fureai_Level.text = fureai.fureai_level.ToString();

        for (int i = 0; i < _JobList.Count; i++) {
            switch ((JOB_LIST)_JobList[i].job_info_id) {
                case JOB_LIST.BEGINNER:
                    _Job_Level[0].text = _JobList[i].job_level.ToString();
                    _Job_Level_Max[0].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                    break;
                case JOB_LIST.SWORD:
                    _Job_Level[1].text = _JobList[i].job_level.ToString();
                    _Job_Level_Max[1].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                    break;
                case JOB_LIST.SPEAR:
                    _Job_Level[2].text = _JobList[i].job_level.ToString();
                    _Job_Level_Max[2].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                    break;
                case JOB_LIST.BOW:
                    _Job_Level[3].text = _JobList[i].job_level.ToString();
                    _Job_Level_Max[3].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                    break;
                case JOB_LIST.GUN:
                    _Job_Level[4].text = _JobList[i].job_level.ToString();
                    _Job_Level_Max[4].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                    break;
                case JOB_LIST.CANE:
                    _Job_Level[5].text = _JobList[i].job_level.ToString();
                    _Job_Level_Max[5].text = getMstJobMaxLevel(_JobList[i].job_info_id);
                    break;
            }
        }

    }

    /// <summary>
    /// Each value comes from its input field, or from the displayed label when the field is empty,
    /// and must pass tryParse with the given digit limit; the first failure shows the error popup
    /// and stops before any request is sent.
    /// </summary>
    public void OnPressEnter() {
        int debugCharaId = 0;
        int debugCharaLevel = 0;
        // These starting values survive only in slots beyond _Input_Job_Level.Length; each input
        // slot overwrites its own entry.
        int[] debugJobLevel = { 1, 2, 3, 4, 5, 6 };
        int debugFureaiLevel = 0;

        //キャラID取得
        string tempMember = _Input_Member_Id.text;
        if (tempMember.Length.Equals(0)) {
            tempMember = _Member_Id.text;
        }
        if (_DIManager.errorCheck(_DIManager.tryParse(tempMember, 2))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }
        debugCharaId = _DIManager.tryParse(tempMember, 2);

        //キャラLv取得
        string tempCharaLevel = _Input_Character_Level.text;
        if (tempCharaLevel.Length.Equals(0)) {
            tempCharaLevel = _Character_Level.text;
        }
        if (_DIManager.errorCheck(_DIManager.tryParse(tempCharaLevel, 3))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }

        debugCharaLevel = _DIManager.tryParse(tempCharaLevel, 3);
        int maxCharaLV = WebApi.GI().masterDataTable.mst_exp.Length;

        //最大値を超えた時
        if (maxCharaLV < debugCharaLevel) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }

        //ジョブLv取得
        for (int i = 0; i < _Input_Job_Level.Length; i++) {
            string tempJobLevel = _Input_Job_Level[i].text;
            if (tempJobLevel.Length.Equals(0)) {
                tempJobLevel = _Job_Level[i].text;
            }
            debugJobLevel[i] = _DIManager.tryParse(tempJobLevel, 2);
        }

        //サポートレベル取得
        string tempFureaiLevel = _Input_Fureai_Level.text;
        if (tempFureaiLevel.Length.Equals(0)) {
            tempFureaiLevel = _Fureai_Level.text;
        }
        if (_DIManager.errorCheck(_DIManager.tryParse(tempFureaiLevel, 2))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }
        debugFureaiLevel = _DIManager.tryParse(tempFureaiLevel, 2);

        connectDebugChara(debugCharaId, debugCharaLevel, debugJobLevel, debugFureaiLevel);
    }

    private void connectDebugChara(int charaId, int charaLevel, int[] jobLevel, int fureaiLevel) {
        // On completion init reads WebApi's tables again and returns the view to the first
        // character, then the success popup opens.
        WebApi.GI().debug_chara(() => {
            init();
            _DIManager.successPopUp(SuccessMessage);
            return;

        }, charaId, charaLevel, jobLevel, fureaiLevel);
    }

    /// <summary>
    /// Linear search of mst_job by id that returns the first match's max_level as text, or "99"
    /// when no row matches.
    /// </summary>
    private string getMstJobMaxLevel(int jobID) {
        string ret = "99";
        DBRecord.mstJob[] mstJob = WebApi.GI().masterDataTable.mst_job;
        for (int i = 0; i < mstJob.Length; i++) {
            if (mstJob[i].id == jobID) {
                return mstJob[i].max_level.ToString();
            }
        }
        return ret;
    }
}
