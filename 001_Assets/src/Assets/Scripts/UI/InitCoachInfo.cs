/*
 * Fills a profile detail popup with either the local player's own data or a friend's data. Start
 * loads a fallback still texture, wires the close button and calls Init, and SetFriendNode stores
 * a FriendNode and calls Init again. Init caches character and job names and character identifiers
 * from master data once, then branches on whether a node is set. With no node, ShowCoachInfo reads
 * the player's own records from the WebApi tables and computes stat gauges through
 * CharacterGuageStatus. With a node, ShowFriendDetail copies prepared text and stat values from
 * it, and both paths label each gauge through GetGaugeText.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// フォロー詳細画面
/// </summary>
public class InitCoachInfo : MonoBehaviour
{
	#region 定数
	/// <summary>
	/// Prefix of the Resources path built in GetLeaderBustUpImage, followed by a character
	/// identifier and a zero-padded job number.
	/// </summary>
	private const string BUST_UP_PATH = "friend_";

	/// <summary>
	/// Placed between names in GetTargetChara and GetTargetJob, never after the last one.
	/// </summary>
	private const string COMMA = "、";

	private const string NONE = "無し";

	/// <summary>
	/// Shown as the skill name whenever no still is set, paired with an empty description.
	/// </summary>
	private const string NONE_EFFECT = "設定されていません";

	private const string BEFORE_TIME = "時間前";

    /// <summary>
    /// Divisor in GetPercentOfGauge, so a value of 4999 maps to about 0.5 and 9999 maps to 1.
    /// </summary>
    private const int GAUGE_MAX = 9999;
	#endregion

	#region プロパティ
	[SerializeField]
	private GameObject detailWindow;    // フォローボタンAndNo

	[SerializeField]
	private Button closeButton; // 戻るボタン

	[SerializeField]
	private PopupController	popupcontroller;

   /// <summary>
   /// 立ち絵画像
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.RawImage stillImage;

    /// <summary>
   /// 顔バストアップ画像
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.Image leaderImage;

   /// <summary>
   /// キャラ名
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text leaderName;

   /// <summary>
   /// 段位名
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text gradeName;


   /// <summary>
   /// 段位アイコン
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.Image gradeIcon;

   /// <summary>
   /// プレイヤー名
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text userName;

   /// <summary>
   /// 最終ログイン時間
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text lastLoginTime;

   /// <summary>
   /// スキル名
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text skillName;

   /// <summary>
   /// スキル説明文
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text skillDescription;

   /// <summary>
   /// キャラレベル
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text charaLevel;

   /// <summary>
   /// 職業レベル
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text jobLevel;

   /// <summary>
   /// 職業アイコン
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.RawImage jobIcon;

   /// <summary>
   /// コメント
   /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text comment;

   /// <summary>
   /// 攻撃力
   /// </summary>
    [SerializeField]
    private StatusGuageParameterSetting attackGuages;
	
   /// <summary>
   /// 守備力
   /// </summary>
    [SerializeField]
    private StatusGuageParameterSetting defenseGuage;
   /// <summary>
   /// 素早さ
   /// </summary>
    [SerializeField]
    private StatusGuageParameterSetting speedGuage;
   /// <summary>
   /// 探索力
   /// </summary>
    [SerializeField]
    private StatusGuageParameterSetting searchGuages;

	[SerializeField]
	private Button detailButton;

	/// <summary>
	/// Null selects the player's own profile in Init; a non-null node selects the friend view. Set
	/// only through SetFriendNode.
	/// </summary>
	private FriendNode data;

	/// <summary>
	/// Assigned to stillImage by both display paths when there is no still to show.
	/// </summary>
	private Texture emptyImage;

    /// <summary>
    /// Filled in master table order and read by GetCharaName with the id used directly as the
    /// index.
    /// </summary>
    private List<string> charaNameList = new List<string>();

    private List<string> jobNameList = new List<string>();

    /// <summary>
    /// Read by GetCharaIdentifier at charaId - 1, so ids here count from 1.
    /// </summary>
    private List<string> charaIdentifierList = new List<string>();

	#endregion

	#region メソッド
	/// <summary>
	/// emptyImage is loaded before Init because either display path may assign it.
	/// </summary>
	void Start () 
	{
		emptyImage = Resources.Load<Texture>("new/Icon/Still_l_pvr/still_default_base");
        InitPopupOnlyFriend();
	    Init();
	}

	/// <summary>
	/// Every call re-renders the whole popup from the new node; passing null switches to the
	/// player's own profile.
	/// </summary>
	public void SetFriendNode(FriendNode node)
	{
		data = node;
		Init();
	}

	private void Init()
	{
        //マスター情報を別に持つ
        if (0 == charaNameList.Count)
        {
            // This block runs only while charaNameList is empty, so later Init calls reuse the
            // cached lists; all three lists are filled in the same pass.
            DBRecord.mstChara[] charaList = WebApi.GI().masterDataTable.mst_chara;
            for (int i = 0; i < charaList.Length; i++)
            {
                charaNameList.Add(charaList[i].name);
            }
            DBRecord.mstJob[] jobList = WebApi.GI().masterDataTable.mst_job;
            for (int i = 0; i < jobList.Length; i++)
            {
                jobNameList.Add(jobList[i].name_s);
            }
            DBRecord.mstChara[] charaIdList = WebApi.GI().masterDataTable.mst_chara;
            for (int i = 0; i < charaIdList.Length; i++)
            {
                charaIdentifierList.Add(charaIdList[i].identifier);
            }
        }

		if(null == data)
		{
			ShowCoachInfo();
		}
		else
		{
			ShowFriendDetail();
		}
	}

   /// <summary>
   /// フレンドレコードなしでの処理
   /// </summary>
    private void InitPopupOnlyFriend()
   {
      //戻るボタンにリスナー追加
      if(null != closeButton)
      {
         // Added once from Start; the listener plays the button sound and then asks the popup
         // controller to close.
         closeButton.onClick.AddListener(	() => { 
												  MonoSingleton<AudioManager>.instance.PlayButtonSE(true); 
												  popupcontroller.ClosePopup();
												} );
      }
   }

   /// <summary>
   /// ゲージをテクスチャの再生割合から取得
   /// </summary>
    private float GetPercentOfGauge(int value)
   {
	   // The cast to float comes before the division; integer division would give 0 for every
	   // value below GAUGE_MAX.
	   return (float)value / GAUGE_MAX;
   }

	/// <summary>
	/// プレイヤー情報表示
	/// </summary>
	private void ShowCoachInfo()
	{
		// Element 0 of each user table is taken as the player's record, so each of these tables
		// must hold at least one row.
		DBRecord.trnUserPlayer playerRecord = WebApi.GI().trnUserTable.trn_user_player[0];
		DBRecord.trnUserCoach coachRecord = WebApi.GI().trnUserTable.trn_user_coach[0];
        DBRecord.trnUserStillSet stillSetRecord = WebApi.GI().trnUserTable.trn_user_still_set[0];
		DBRecord.trnUserParty party = WebApi.GI().trnUserTable.trn_user_party[0];
		DBRecord.trnUserChara leaderCharaTable = WebApiUtility.getTrnUserChara_DataId(party.leader_chara_data_id);

		bool existStill = false;

		// A still id of 0 means the slot is empty: the fallback texture is shown and existStill
		// stays false, which later selects NONE_EFFECT.
		if(0 == stillSetRecord.trn_user_still_id0)
		{
			stillImage.texture = emptyImage;
		}
		else
		{
			existStill = true;

            //所持スチルから マスタースチルIDを検索
            int mstStillId = WebApiUtility.getTrnUserStill_DataId(stillSetRecord.trn_user_still_id0).mst_still_id;
            //マスタースチルIDから スキルIDを検索
            DBRecord.mstStill mstStill = WebApiUtility.getMstStill(mstStillId);
            AssetBundleUtility.setStillTexture(stillImage, mstStill, false);
		}

		// Hidden until the bundle callback has assigned the leader sprite, then shown again inside
		// that callback.
		leaderImage.gameObject.SetActive(false);
      //キャラマスタを検索
      DBRecord.mstChara mstChara = WebApiUtility.getMstChara(leaderCharaTable.chara_info_id);

      // The callback builds the image path from the character master and the leader's job, loads
      // the sprite from the bundle and returns false.
      AssetBundleManager.instance.loadAssetBundle((AssetBundle ab)=>
      {
          //バンドルが読み込まれたらマスターを探す
          string path = TrnUserDataUtility.generateFriendImagePath(mstChara, leaderCharaTable.job_info_id);

          leaderImage.sprite = ab.Load(path, typeof(Sprite)) as Sprite;
          leaderImage.gameObject.SetActive(true);

          return false;
      },

      AssetBundleManager.ResourceType.CHARACTER, leaderCharaTable.chara_info_id,
      -2, 0);

		gradeIcon.sprite = Resources.Load<Sprite>(GameData.GetGradePath(playerRecord.player_rank));
		// Produces the bracketed rank name with the fame value, as built in GetRank.
		gradeName.text = GetRank(playerRecord.player_rank, playerRecord.fame);
      userName.text = playerRecord.name.ToString();
      leaderName.text = mstChara.name;
      comment.text = playerRecord.comment.ToString();

		if(existStill)
		{
			DBRecord.trnUserStill still = WebApiUtility.getTrnUserStill_DataId(stillSetRecord.trn_user_still_id0);
			DBRecord.mstStill mstStill = WebApiUtility.getMstStill(still.mst_still_id);
            DBRecord.mstSkill mstSkill = WebApiUtility.getMstSkill(mstStill.skill_info_id);

			skillName.text = mstSkill.name;
            skillDescription.text = TrnUserDataUtility.ConvertStillEffectText(still, mstStill);
		}
		else
		{
			skillName.text = NONE_EFFECT;
			skillDescription.text = string.Empty;
		}

		charaLevel.text = string.Format("Lv.{0}", leaderCharaTable.chara_level);
		// The job record is looked up by the leader's job id and the leader's character record id.
		DBRecord.trnUserJob jobTable = WebApiUtility.getTrnUserJob_InfoId(leaderCharaTable.job_info_id, leaderCharaTable.id);
		jobLevel.text = string.Format("Lv.{0}", jobTable.job_level);

		// The job icon is chosen by the leader character's job_info_id through SetJobTexture.
		int leaderJobInfoId = WebApiUtility.getTrnUserChara_DataId(party.leader_chara_data_id).job_info_id;
		SetJobTexture(jobIcon, leaderJobInfoId);

		DBRecord.mstJob mstJob = WebApiUtility.getMstJob(jobTable.job_info_id);

        DBRecord.trnUserEquip weapon = null;
        DBRecord.trnUserEquip armor = null;
        // When the equip table is null, weapon and armor stay null and are passed to calcStatus
        // that way.
        if (null != WebApi.GI().trnUserTable.trn_user_equip)
        {
            weapon = WebApiUtility.getTrnUserEquip_DataId(jobTable.equip_did_wpn);
            armor = WebApiUtility.getTrnUserEquip_DataId(jobTable.equip_did_prt);
        }
        
        // Computes all four stat groups for a normal quest party from the leader, its masters and
        // its equipment.
        CharacterGuageStatus charaStatus = new CharacterGuageStatus();
        charaStatus.calcStatus(leaderCharaTable, mstChara, mstJob, weapon, armor, PartyType.NormalQuest);

        attackGuages.SetParameter(charaStatus.attack);
        // The label shows character-and-job plus equipment as the base, with the still component
        // as the bonus.
        attackGuages.SetText(GetGaugeText(
            charaStatus.attack.blue_CahraAndJob, 
            charaStatus.attack.orange_Equip, 
            charaStatus.attack.red_Still));

        defenseGuage.SetParameter(charaStatus.defense);
        defenseGuage.SetText(GetGaugeText(
            charaStatus.defense.blue_CahraAndJob,
            charaStatus.defense.orange_Equip,
            charaStatus.defense.red_Still));

        speedGuage.SetParameter(charaStatus.speed);
        speedGuage.SetText(GetGaugeText(
            charaStatus.speed.blue_CahraAndJob,
            charaStatus.speed.orange_Equip,
            charaStatus.speed.red_Still));

        searchGuages.SetParameter(charaStatus.search);
        searchGuages.SetText(GetGaugeText(
            charaStatus.search.blue_CahraAndJob,
            charaStatus.search.orange_Equip,
            charaStatus.search.red_Still));
    }

	/// <summary>
	/// ふれあい情報表示
	/// </summary>
	private void ShowFriendDetail()
	{
		bool existStill = false;

		// The friend's still id is nullable; null means no still, otherwise it is cast to int for
		// the master lookup.
		if(null == data.mst_still_id)
		{
			stillImage.texture = emptyImage;
		}
		else
		{
			existStill = true;
			DBRecord.mstStill mstStill = WebApiUtility.getMstStill((int)data.mst_still_id);

            AssetBundleUtility.setStillTexture(stillImage, mstStill, false);
		}

        // The sprite is copied only when the node has one; otherwise leaderImage keeps whatever
        // sprite it showed before.
        if (null != data.leaderImage.sprite)
		{
			leaderImage.sprite = data.leaderImage.sprite;
		}

		gradeIcon.sprite = Resources.Load<Sprite>(GameData.GetGradePath(data.rank));
		gradeName.text = data.gradeName.text;
		userName.text = data.userName.text;
      leaderName.text = data.leaderName;
      comment.text = data.comment.ToString();

		if(existStill)
		{
			skillName.text = data.skillName;
			skillDescription.text = data.stillDesc.text;
		}
		else
		{
			skillName.text = NONE_EFFECT;
			skillDescription.text = string.Empty;
		}

		// The node's level texts are wrapped in the same "Lv." format used by ShowCoachInfo.
		charaLevel.text = string.Format("Lv.{0}", data.charaLevel.text);
		jobLevel.text = string.Format("Lv.{0}", data.jobLevel.text);

		int leaderInfoId = (int)data.leaderJobInfoId;
		SetJobTexture(jobIcon, leaderInfoId);

		// Only this friend path activates detailWindow.
		detailWindow.SetActive(true);

		lastLoginTime.text = data.lastLoginTime.text;
        
        // Segment ends are cumulative: values [120, 30, 15] give 120, 150 and 165 against
        // CHARACTER_PARAMETER_MAX, while the label uses the raw values, "150 (+15)". Each values
        // array needs at least three entries.
        int attack1 = data.attackValues[0];
        int attack2 = attack1 + data.attackValues[1];
        int attack3 = attack2 + data.attackValues[2];

        attackGuages.SetParameter(attack1, attack2, attack3, CharacterGuageStatus.CHARACTER_PARAMETER_MAX, true);
        attackGuages.SetText(GetGaugeText(
            data.attackValues[0], 
            data.attackValues[1], 
            data.attackValues[2]));

        
        int defense1 = data.defenseValues[0];
        int defense2 = defense1 + data.defenseValues[1];
        int defense3 = defense2 + data.defenseValues[2];

        defenseGuage.SetParameter(defense1, defense2, defense3, CharacterGuageStatus.CHARACTER_PARAMETER_MAX, true);
        defenseGuage.SetText(GetGaugeText(
            data.defenseValues[0],
            data.defenseValues[1],
            data.defenseValues[2]));

        
        int speed1 = data.speedValues[0];
        int speed2 = speed1 + data.speedValues[1];
        int speed3 = speed2 + data.speedValues[2];

        speedGuage.SetParameter(speed1, speed2, speed3, CharacterGuageStatus.CHARACTER_PARAMETER_MAX, true);
        speedGuage.SetText(GetGaugeText(
            data.speedValues[0],
            data.speedValues[1],
            data.speedValues[2]));

        
        int search1 = data.searchValues[0];
        int search2 = search1 + data.searchValues[1];
        int search3 = search2 + data.searchValues[2];

        searchGuages.SetParameter(search1, search2, search3, CharacterGuageStatus.CHARACTER_PARAMETER_MAX, true);
        searchGuages.SetText(GetGaugeText(
            data.searchValues[0],
            data.searchValues[1],
            data.searchValues[2]));
	}

	/// <summary>
	/// ゲージ各数値表示
	/// 
	/// 例: 223 (+ 19)
	/// コンポーネント基本文字列を加算
	/// </summary>
	private void SetGaugeText(Text conponennt, int job, int equip, int still)
	{
		conponennt.text = GetGaugeText(job, equip, still);
	}

	/// <summary>
	/// Example: job 200, equip 23, still 19 gives "223 (+19)"; still -5 gives "223 (-5)" since the
	/// number carries its own sign; still 0 gives "223 (+0)".
	/// </summary>
	private string GetGaugeText(int job, int equip, int still)
	{
        if (0 <= still)
        {
            return string.Format("{0} (+{1})", job + equip, still);
        }
        else
        {
            return string.Format("{0} ({1})", job + equip, still);
        }
	}

	/// <summary>
	/// 対象キャラクター取得
	/// </summary>
	private string GetTargetChara(List<int> charaIdList)
	{ 
		// Joins names with COMMA between them; ids [0, 2] give the two names with one separator,
		// and an empty list returns an empty string.
		string text = string.Empty;

		for(int i = 0; i < charaIdList.Count; i++)
		{
			text += GetCharaName(charaIdList[i]);

			if(i != charaIdList.Count - 1)
			{
				text += COMMA;
			}
		}

		return text;
	}

	/// <summary>
	/// 対象キャラクター名取得
	/// </summary>
	private string GetCharaName(int charaId)
	{
        // The id is the list index itself, so it must be below the number of characters in
        // mst_chara.
        return charaNameList[charaId];
	}

	/// <summary>
	/// 対象職業取得
	/// </summary>
	private string GetTargetJob(List<int> jobIdList)
	{
		string text = string.Empty;

		for(int i = 0; i < jobIdList.Count; i++)
		{
			text += GetJobName(jobIdList[i]);

			if(i != jobIdList.Count - 1)
			{
				text += COMMA;
			}
		}

		return text;
	}

	/// <summary>
	/// 職業名取得
	/// </summary>
	private string GetJobName(int jobId)
	{
        // As with character names, the job id is used directly as the index into jobNameList.
        return jobNameList[jobId];
	}

	/// <summary>
	/// スチルイメージID取得
	/// </summary>
	private string GetStillImageId(int mst_still_id)
	{
		// The suffix is "_h" unless horo_flg is 0, which gives "_n"; the result is the master
		// image_id followed by that suffix.
		DBRecord.mstStill mstStill = WebApiUtility.getMstStill(mst_still_id);
		string h_type = "_h";

		if(mstStill.horo_flg == 0)
		{
			h_type = "_n";
		}

		return string.Format("{0}{1}",WebApiUtility.getMstStill(mst_still_id).image_id, h_type);
	}

	/// <summary>
	/// ランク取得
	/// 
	/// 【R5Cu 】（名声値:1525）
	/// </summary>
	private string GetRank(int playerRank, int fame)
	{
		// Rank 0 is treated as rank 1, so mst_rank[playerRank - 1] never reads index -1; rank 1
		// reads the first row.
		if (playerRank == 0)
		{
			playerRank = 1;
		}

        string gradeName = WebApi.GI().masterDataTable.mst_rank[playerRank - 1].name;

		return "【" + gradeName + "】（名声値:" + fame + "）";
	}

	/// <summary>
	/// ファイル名取得
	/// </summary>
	private string GetFileName(int id)
	{
		// The "000" format pads to at least three digits: 7 gives "007", 1234 stays "1234".
		string keta = "000";

		return id.ToString(keta);
	}

	/// <summary>
	/// キャラ識別子取得
	/// </summary>
	private string GetCharaIdentifier(int charaId)
	{
        return charaIdentifierList[charaId - 1];
	}


	private Sprite GetLeaderBustUpImage(int charaId, int jobId)
	{
		// Example: charaId 3 and jobId 0 give BUST_UP_PATH + the identifier at index 2 + "_001",
		// since the job number is shifted up by one.
		return Resources.Load<Sprite>(BUST_UP_PATH + GetCharaIdentifier(charaId) + 
			"_" + GetFileName(jobId + 1));
	}

	private Texture GetTexture(string path)
	{
		return Resources.Load<Texture>(path);
	}

	private void SetJobTexture(RawImage raw, int jobId)
	{
		// Example: jobId 4 loads "new/Icon/Job_pvr/job_icon_4_b" from Resources.
		string path = string.Format("new/Icon/Job_pvr/job_icon_{0}_b", jobId);

		raw.texture = GetTexture(path);
	}
	#endregion
}
