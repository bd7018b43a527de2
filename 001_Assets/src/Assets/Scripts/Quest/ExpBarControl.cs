/*
 * Animates the experience bars of the party's three slots on the result screen, then shows level
 * balloons. Init starts each bar at the experience in the quest result record and sets its target
 * from the record that WebApiUtility.getTrnUserChara_DataId returns. LateUpdate then drives a
 * small state machine: PLAY runs PlayExpBarAnime every frame, wrapping the bar and advancing the
 * level each time it fills. Once every slot is done, the state becomes END, and SetBalloon runs
 * exactly once before the state is set to NONE. The static IsMulti and MultiUserPlayerId limit
 * bars and balloons to one player's characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpBarControl : MonoBehaviour 
{
	/// <summary>
	/// Number of party slots. Every per-slot array is sized by it, and each serialized list must
	/// hold at least this many entries.
	/// </summary>
	private const int CharaCount = 3;

    /// <summary>
    /// Static, so its value is shared by all instances. When IsMulti is true, only characters whose
    /// player_data_id equals this value keep their bar and balloon animation.
    /// </summary>
    public static int MultiUserPlayerId
    {
        get; 
        set;
    }

    public static bool IsMulti
    {
        get;
        set;
    }

	[SerializeField]
	private GameObject[] _characterStatusGo;
	
	[SerializeField]
	private Image[] _ExpBarList;
	[SerializeField]
	private GameObject[] _BallonList;
	[SerializeField]
	private GameObject[] _LevelUpBallonList;
	[SerializeField]
	private GameObject[] _LevelUpImageList;

	private QuestResultData _resultData;
	/// <summary>
	/// The level each bar currently represents. It starts at the result record's level and rises by
	/// one on each wrap.
	/// </summary>
	private readonly int[] _currentLevels = new int[CharaCount]; 
	/// <summary>
	/// Total experience the bar is filling toward, kept so the fill target can be recomputed after
	/// each wrap.
	/// </summary>
	private readonly int[] _limitExpTotals = new int[CharaCount]; 
	/// <summary>
	/// Fill target within the current level. Values above 1 mean at least one level-up is still to
	/// be shown, and 0 or below marks the slot as finished.
	/// </summary>
	private readonly float[] _targetAmounts = new float[CharaCount];
	/// <summary>
	/// Set when a bar wraps at least once, and chooses the level-up balloon over the plain one.
	/// </summary>
	private readonly bool[] _levelUpCharaList = new bool[CharaCount];
	private readonly int[] _beforeCharaLevelList = new int[CharaCount];

	/// <summary>
	/// Stays NONE until Init runs and again after SetBalloon, so LateUpdate does nothing in those
	/// states.
	/// </summary>
	private ANIME_STATE _animeState;
	enum ANIME_STATE {
		NONE,
		PLAY,
		END,
	}

	void Start () 
	{
		_resultData = SingletonMono<GameDataManager>.Instance.QuestResultData;
		Init();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	void Init()
	{
		for(int i = 0; i < CharaCount; ++i ) 
		{ 
			int charaDataId = GetCharacterDataId(i); 
            DBRecord.trnUserChara userChara = GetResultUserCharaById(charaDataId);
            
            // An empty slot (id 0 or not found in the result) is hidden and skipped. Its target
            // stays 0, so PlayExpBarAnime counts it as complete at once.
            if( userChara == null ) 
            {
                _ExpBarList[i].transform.parent.parent.gameObject.SetActive(false); 
                continue; 
            }
            
            // This branch hides the bar but does not skip the rest of the loop, so that
            // character's arrays are still filled and it still animates off-screen.
            if ( IsMulti && MultiUserPlayerId != userChara.player_data_id)
            { 
                _ExpBarList[i].transform.parent.parent.gameObject.SetActive(false); 
            }
			var beforeQuestTrnUserChara = WebApiUtility.getTrnUserChara_DataId(charaDataId);
            // With no current record, the target equals the starting value, so the bar does not
            // move.
            if (beforeQuestTrnUserChara == null)
            {
                beforeQuestTrnUserChara = userChara;
            }
			SetCharacterParameter (i, userChara);
			SetLeader (i, charaDataId == _resultData.Party.leader_chara_data_id);
			InitExpBar (userChara.chara_level, userChara.chara_exp, beforeQuestTrnUserChara.chara_exp, i);
			_beforeCharaLevelList[i] = userChara.chara_level;
			InitLevelBalloon(userChara.chara_level, i);
		}
		_animeState = ANIME_STATE.PLAY;
	}

	private DBRecord.trnUserChara GetResultUserCharaById(int charaDataId)
	{
		return System.Array.Find (_resultData.Characters, 
			(DBRecord.trnUserChara chara) =>{ 
				return chara.id == charaDataId;
			});
	}

	void SetCharacterParameter(int index, DBRecord.trnUserChara chara)
	{	
		if (chara != null)
		{
			// キャラ画像.
			SetCharacterBanner(index, chara.chara_info_id, chara.job_info_id);
		}
	}

	void SetCharacterBanner(int index, int charaId, int jobInfoId)
	{
		var transform = _characterStatusGo[index].transform;
		var bgImage = transform.FindChild ("CharaImage").GetComponent<Image>();
		var maskImage = transform.GetComponent<Image>();
		AssetBundleUtility.setPartyCahracterImage(bgImage, maskImage, charaId, jobInfoId);
	}

	void SetLeader(int index, bool isLeader)
	{
		var transform = _characterStatusGo[index].transform;
		var leaderMarkTransform = transform.Find("Leader");
		leaderMarkTransform.gameObject.SetActive(isLeader);
	}

	/// <summary>
	/// キャラ情報データID取得.
	/// </summary>
	/// <param name="index">Index.</param>
	int GetCharacterDataId(int index)
	{
		// キャラ情報データID
		int characterDataId = 0;
		switch(index)
		{
		case 0:
			characterDataId = _resultData.Party.chara_data_id_0;
			break;
			
		case 1:
			characterDataId = _resultData.Party.chara_data_id_1;
			break;
			
		case 2:
			characterDataId = _resultData.Party.chara_data_id_2;
			break;
		}
		return characterDataId;
	}

	/// <summary>
	/// 経験値バー初期化.
	/// </summary>
	/// <param name="currentLevel">現在のレベル.</param>
	/// <param name="currentExpTotal">経験値バーの現在値.</param>
	/// <param name="limitExpTotal">経験値バーの上限値.</param>
	/// <param name="index">Index.</param>
	void InitExpBar (int currentLevel, int currentExpTotal, int limitExpTotal, int index)
	{
		_currentLevels[index] = currentLevel;
		_limitExpTotals[index] = limitExpTotal;
		var mstExp = WebApiUtility.getMstExp (currentLevel);
		if (mstExp == null) 
		{
			_ExpBarList [index].fillAmount = 0;
			return;
		}
		// Example: level 5 with chara_n_total 100, level 6 with chara_n 50, start 120 and target
		// 180 give now = 20/50 = 0.4 and target = 80/50 = 1.6, so the bar will wrap once.
		var currentTotal = currentExpTotal - mstExp.chara_n_total;
		var limitTotal = limitExpTotal - mstExp.chara_n_total;
		int currentMax = GetCurrenExpMax(currentLevel);
		float nowExpAmount = 1;
		float targetExpAmount = 0;
		// A level with no next row (currentMax -1) shows a full bar with target 0, which counts as
		// already complete.
		if (0 < currentMax)
		{
			nowExpAmount = currentTotal / (float)currentMax;
			targetExpAmount = limitTotal / (float)currentMax;
		}
		_ExpBarList [index].fillAmount = nowExpAmount;
		_targetAmounts [index] = targetExpAmount;
	}

	/// <summary>
	/// 現レベルの次のレベルまでに必要な経験値.
	/// </summary>
	/// <returns>経験値</returns>
	static int GetCurrenExpMax(int currentLevel)
	{
		// Reads the row for the following level. A missing row means the current level is the last
		// one, signalled by -1.
		var mstExp = WebApiUtility.getMstExp (currentLevel + 1);
		if (mstExp == null) {
			return -1;
		}
		return mstExp.chara_n;
	}

	/// <summary>
	/// レベルバルーン初期化.
	/// </summary>
	/// <param name="level">レベル.</param>
	void InitLevelBalloon(int level, int index)
	{
		var ballonObj = _BallonList[index];
		var levelText = ballonObj.transform.FindChild("Level").GetComponent<Text>();
		levelText.text = level.ToString();
	}

	void LateUpdate()
	{
		if(_animeState == ANIME_STATE.PLAY)
		{
			PlayExpBarAnime();
		}
		else if(_animeState == ANIME_STATE.END)
		{
			SetBalloon();
		}
	}

	/// <summary>
	/// 経験値バーのアニメーション.
	/// </summary>
	void PlayExpBarAnime ()
	{
		var isCompleteList = new bool[CharaCount];
		for (int i = 0; i < CharaCount; i++) 
		{
			// Finished slots are skipped but still counted, because isCompleteList is rebuilt
			// every frame.
			if (_targetAmounts[i] <= 0)
			{
				isCompleteList[i] = true;
				continue;
			}
			// The bar is full, so it moves to the next level and its target is recomputed from the
			// stored total. Continuing the example: if level 6 has chara_n_total 150 and level 7
			// has chara_n 60, the target becomes (180 - 150)/60 = 0.5.
			if (1f <= _ExpBarList[i].fillAmount)
			{
				var nextLevel = _currentLevels[i] + 1;
				var mstExp = WebApiUtility.getMstExp (nextLevel);
				// With no row for the next level, the bar stops empty at that level and the slot
				// ends.
				if (mstExp == null)
				{
					_currentLevels[i] = nextLevel;
					_ExpBarList[i].fillAmount = 0;
					_targetAmounts[i] = 0;
					isCompleteList[i] = true;
					continue;
				}

				var limitExpTotal = _limitExpTotals[i];
				var limitTotal = limitExpTotal - mstExp.chara_n_total;
				var currentMax = GetCurrenExpMax(nextLevel);
				float nowExpAmount = 1;
				float targetExpAmount = 0;
				// If the new level has no successor, the bar stays full with target 0, and the
				// else branch below marks it complete in this same pass.
				if (0 < currentMax)
				{
					nowExpAmount = 0;
					targetExpAmount = limitTotal / (float)currentMax;
				}
				_currentLevels[i] = nextLevel;
				_ExpBarList[i].fillAmount = nowExpAmount;
				_targetAmounts[i] = targetExpAmount;

                _levelUpCharaList[i] = true;
			}
			if (_ExpBarList[i].fillAmount < _targetAmounts[i])
			{
				// Fills at 0.6 per second, so one full level takes about 1.7 seconds. The
				// overshoot is clamped to the target.
				_ExpBarList[i].fillAmount += Time.deltaTime * 0.6f;
				if (_targetAmounts[i] < _ExpBarList[i].fillAmount)
				{
					_ExpBarList[i].fillAmount = _targetAmounts[i];
				}
			}
			else
			{
				isCompleteList[i] = true;
			}
		}
		// The state moves to END only when every slot reports complete in the same frame.
		var isComplete = true;
		foreach (var i in isCompleteList)
		{
			if (!i)
			{
				isComplete = false;
				break;
			}
		}
		if (isComplete)
			_animeState = ANIME_STATE.END;
	}

	void SetBalloon ()
	{
		for (int i = 0; i < CharaCount; i++) 
		{
			int charaDataId = GetCharacterDataId (i);
			var userChara = WebApiUtility.getTrnUserChara_DataId (charaDataId);
			var ballonObj = _BallonList[i];
			var levelText = ballonObj.transform.FindChild("Level").GetComponent<Text>();
			// A slot without a current record keeps its old balloon text and gets no animation.
			if (userChara == null)
                continue; 

			levelText.text = userChara.chara_level.ToString();
			
			var lvBallonlevelText = _LevelUpBallonList [i].transform.FindChild ("Level").GetComponent<Text> ();
			var lvBallonNextlevelText = _LevelUpBallonList [i].transform.FindChild ("NextLevel").GetComponent<Text> ();
			// The level-up balloon shows the result record's level as before and the current
			// record's level as after.
			lvBallonlevelText.text = _beforeCharaLevelList [i].ToString ();
			lvBallonNextlevelText.text = userChara.chara_level.ToString ();

            var resultChara = GetResultUserCharaById(charaDataId);
            // In multi mode, other players' slots get their texts updated but no balloon is shown
            // or animated.
            if(IsMulti && (resultChara == null || MultiUserPlayerId != resultChara.player_data_id))
            { 
                continue;
            }

            if (_levelUpCharaList[i])
            {
                _BallonList[i].SetActive(false);
                _LevelUpBallonList[i].SetActive(true);
                _LevelUpImageList[i].SetActive(true);
                playBalloonAnime(_LevelUpBallonList[i]);
                playLevelUpAnime(_LevelUpImageList[i]);
            }
            else
            {
                _BallonList[i].SetActive(true);
                _LevelUpBallonList[i].SetActive(false);
                _LevelUpImageList[i].SetActive(false);
                playBalloonAnime(_BallonList[i]);
            }
        }
		// Setting NONE keeps LateUpdate from running SetBalloon again.
		_animeState = ANIME_STATE.NONE;
	}

	void playBalloonAnime(GameObject go)
	{
		// iTween ScaleFrom grows the object from zero scale back to its current scale over 0.5
		// seconds.
		iTween.ScaleFrom(go.gameObject,iTween.Hash("x",0,"y",0, "time",0.5, "easetype", iTween.EaseType.easeOutBack)); 
	}

	void playLevelUpAnime(GameObject go)
	{
		MonoSingleton<AudioManager>.instance.PlayInterfaceSE (AudioManager.SE_TYPE_IF.LV_UP); 
		// Plays the level-up sound and grows the image vertically from zero with an elastic ease.
		iTween.ScaleFrom(go.gameObject,iTween.Hash("y",0, "time",0.5, "easetype", iTween.EaseType.easeOutElastic)); 
	}
}
