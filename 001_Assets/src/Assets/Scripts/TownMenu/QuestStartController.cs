/*
 * Fills the quest start screen for the selected dungeon once, in Start. It shows the dungeon's
 * name, time limit, new-challenge icon, clear stars, best time, unlock job icon and the costs of
 * the start options. It also sets the static gem counts that other code reads. The reward button
 * later opens the item popup for the same dungeon id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class QuestStartController : MonoBehaviour 
{
	private const string STAR_ICON1_PATH = "new/AreaSelect/star_icon1";  
	private const string STAR_ICON2_PATH = "new/AreaSelect/star_icon2"; 
	private const string TRESUREBOX_ICON1_PATH = "new/AreaSelect/strongbox_icon1"; 
	private const string TRESUREBOX_ICON2_PATH = "new/AreaSelect/strongbox_icon2";

	public const int RareDropUpMstItemId = 1001; 
	public const int ExpUpMstItemId = 1002; 
	public const int ContinueMstItemId = 1003; 
	public const int NowEndMstItemId = 1004;

	public static int ExpUpNeedGemCount { get; private set; } 
	public static int RareDropUpNeedGemCount { get; private set; } 
	public static int NowEndNeedGemCount { get; private set; }

	[SerializeField]
	private InitItemPopup _initItemPopup; 
	[SerializeField]
	private MonsterIconControl _monsterIconControl;
	[SerializeField]
	private PreconditionIconControl _preconditionIconControl; 
	[SerializeField] 
	private DungeonInfo _dungeonInfo = new DungeonInfo(); 
	[SerializeField]
	private StartInfo _startInfo = new StartInfo(); 
	
    int _mstDungeonId;

	private void Awake (){} 
	private void Start () 
	{
		// The gem costs are read from value settings, while the rare-drop cost is fixed at 2.
		ExpUpNeedGemCount = WebApiUtility.GetValueSettingInt(WebApiUtility.ValueSettingKey.UseGemNumExpUp); 
		RareDropUpNeedGemCount = 2; 
		NowEndNeedGemCount = WebApiUtility.GetValueSettingInt(WebApiUtility.ValueSettingKey.UseGemNumNowEnd); 
		_mstDungeonId = SingletonMono<GameDataManager>.Instance.SelectedDungeonId; 
		
		// An id of 0 falls back to dungeon 1, and the reward popup uses that same id.
		if(_mstDungeonId == 0) 
		{
			_mstDungeonId = 1; 
		} 

		var dungeon = WebApi.GI().masterDataTable.mst_dungeon.FirstOrDefault(dungeon1 => dungeon1.id == _mstDungeonId); 

		if(dungeon == null) 
		{
			// For an unknown dungeon, the screen is left as it is in the scene.
			return; 
		} 

		var trnUserDungeons = WebApi.GI().trnUserTable.trn_user_dungeon; 
		var userDungeon = trnUserDungeons.FirstOrDefault(v => v.dungeon_info_id == dungeon.id); 
		_dungeonInfo.NameText.text = dungeon.name; 
		// Seconds are added to DateTime(0) and formatted as hours, minutes and seconds. For
		// example, 3725 gives 01:02:05; a day or more wraps, since days are not shown.
		var limitTime = new System.DateTime(0).AddSeconds(dungeon.limit_time); 
		_dungeonInfo.LimitTimeText.text = limitTime.ToString("HH:mm:ss"); 

		if(userDungeon == null || userDungeon.challenge_flg == 0) 
		{
			_dungeonInfo.newIcon.SetActive (true); 
		} 
		else 
		{ 
			_dungeonInfo.newIcon.SetActive (false); 
		}
		// All three stars are reset first, then the first clear_rank stars are replaced. For
		// example, clear_rank 2 changes stars 0 and 1. clear_rank must not exceed the number of
		// star images.
		_dungeonInfo.StarImages[0].sprite = Resources.Load<Sprite>(STAR_ICON2_PATH); 
		_dungeonInfo.StarImages[1].sprite = Resources.Load<Sprite>(STAR_ICON2_PATH); 
		_dungeonInfo.StarImages[2].sprite = Resources.Load<Sprite>(STAR_ICON2_PATH); 
		if(userDungeon != null) 
		{ 
			for(var i = 0; i < userDungeon.clear_rank; ++i) 
			{ 
				_dungeonInfo.StarImages[i].sprite = Resources.Load<Sprite>(STAR_ICON1_PATH); 
			} 
		} 
		
		_dungeonInfo.BestTime.text = "00:00:00"; 
		// The best time is shown only when clear_flg is 1; otherwise it stays zero.
		if(userDungeon != null && userDungeon.clear_flg == 1) 
		{ 
			var tiemVal = new System.DateTime(0).AddSeconds(userDungeon.clear_time); 
			_dungeonInfo.BestTime.text = tiemVal.ToString("HH:mm:ss"); 
		} 
		
		// unlock_job_info_id is 1-based, so 3 selects JobIconSprites[2]. A value of 0 means no
		// job, and the computed -1 is then never used.
		int jobId = dungeon.unlock_job_info_id - 1; 
		if(dungeon.unlock_job_info_id != 0) 
		{ 
			_dungeonInfo.TreasureImage.sprite = Resources.Load<Sprite>(TRESUREBOX_ICON2_PATH); 
			_dungeonInfo.JobIconObj.SetActive(true); 
			_dungeonInfo.JobIconObj.GetComponent<Image>().sprite = _dungeonInfo.JobIconSprites[jobId];
		} 
		else 
		{ 
			_dungeonInfo.TreasureImage.sprite = Resources.Load<Sprite>(TRESUREBOX_ICON1_PATH); 
			_dungeonInfo.JobIconObj.SetActive(false); 
		} 

		// D3 pads the count to three digits, so 5 shows as 005.
		_startInfo.ExpUpNameText.text = string.Format("【{0}】×{1:D3}", "ゆうしゃ石", ExpUpNeedGemCount); 
		_startInfo.RareUpNameText.text = string.Format("【{0}】×{1:D3}", "ゆうしゃ石", RareDropUpNeedGemCount); 

		// OneTimeFreeText is changed only when the free option is not available. It then shows one
		// item if the item can be consumed, and the gem cost otherwise.
		if(!TrnUserDataUtility.CanUseFreeNowEnd()) 
		{ 
			var text = _startInfo.OneTimeFreeText; 
			text.color = Color.white; 
			if(TrnUserDataUtility.CanConsumeItem(NowEndMstItemId)) 
			{ 
				var mstItem = WebApiUtility.getMstItem(NowEndMstItemId); 
				text.text = string.Format("【{0}】×{1:D3}", mstItem.name, 1); 
			} 
			else 
			{ 
				text.text = string.Format("【{0}】×{1:D3}", "ゆうしゃ石", NowEndNeedGemCount); 
			} 
		} 
		
		_monsterIconControl.setMonsterIconList(dungeon); 
		_preconditionIconControl.setPreconditionIconList(dungeon);
	}

	public void OnClickDungeonReward()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		_initItemPopup.InitPopup(_mstDungeonId);
	}

	[System.Serializable]
	public class DungeonInfo 
	{ 
		public Text NameText; 
		public Text LimitTimeText; 
		public List<Image> MonsterIconImages;
		public List<Image> StarImages; 
		public Text BestTime;
		public Image TreasureImage;
		public GameObject JobIconObj;
		public Sprite[] JobIconSprites; 
		public GameObject newIcon; 
	} 
	[System.Serializable]
	public class StartInfo
	{
		public Text ExpUpNameText;
		public Text RareUpNameText;
		public Text OneTimeFreeText;
		public Text ReturnTimeText;
	}
}
