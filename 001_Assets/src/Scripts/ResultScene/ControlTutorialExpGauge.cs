/*
 * Animates experience gain for three party slots on a result screen, using quest result data built
 * in Start from fixed values and from the first party in the user table. Init fills each slot's
 * banner, leader mark and level balloon, computes a target fill amount, then sets the state to
 * PLAY. LateUpdate steps the bars while in PLAY, wrapping a full bar back to zero and recording a
 * level up, and once the state is END it shows either the normal or the level-up balloons a single
 * time and returns to NONE.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class ControlTutorialExpGauge : MonoBehaviour {

	/// <summary>
	/// Assets/Resources 以下を指定してください
	/// </summary>
	private const string LEVELUP_EXPBAR_IMG_PATH = "New/Result/result_meter2";

	[SerializeField] GameObject[] _characterStatusGo;
	[SerializeField] Image[] _ExpBarList;
	[SerializeField] GameObject[] _BallonList;
	[SerializeField] GameObject[] _LevelUpBallonList;
	[SerializeField] GameObject[] _LevelUpImageList;

	QuestResultData _resultData;

	float[] _UpdateExpList;
	bool[] _LevelUpCharaList;
	int[] _beforeCharaLevelList;

	/// <summary>
	/// NONE means idle, PLAY means bars are filling and END means the balloons are still to be
	/// shown.
	/// </summary>
	ANIME_STATE _isPlay;

	void Start()
	{
		// Event timestamps run from 0 to 40 seconds, matching clearTime below.
		List<QuestEventStatus> _eventList = new List<QuestEventStatus> ();

		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 0), 5556, ActionType.Start));
		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 3), 5556, ActionType.Explore));
		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 6), 5556, ActionType.Explore));
		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 9), 5556, ActionType.Explore));
		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 12), 5556, ActionType.Explore));
		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 15), 5556, ActionType.Explore));
		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 18), 5556, ActionType.Battle));
		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 21), 5556, ActionType.Battle));
		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 24), 5556, ActionType.TreasureBox));
		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 27), 5556, ActionType.Explore));
		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 30), 5556, ActionType.Explore));
		_eventList.Add (new QuestEventStatus (new System.TimeSpan(0, 0, 40), 5556, ActionType.End));

		QuestResultData resultData = new QuestResultData
		{
			endType = 1,
			clearTime = 40,
			clearRank = 2,
			exp = 90,
			fureaiPoint = 50,
			coin = 45,
			Party = WebApi.GI().trnUserTable.trn_user_party[0],
			Characters = WebApi.GI().trnUserTable.trn_user_chara,
			FinishedActionCount = 3,
			EventStatuses = _eventList,
			MeetUsers = null
		};

		_resultData = resultData;

		Init ();
	}

	void Init()
	{
		_isPlay = ANIME_STATE.NONE;
		// Three slots, matching chara_data_id_0 to _2 and the fixed loops in playExpBarAnime and
		// setBalloon.
		int num = 3;
		_UpdateExpList = new float[num];
		_LevelUpCharaList = new bool[num];
		_beforeCharaLevelList = new int[num];

		for (int index = 0; index < num; index++) {
			int charaDataId = getCharacterDataId (index);
			DBRecord.trnUserChara chara = GetResultUserCharaById (charaDataId);
			SetCharacterParameter (index, chara);
			SetLeader (index, charaDataId == _resultData.Party.leader_chara_data_id);
			_UpdateExpList [index] = -1f;
			_LevelUpCharaList [index] = false;

			// 現在レベル
			int charaLevel = chara.chara_level;
			int nextExp = getNextExp (charaLevel);
			if ((chara.chara_exp - _resultData.exp) > nextExp)
				charaLevel++;
			
			// Level reached before this quest's exp was added; see getBeforeLevel.
			_beforeCharaLevelList [index] = getBeforeLevel (chara.chara_exp, _resultData.exp);
			// 経験値バーの表示初期化
			initExpBar (0f, 75f, index);
			// 風船の表示初期化
			InitLevelBalloon (chara.id, index);
		}
		_isPlay = ANIME_STATE.PLAY;
	}

	DBRecord.trnUserChara GetResultUserCharaById(
		int charaDataId) {
		
		// Array.Find returns null when no character has this id.
		return System.Array.Find<DBRecord.trnUserChara> (_resultData.Characters, (DBRecord.trnUserChara chara) => {
			return chara.id == charaDataId;
		});
	}

	void SetCharacterParameter(
		int index, 
		DBRecord.trnUserChara chara) {

		SetCharacterBanner(
			index,
			chara.chara_info_id);    
	}


	void SetCharacterBanner(
		int index,
		int charaId) {

		Transform status = _characterStatusGo[index].transform;
		// The slot needs a child named CharaImage, and the slot's own Image is used as the
		// background.
		Image charaImage = status.Find("CharaImage").GetComponent<Image>();
		Image backgraoundImage = status.GetComponent<Image>();

		AssetBundleUtility.setPartyCahracterImage(
			charaImage,
			backgraoundImage,
			charaId);
	}

	void SetLeader(
		int index,
		bool isLeader) {

		Transform status = _characterStatusGo[index].transform;
		Transform leader = status.Find ("Leader");

		leader.gameObject.SetActive(isLeader);
	}

	int getCharacterDataId(int index)
	{
		int charaDataId = 0;

		// Any index outside 0 to 2 yields id 0.
		switch(index){
		case 0: 
			charaDataId = _resultData.Party.chara_data_id_0; 
			break;
		case 1:
			charaDataId = _resultData.Party.chara_data_id_1;
			break;
		case 2: 
			charaDataId = _resultData.Party.chara_data_id_2;
			break;
		}
		return charaDataId;
	}

	void initExpBar(float currentExp, float limitExp, int index)
	{
		float getExp = currentExp / limitExp;
		_ExpBarList[index].fillAmount = getExp;
		// The gain is the constant 90, the same value as resultData.exp, rather than a parameter.
		updateExpBar(90f, limitExp, index);
	}

	void updateExpBar(float getExp, float limitExp, int index)
	{
		// Target equals current fill plus gain/limit; a value above 1 means the bar wraps.
		float updateExp = _ExpBarList[index].fillAmount;
		updateExp += getExp / limitExp;
		_UpdateExpList[index] = updateExp;
	}

	void InitLevelBalloon(int charaId, int index)
	{
		// Reads the current user data through WebApiUtility, not the quest result characters.
		DBRecord.trnUserChara chara = WebApiUtility.getTrnUserChara_DataId(charaId);

		GameObject baloon = _BallonList[index];
		Text level = baloon.transform.FindChild("Level").GetComponent<Text>();
		level.text = chara.chara_level.ToString();
	}

    void LateUpdate() {

		if (_isPlay == ANIME_STATE.PLAY) {
			playExpBarAnime ();
		} else if (_isPlay == ANIME_STATE.END) {
			setBalloon ();
		}
    }

	void playExpBarAnime()
	{
		for (int i = 0; i < 3; i++) {
			// Example: with a target of 1.2 the fill rises by 0.01 per frame; when it reaches 1
			// the level up is flagged, the fill resets to 0 and the target drops to 0.2, and
			// filling continues until it is reached.
			if (_UpdateExpList [i] > _ExpBarList [i].fillAmount) {
				if (_ExpBarList [i].fillAmount >= 1f) {
					_LevelUpCharaList [i] = true;
					_ExpBarList [i].fillAmount = 0f;
					_UpdateExpList [i] -= 1f;
				}
				_ExpBarList [i].fillAmount += 0.01f;
			} else {
				// END is set as soon as any slot has reached its target in a frame; setBalloon
				// then runs on the next LateUpdate.
				_isPlay = ANIME_STATE.END;
			}
		}
	}

	void setBalloon()
	{
		for (int index = 0; index < 3; index++) {
			int charaDataId = getCharacterDataId (index);
			DBRecord.trnUserChara resultChara = GetResultUserCharaById (charaDataId);
			DBRecord.trnUserChara chara = WebApiUtility.getTrnUserChara_DataId(charaDataId);

			GameObject baloon = _BallonList[index];
			Text level = baloon.transform.FindChild("Level").GetComponent<Text>();
			level.text = chara.chara_level.ToString();

			Text beforeLevel = _LevelUpBallonList [index].transform.FindChild ("Level").GetComponent<Text> ();
			Text nextLevel = _LevelUpBallonList [index].transform.FindChild ("NextLevel").GetComponent<Text> ();

			// The level-up balloon always shows 1 and 2.
			beforeLevel.text = 1.ToString();
			nextLevel.text = 2.ToString();

			if (_LevelUpCharaList[index]) {
				_BallonList [index].SetActive (false);
				_LevelUpBallonList [index].SetActive (true);
				_LevelUpImageList [index].SetActive (true);
				playBalloonAnime (_LevelUpBallonList[index]);
				playLevelUpAnime (_LevelUpImageList[index]);
			} else {
				_BallonList [index].SetActive(true);
				_LevelUpBallonList [index].SetActive (false);
				_LevelUpImageList [index].SetActive (false);
				playBalloonAnime (_BallonList[index]);
			}
		}

		// Switching to NONE makes the balloons appear only once.
		_isPlay = ANIME_STATE.NONE;
	}

	void playBalloonAnime(GameObject go)
	{
		// ScaleFrom with x and y at 0 grows the balloon from nothing to its set scale over 0.5
		// seconds, with an overshoot.
		iTween.ScaleFrom(go.gameObject, iTween.Hash(
			"x", 0,
			"y", 0,
			"time", 0.5,
			"easetype", iTween.EaseType.easeOutBack
		));
	}

	void playLevelUpAnime(GameObject go)
	{
		// Each levelled slot plays the level-up sound once.
		MonoSingleton<AudioManager>.instance.PlayInterfaceSE (AudioManager.SE_TYPE_IF.LV_UP, false);

		iTween.ScaleFrom(go.gameObject, iTween.Hash(
			"y", 0,
			"time", 0.5,
			"easetype", iTween.EaseType.easeOutElastic
		));
	}

	int getNextExp(int nextLevel)
	{
		// Finds the mst_exp row whose id equals the given level and returns its chara_n_total.
		DBRecord.mstExp nextLevelMstExp = WebApi.GI ().masterDataTable.mst_exp.FirstOrDefault<DBRecord.mstExp>((DBRecord.mstExp exp) => {
			return exp.id == nextLevel;
		});

		return nextLevelMstExp.chara_n_total;
	}

	int getBeforeLevel(int totalExp, int getExp)
	{
		int befoerExp = totalExp - getExp;
		int nextLevel = 0;

		// Keeps the id of the last row, in table order, whose chara_n_total does not exceed the
		// pre-gain exp, or 0 if no row does; e.g. total 150 minus gain 90 gives 60, and rows with
		// totals 0, 50 and 100 return the id of the 50 row.
		foreach(var v in WebApi.GI().masterDataTable.mst_exp)
		{
			if(v.chara_n_total <= befoerExp)
				nextLevel = v.id;
		}

		return nextLevel;
	}

	private enum ANIME_STATE {
		NONE,
		PLAY,
		END
	}
}
