/*
 * Fills a player profile screen from the cached user and master tables and wires up name and
 * comment editing. Start calls Init once, which reads the first record of each user table and
 * writes the id, name, comment and rank text. It then computes four completion gauges for stills,
 * equipment, characters and jobs, each a ratio of owned progress to a master-data maximum, and
 * stacks them into gradeGauges as running sums. Finally it adds listeners that copy the shown text
 * into the edit popups and, on confirm, send the change to the server. The change is applied only
 * when the reply carries no nonzero ErrorCode.
 */
using UnityEngine;
using UnityEngine.UI;

using DBRecord;
using LitJson;

public class InitCoachInfodetail : MonoBehaviour {
	/// <summary>
	/// Per-still limit-break cap; the still gauge's maximum is the master still count times this.
	/// </summary>
	private const int LIMIT_BREAK_MAX = 99;
	/// <summary>
	/// Per-character level cap; the character gauge's maximum is this times the number of owned
	/// characters.
	/// </summary>
	private const int CHARA_LEVEL_MAX = 99;

	[SerializeField] private InputField userNameInPopup;
	[SerializeField] private InputField commentInPopup;
	[SerializeField] private Button userNameButton;
	[SerializeField] private Button commentButton;
	[SerializeField] private Button userNameConfirmButton;
	[SerializeField] private Button commentConfirmButton;
	[SerializeField] private PopupController namePopupController;
	[SerializeField] private PopupController commentPopupController;

	[SerializeField] private Text userId;
	[SerializeField] private Text userName;
	[SerializeField] private Text comment;
	[SerializeField] private Image gradeIcon;
	[SerializeField] private Text currentGrade;
	[SerializeField] private Text nextGrade;
	[SerializeField] private Image nextGradeImage;
	[SerializeField] private Image[] gradeGauges;
	[SerializeField] private Image nextGradeMark;

	[SerializeField] private Text stillNum;
	[SerializeField] private Text stillLimitBreakNum;
	[SerializeField] private Image stillGauge;

	[SerializeField] private Text equipmentLevel;
	[SerializeField] private Text equipmentLimitBreakNum;
	[SerializeField] private Image equipmentGauge;

	[SerializeField] private Text[] charaNames;
	[SerializeField] private Text[] charaLevels;
	[SerializeField] private Image charaGauge;

	[SerializeField] private Text[] jobLevels;
	[SerializeField] private Image jobGauge;

	[SerializeField] private Text[] etcRecord;

	[SerializeField]
	private InitPopup popupMng;
	[SerializeField]
	private GameObject popup;

	void Start () {
		Init ();
	}

	private void Init(){
		// Number of rank entries; a player rank at or above this has no next rank to show.
		int playerRankLength = WebApi.GI().masterDataTable.mst_rank.Length;

		//ユーザー情報
		DBRecord.trnUserPlayer userPlayer = WebApi.GI().trnUserTable.trn_user_player[0];
		// Only index 0 of each user table is read, so these arrays must hold at least one record.
		DBRecord.trnUserCoach userCoach = WebApi.GI().trnUserTable.trn_user_coach [0];
		DBRecord.trnUserStillSet userStillSet = WebApi.GI().trnUserTable.trn_user_still_set[0];
		DBRecord.trnUserParty userLeader = WebApi.GI().trnUserTable.trn_user_party[0];
		DBRecord.trnUserRecord userRecord = WebApi.GI().trnUserTable.trn_user_record[0];



		userId.text = userRecord.player_data_id.ToString();
		userName.text = userPlayer.name.ToString();
		comment.text = userPlayer.comment.ToString();
		// The sprite path is derived from the numeric player rank through GameData.
		gradeIcon.sprite = Resources.Load<Sprite>(GameData.GetGradePath(userPlayer.player_rank));
		currentGrade.text = GetRank(userPlayer.player_rank, userPlayer.fame);
		// Rank r's own entry is mst_rank[r-1] (see GetRank) and the next rank's entry is
		// mst_rank[r]. When r reaches the table length, the next entry does not exist and the
		// next-rank display is hidden instead. Example: with 10 entries, rank 10 hides it and rank
		// 9 shows the 10th entry.
		if(playerRankLength <= userPlayer.player_rank){
			hideNextRank();
		}else{
			nextGrade.text = GetNextRank(userPlayer.player_rank);
			int nextFame = WebApi.GI().masterDataTable.mst_rank [userPlayer.player_rank].fame;
		}

		int userStillLength = 0;
		int userStillLimitNum = 0;
		// The owned-still table may be null when nothing is owned, and the count then stays 0.
		if (WebApi.GI ().trnUserTable.trn_user_still != null) {
			userStillLength = WebApi.GI ().trnUserTable.trn_user_still.Length;
		}
		int stillLength = WebApi.GI ().masterDataTable.mst_still.Length;
		// Maximum still progress means owning every master still plus maxing each one's limit
		// breaks.
		int limitStillMax = stillLength * LIMIT_BREAK_MAX;
		for(int i = 0; i < userStillLength; i++){
			userStillLimitNum += WebApi.GI ().trnUserTable.trn_user_still [i].limit_num;
		}
		stillNum.text = userStillLength + "";
		stillLimitBreakNum.text = userStillLimitNum + "";
		float stillRate = 0f;
		// Example: 120 master stills give a maximum of 120 + 120*99 = 12000, and owning 30 with 60
		// total limit breaks gives 90/12000 = 0.0075. The guard leaves the rate at 0 when nothing
		// is owned.
		if ((userStillLength + userStillLimitNum) != 0) {
			stillRate = (float)(userStillLength + userStillLimitNum) / (float)(stillLength + limitStillMax);
		}
		stillGauge.fillAmount = stillRate;

		int userEquipmentLength = 0;
		int nowEquipmentLevelSum = 0;
		// The equipment maximum sums max_lv and limit_max over every master equip, not just the
		// owned ones.
		int maxEquipMax = 0;
		int userlimitBreakeMax = 0;
		int maxLimitBreakMax = 0;
		if (WebApi.GI ().trnUserTable.trn_user_equip != null) {
			userEquipmentLength = WebApi.GI ().trnUserTable.trn_user_equip.Length;
		}
		int equipmentLength = WebApi.GI ().masterDataTable.mst_equip.Length;

		for(int i = 0; i < userEquipmentLength; i++){
			DBRecord.trnUserEquip userEquip = WebApi.GI ().trnUserTable.trn_user_equip [i];
			nowEquipmentLevelSum += userEquip.equipment_lv;
			userlimitBreakeMax += userEquip.limit_num;
		}
		for (int i = 0; i < equipmentLength; i++) {
			DBRecord.mstEquip equipment = WebApi.GI ().masterDataTable.mst_equip [i];
			maxEquipMax += equipment.max_lv;
			maxLimitBreakMax += equipment.limit_max;
		}
		equipmentLevel.text = nowEquipmentLevelSum.ToString();
		equipmentLimitBreakNum.text = userlimitBreakeMax.ToString();
		// Example: owned levels summing to 40 with 5 limit breaks, against master sums of 400 and
		// 50, give 45/450 = 0.1.
		float rateEquipment = (float)(nowEquipmentLevelSum + userlimitBreakeMax) / (float)(maxEquipMax + maxLimitBreakMax);
		equipmentGauge.fillAmount = rateEquipment;

		// charaLevels needs at least as many labels as owned characters, because character i
		// writes label i.
		int charaLength = WebApi.GI ().trnUserTable.trn_user_chara.Length;
		int charaNowLevel = 0;
		// Example: 5 characters give a maximum of 495, and levels summing to 99 fill the gauge to
		// 0.2.
		int charaMaxLevel = CHARA_LEVEL_MAX * charaLength;
		for(int i = 0; i < charaLength; i++){
			DBRecord.trnUserChara chara = WebApi.GI ().trnUserTable.trn_user_chara [i];
			charaLevels [i].text = "Lv." + chara.chara_level;
			charaNowLevel += chara.chara_level;
		}
		charaGauge.fillAmount = (float)charaNowLevel / (float)charaMaxLevel;

		int jobLength = WebApi.GI ().masterDataTable.mst_job.Length;
		int userJobLength = WebApi.GI ().trnUserTable.trn_user_job.Length;
		// Each of the six job types caps at 10 levels per owned character, so 5 characters allow
		// 50 per type and 300 in total.
		int jobMaxLevelEachJob = 10 * charaLength;
		int sixDistance = 0;
		int injection = 0;
		int impact = 0;
		int triction = 0;
		int bunt = 0;
		int command = 0;
		for(int i = 0; i < userJobLength; i++){
			DBRecord.trnUserJob job = WebApi.GI ().trnUserTable.trn_user_job [i];
			// Levels are summed per job type across all characters; a job id that matches none of
			// the six JOB_TYPE values is ignored.
			switch(job.job_info_id){
			case (int)JOB_TYPE.COMMAND:
				command += job.job_level;
				break;
			case (int)JOB_TYPE.INJECTION:
				injection += job.job_level;
				break;
			case (int)JOB_TYPE.IMPACT:
				impact += job.job_level;
				break;
			case (int)JOB_TYPE.TRICTION:
				triction += job.job_level;
				break;
			case (int)JOB_TYPE.BUNT:
				bunt += job.job_level;
				break;
			case (int)JOB_TYPE.SIX_DIS:
				sixDistance += job.job_level;
				break;
			}
		}
		// Labels are indexed by JOB_TYPE_ORDER, a separate enum from the JOB_TYPE ids matched
		// above.
		jobLevels [(int)JOB_TYPE_ORDER.INJECTION].text = injection.ToString ();
		jobLevels [(int)JOB_TYPE_ORDER.IMPACT].text = impact.ToString ();
		jobLevels [(int)JOB_TYPE_ORDER.TRICTION].text =  triction.ToString ();
		jobLevels [(int)JOB_TYPE_ORDER.BUNT].text = bunt.ToString ();
		jobLevels [(int)JOB_TYPE_ORDER.SIX_DIS].text = sixDistance.ToString ();
		jobLevels [(int)JOB_TYPE_ORDER.COMMAND].text = command.ToString ();

		int jobNowLevel = injection + impact + triction + bunt + sixDistance + command;
		int jobMaxLevel = jobMaxLevelEachJob * 6;
		float jobRate = (float)jobNowLevel / (float)jobMaxLevel;
		jobGauge.fillAmount = jobRate;

		// The grade gauges are stacked: each one holds its own share plus the sum of those before
		// it, so layered images show the four shares end to end. Example: still 0.1, equipment
		// 0.2, chara 0.3 and job 0.1 give 0.1, 0.3, 0.6 and 0.7. Image clamps fillAmount to 0..1,
		// so a sum above 1 shows as full.
		gradeGauges [(int)GRADE_POSITION.STILL].fillAmount = stillGauge.fillAmount;
		gradeGauges [(int)GRADE_POSITION.EQUIPMENT].fillAmount = gradeGauges[(int)GRADE_POSITION.STILL].fillAmount + equipmentGauge.fillAmount;
		gradeGauges [(int)GRADE_POSITION.CHARA].fillAmount = gradeGauges[(int)GRADE_POSITION.EQUIPMENT].fillAmount + charaGauge.fillAmount;
		gradeGauges [(int)GRADE_POSITION.JOB].fillAmount = gradeGauges[(int)GRADE_POSITION.CHARA].fillAmount + jobGauge.fillAmount;

		// The two login counts are suffixed with the day unit; the other records are shown as
		// plain numbers.
		etcRecord [(int)ETC_RECORD.CONTINUE_LOGIN].text = userPlayer.continue_login_count + "日";
		etcRecord [(int)ETC_RECORD.LOGIN].text = userPlayer.login_count + "日";
		etcRecord [(int)ETC_RECORD.POINT].text = userPlayer.coin_total + "";
		etcRecord [(int)ETC_RECORD.EXP].text = userRecord.exp_total + "";
		etcRecord [(int)ETC_RECORD.QUEST_PLAY_COUNT].text = userRecord.noramal_quest_play_total + "";
		etcRecord [(int)ETC_RECORD.QUEST_MULTI_PLAY_COUNT].text = userRecord.multi_quest_play_total + "";
		etcRecord [(int)ETC_RECORD.QUEST_CONTINUE_COUNT].text = userRecord.quest_continue_total + "";
		etcRecord [(int)ETC_RECORD.DAMAGE_MAX].text = userRecord.damage_max + "";
		etcRecord [(int)ETC_RECORD.DAMAGE_OVER_KILL].text = userRecord.damage_over_kill + "";
		etcRecord [(int)ETC_RECORD.FIRST_RECORD_TIME].text = userRecord.firstest_time + "";

		// Opening either edit popup preloads its input with the currently displayed text.
		commentButton.onClick.AddListener (() => {
			commentInPopup.text = comment.text;
		});

		userNameButton.onClick.AddListener (() => {
			userNameInPopup.text = userName.text;
		});


		userNameConfirmButton.onClick.AddListener (() => { 
			// A request is sent only when the input differs from the shown name and is not empty;
			// otherwise the click does nothing and the popup stays open.
			if (userName.text != userNameInPopup.text && userNameInPopup.text != string.Empty) {
				WebApi.GI ().change_name (delegate(JsonData org) {
				// A missing ErrorCode or "0" counts as success. Any other code returns without
				// updating the name, and only the two codes below show a message popup.
				if (org ["ErrorCode"] != null && "0" != org ["ErrorCode"].ToString ()) {
					string errorCode = org ["ErrorCode"].ToString ();
					switch(errorCode){
					case "20020":
						popupMng.SetMessage(global::InitPopup.POPUP_TYPE.ERROR_INPUT_INVALID_NAME);
						popup.SetActive(true);
						break;
					case "20034":
						popupMng.SetMessage(global::InitPopup.POPUP_TYPE.ERROR_INPUT_STRING_NUM_OVER_12);
						popup.SetActive(true);
						break;
					}
					return;
				}
				// The shown name is updated locally from the input only after the server accepts
				// it, and then the popup closes.
				userName.text = userNameInPopup.text;
				namePopupController.ClosePopup();
				}, userNameInPopup.text);
			}
		});

		commentConfirmButton.onClick.AddListener (() => {
			if (comment.text != commentInPopup.text && commentInPopup.text != string.Empty) {
				// Same flow as the name change, except that the length error maps to the
				// 50-character message.
				WebApi.GI ().change_comment (delegate(JsonData org) {
					if (org ["ErrorCode"] != null && "0" != org ["ErrorCode"].ToString ()) {
						string errorCode = org ["ErrorCode"].ToString ();
						switch (errorCode) {
						case "20020":
							popupMng.SetMessage (global::InitPopup.POPUP_TYPE.ERROR_INPUT_INVALID_NAME);
							popup.SetActive (true);
							break;
						case "20034":
							popupMng.SetMessage (global::InitPopup.POPUP_TYPE.ERROR_INPUT_STRING_NUM_OVER_50);
							popup.SetActive (true);
							break;
						}
						return;
					}
					comment.text = commentInPopup.text;
					commentPopupController.ClosePopup();
				}, commentInPopup.text);
			}
		});
	}

	/// <summary>
	/// Ranks are 1-based against mst_rank, so rank r reads entry r-1, and rank 0 is treated as rank
	/// 1. Example: rank 3 with fame 250 reads entry 2 and shows that rank's name with 250.
	/// </summary>
	private string GetRank(int playerRank, int fame){
		if (playerRank == 0) {
			playerRank = 1;
		}
		string rankName = WebApi.GI ().masterDataTable.mst_rank [playerRank - 1].name;
		return "【" + rankName + "】" + "（名声値:" + fame + "）";
	}

	/// <summary>
	/// Reads entry playerRank, which under the 1-based scheme is the next rank, and shows that
	/// rank's required fame. Callers must first check that playerRank is below the table length.
	/// </summary>
	private string GetNextRank(int playerRank){
		mstRank rank = WebApi.GI().masterDataTable.mst_rank [playerRank];
		return "【" + rank.name + "】" + "（名声値:" + rank.fame + "）";
	}

	/// <summary>
	/// Used at the top rank, so that no next-rank text, image or mark is shown.
	/// </summary>
	private void hideNextRank(){
		nextGrade.gameObject.SetActive (false);
		nextGradeImage.gameObject.SetActive (false);
		nextGradeMark.gameObject.SetActive (false);
	}
}
