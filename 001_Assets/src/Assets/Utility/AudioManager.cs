/*
 * Singleton audio player that adds its own AudioSource components to its GameObject when it is
 * initialized: a looping BGM source, a jingle source, a pool of three general SE sources used in
 * turn, a single SE source, a monster SE source and a voice source. Each public entry point maps
 * an enum value or scene name to a Resources path under Audio/ and loads the clip through
 * GetAudioClip before playing it. UpdateBGM picks music per scene and does not restart a track
 * that is already set, while PlayBGMForQuest clears that record. Jingles can stop the BGM and,
 * through a coroutine, restart it when they end. OnInitialize must run before any play method,
 * because every source is created there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoSingleton<AudioManager>
{
	public enum AUDIO_TYPE
	{
		BGM,
		SE,
		VOICE
	}

	public enum QUEST_BGM_TYPE
	{
		SEARCHING_NORMAL,
		SEARCHING_BOSS,
		RESULT_VICTORY,
		RESULT_DEFEAT
	}

	public enum JINGLE_TYPE
	{
		GACHA_RESULT,
		GACHA_NORMAL,
		GACHA_RARE,
		JOB_CHANGE,
		QUEST_DEATH,
		QUEST_START
	}

	public enum SE_TYPE_QUEST
	{
		NORMAL_ATTACK_SWORD,
		NORMAL_ATTACK_SPEAR,
		NORMAL_ATTACK_GUN,
		NORMAL_ATTACK_BOW,
		NORMAL_ATTACK_STAFF,
		NORMAL_ATTACK_HAND,
		USE_SKILL,
		DAMAGED,
		TRAP,
		HP_RECOVERY,
		WALK_STONE,
		WARNING_BOSS,
		CONTINUE,
		TIME_OVER
	}

	public enum SE_TYPE_IF
	{
		POSITIVE,
		NEGATIVE,
		OPEN_POPUP,
		LV_UP,
		JOB_LV_UP,
		GET_ITEM,
		OPEN_TREASURE_BOX,
		BALLOON_1,
		HEART_EFFECT,
		TOUCH_LV_UP,
		LOGIN_BONUS_STAMP
	}

	public enum SE_TYPE_MONSTER
	{
		MOVE,
		ATTACK,
		DAMAGED,
		DEAD
	}

	private const string SE_IF_POSITIVE = "se_i_002";

	private const string SE_IF_NEGATIVE = "se_i_003";

	private const string SE_IF_OPEN_POPUP = "se_i_004";

	private const string SE_IF_LV_UP = "se_i_005";

	private const string SE_IF_JOB_LV_UP = "se_i_006";

	private const string SE_IF_GET_ITEM = "se_i_008";

	private const string SE_IF_OPEN_TREASURE_BOX = "se_i_010";

	private const string SE_IF_BALLOON_1 = "se_i_011";

	private const string SE_IF_HEART_EFFECT = "se_i_013";

	private const string SE_IF_TOUCH_LV_UP = "se_i_015";

	private const string SE_IF_LOGIN_BONUS_STAMP = "se_i_016";

	private const string SE_Q_NORMAL_ATTACK_SWORD = "se_q_001";

	private const string SE_Q_NORMAL_ATTACK_SPEAR = "se_q_002";

	private const string SE_Q_NORMAL_ATTACK_GUN = "se_q_003";

	private const string SE_Q_NORMAL_ATTACK_BOW = "se_q_004";

	private const string SE_Q_NORMAL_ATTACK_STAFF = "se_q_005";

	private const string SE_Q_USE_SKILL = "se_q_006";

	private const string SE_Q_DAMAGED = "se_q_007";

	private const string SE_Q_TRAP = "se_q_010";

	private const string SE_Q_HP_RECOVERY = "se_q_013";

	private const string SE_Q_WALK_STONE = "se_q_014";

	private const string SE_Q_WARNING_BOSS = "se_q_016";

	private const string SE_Q_CONTINUE = "se_q_017";

	private const string SE_Q_TIME_OVER = "se_q_018";

	private const string SE_Q_NORMAL_ATTACK_HAND = "se_q_019";

	private const string MONSTER_SE_FILE_BASE = "se_m_";

	/// <summary>
	/// Offset in seconds used by PlayBGMForOnlyResult, both as the first seek point and as the
	/// point the track loops back to.
	/// </summary>
	private const float LOOP_START_POINT = 3.9f;

	private const string JINGLE_GACHA_RESULT = "jng_gatya_result";

	private const string JINGLE_GACHA_NORMAL = "jng_gatya_normal";

	private const string JINGLE_GACHA_RARE = "jng_gatya_up";

	private const string JINGLE_JOB_CHANGE = "jng_job_change";

	private const string JINGLE_QUEST_DEATH = "jng_death";

	private const string JINGLE_QUEST_START = "jng_start";

	/// <summary>
	/// Size of the general SE pool. The creation loop, the volume loop and each round-robin modulo
	/// below all use the same count, 3.
	/// </summary>
	private const int SE_MODULE_NUM = 3;

	/// <summary>
	/// Parts of the Resources paths. For example, Audio/ + Bgm/ + bgm_home gives
	/// Audio/Bgm/bgm_home.
	/// </summary>
	private const string BASE_PATH = "Audio/";

	private const string BGM_PATH = "Bgm/";

	private const string SE_PATH = "Se/";

	private const string VOICE_PATH = "Voices/";

	private const string JINGLE_PATH = "Jingle/";

	private const string BGM_TITLE = "bgm_title";

	private const string BGM_ROOM = "bgm_home";

	private const string BGM_BEFORE_SEARCH = "bgm_junbi";

	private const string BGM_SEARCH = "bgm_quest_normal";

	private const string BGM_SEARCH_BOSS = "bgm_quest_boss";

	private const string BGM_VICTORY = "bgm_result_win";

	private const string BGM_DEFEAT = "bgm_result_lose";

	private const string BGM_FUREAI = "bgm_fureai";

	private const string BGM_SCENARIO = "bgm_kaiwa";

	private const string BGM_SUSUME_JOSHIYUSHABU = "bgm_susume_joshiyushabu";

	/// <summary>
	/// Scene names that UpdateBGM matches against the name it is passed, to choose a track.
	/// </summary>
	private const string SCENE_TITLE = "Title";

	private const string SCENE_RESOURCE_DOWNLOAD = "Download";

	private const string SCENE_FIRST_RESOURCE_DOWNLOAD = "FirstDownLoad";

	private const string SCENE_HOME = "Home";

	private const string SCENE_ROOM = "Room";

	private const string SCENE_FRIEND = "Friend";

	private const string SCENE_ALBUM = "Album";

	private const string SCENE_PRESENT = "Present";

	private const string SCENE_MISSION = "Mission";

	private const string SCENE_COACH_INFO = "CoachInfo";

	private const string SCENE_COACH_INFO_DETAIL = "CoachInfoDetail";

	private const string SCENE_PURCHASE_HERO_STONE = "HeroStonePurchase";

	private const string SCENE_GACHA = "Gacha";

	private const string SCENE_EDIT_EQUIPMENT_JOB = "EquipJobForm";

	private const string SCENE_CHANGE_JOB = "JobChange";

	private const string SCENE_JOB_ABILITY = "JobAbility";

	private const string SCENE_EQUIPMENT_LIST = "EquipmentList";

	private const string SCENE_STILL_LIST = "Still";

	private const string SCENE_ITEM_LIST = "Item";

	private const string SCENE_EDIT_PARTY = "MemoryForm";

	private const string SCENE_AREA_SELECT = "AreaSelect";

	private const string SCENE_DUNGEON_SELECT = "DungeonSelect";

	private const string SCENE_QUEST_START = "QuestStart";

	private const string SCENE_MULTI_DUNGEON_SELECT = "MultiDungeonSelect";

	private const string SCENE_MULTI_EDIT_SETTING = "MultiEditSetting";

	private const string SCENE_MULTI_ROOM_SELECT = "MultiQuestRoomSelect";

	private const string SCENE_MULTI_QUEST_START = "MultiQuestStart";

	private const string SCENE_MULTI_QUEST_START_CLIENT = "MultiQuestStartForClient";

	private const string SCENE_QUEST = "Quest";

	private const string SCENE_RESULT = "Result";

	private const string SCENE_RESULT_FOR_TUTORIAL = "ResultForTutorial";

	private const string SCENE_FUREAI = "Touch";

	private const string SCENE_SCENARIO = "Talk";

	private const string SCENE_REVIEW = "Review";

	private const string SCENE_MENU = "Menu";

	/// <summary>
	/// Title-call voice clips, picked by index 0 to 5 in PlayTitleCall.
	/// </summary>
	private const string TITLE_CALL_KAORI = "tsq-vo-kao-home-041";

	private const string TITLE_CALL_KOMUGI = "tsq-vo-kom-home-041";

	private const string TITLE_CALL_MAYU = "tsq-vo-may-home-041";

	private const string TITLE_CALL_RIKAKO = "tsq-vo-rik-home-041";

	private const string TITLE_CALL_YUKIKA = "tsq-vo-yuk-home-041";

	private const string TITLE_CALL_KIARA = "tsq-vo-kia-home-041";

	/// <summary>
	/// Music source; each new track replaces its clip.
	/// </summary>
	private AudioSource bgmModule;

	/// <summary>
	/// Jingle source; it takes the BGM volume both at setup and in SetAudioVolume.
	/// </summary>
	private AudioSource jingleModule;

	/// <summary>
	/// Three SE sources used in turn, so a new effect does not cut off the two before it.
	/// </summary>
	private List<AudioSource> seModuleList;

	/// <summary>
	/// Index of the next pool source to use, kept in 0..2 and advanced after each play.
	/// </summary>
	private int seModuleTarget;

	/// <summary>
	/// Single source for PlaySpecialSE; each call replaces whatever it was playing, and StopGraphSE
	/// stops it.
	/// </summary>
	private AudioSource seModuleOnlyOne;

	private AudioSource seModuleMonster;

	private AudioSource voiceModule;

	private AudioClip beforeClip;

	/// <summary>
	/// Keeps InitAudioModule from adding a second set of AudioSources if it is called again.
	/// </summary>
	private bool isInitialized;

	private bool isPlayJingle;

	/// <summary>
	/// Track last chosen by UpdateBGM, used to avoid restarting the same music.
	/// </summary>
	private string currentBgmName = string.Empty;

	/// <summary>
	/// Filled on the first PlayVoice call. Entry i holds the identifier of master row i plus "/",
	/// for character id i+1.
	/// </summary>
	private List<string> charaIdentifierList = new List<string>();

	/// <summary>
	/// Hook from the singleton base; creates and configures every audio source.
	/// </summary>
	public override void OnInitialize()
	{
		this.InitAudioModule();
	}

	private void InitAudioModule()
	{
		if (!this.isInitialized)
		{
			// Stored settings default to 0.8, 0.5 and 1. They are clamped to 0..1, the AudioSource
			// volume range, in case stored values fall outside it.
			float bgmVolume = PlayerPrefs.GetFloat(PlayerPrefsUtility.PLAYER_PREFS_SETTING_BGM_VOLUME, 0.8f);
			float seVolume = PlayerPrefs.GetFloat(PlayerPrefsUtility.PLAYER_PREFS_SETTING_SE_VOLUME, 0.5f);
			float voiceVolume = PlayerPrefs.GetFloat(PlayerPrefsUtility.PLAYER_PREFS_SETTING_VOICE_VOLUME, 1f);
			bgmVolume = Mathf.Clamp01(bgmVolume);
			seVolume = Mathf.Clamp01(seVolume);
			voiceVolume = Mathf.Clamp01(voiceVolume);
			this.bgmModule = base.gameObject.AddComponent<AudioSource>();
			this.bgmModule.loop = true;
			// A panLevel of 0 plays the source as 2D, so the listener's position has no effect.
			this.bgmModule.panLevel = 0f;
			this.bgmModule.volume = bgmVolume;
			// On the 0 (highest) to 256 (lowest) priority scale, 192 ranks music below sources
			// left at the default of 128.
			this.bgmModule.priority = 192;
			this.seModuleTarget = 0;
			this.seModuleList = new List<AudioSource>();
			for (int i = 0; i < 3; i++)
			{
				this.seModuleList.Add(base.gameObject.AddComponent<AudioSource>());
				this.seModuleList[i].loop = false;
				this.seModuleList[i].panLevel = 0f;
				this.seModuleList[i].volume = seVolume;
			}
			this.seModuleOnlyOne = base.gameObject.AddComponent<AudioSource>();
			this.seModuleOnlyOne.loop = false;
			this.seModuleOnlyOne.panLevel = 0f;
			this.seModuleOnlyOne.volume = seVolume;
			this.seModuleMonster = base.gameObject.AddComponent<AudioSource>();
			this.seModuleMonster.loop = false;
			this.seModuleMonster.panLevel = 0f;
			this.seModuleMonster.volume = seVolume;
			this.voiceModule = base.gameObject.AddComponent<AudioSource>();
			this.voiceModule.loop = false;
			this.voiceModule.panLevel = 0f;
			this.voiceModule.volume = voiceVolume;
			this.jingleModule = base.gameObject.AddComponent<AudioSource>();
			this.jingleModule.loop = false;
			this.jingleModule.panLevel = 0f;
			// The jingle volume follows the music setting, not the SE setting.
			this.jingleModule.volume = bgmVolume;
			this.isInitialized = true;
		}
	}

	/// <summary>
	/// For SE, only pool source 0 is checked; the other pool, special and monster sources are not.
	/// </summary>
	public bool IsPlaying(AudioManager.AUDIO_TYPE type)
	{
		bool result = false;
		switch (type)
		{
		case AudioManager.AUDIO_TYPE.BGM:
			result = this.bgmModule.isPlaying;
			break;
		case AudioManager.AUDIO_TYPE.SE:
			result = this.seModuleList[0].isPlaying;
			break;
		case AudioManager.AUDIO_TYPE.VOICE:
			result = this.voiceModule.isPlaying;
			break;
		}
		return result;
	}

	/// <summary>
	/// Plays the positive or negative interface clip on the next pool source, then advances the
	/// index.
	/// </summary>
	public void PlayButtonSE(bool isPositiveButton = true)
	{
		string text = "se_i_002";
		if (!isPositiveButton)
		{
			text = "se_i_003";
		}
		this.seModuleList[this.seModuleTarget].clip = this.GetAudioClip("Audio/Se/Interface/" + text);
		this.seModuleList[this.seModuleTarget].Play();
		// Rotation wraps around: 0 → 1 → 2 → 0.
		this.seModuleTarget = (this.seModuleTarget + 1) % 3;
	}

	/// <summary>
	/// A value with no case returns an empty name, so the path ends at the Interface folder.
	/// </summary>
	private string GetSEFileName(AudioManager.SE_TYPE_IF type)
	{
		string empty = string.Empty;
		switch (type)
		{
		case AudioManager.SE_TYPE_IF.POSITIVE:
			empty = "se_i_002";
			break;
		case AudioManager.SE_TYPE_IF.NEGATIVE:
			empty = "se_i_003";
			break;
		case AudioManager.SE_TYPE_IF.OPEN_POPUP:
			empty = "se_i_004";
			break;
		case AudioManager.SE_TYPE_IF.LV_UP:
			empty = "se_i_005";
			break;
		case AudioManager.SE_TYPE_IF.JOB_LV_UP:
			empty = "se_i_006";
			break;
		case AudioManager.SE_TYPE_IF.GET_ITEM:
			empty = "se_i_008";
			break;
		case AudioManager.SE_TYPE_IF.OPEN_TREASURE_BOX:
			empty = "se_i_010";
			break;
		case AudioManager.SE_TYPE_IF.BALLOON_1:
			empty = "se_i_011";
			break;
		case AudioManager.SE_TYPE_IF.HEART_EFFECT:
			empty = "se_i_013";
			break;
		case AudioManager.SE_TYPE_IF.TOUCH_LV_UP:
			empty = "se_i_015";
			break;
		case AudioManager.SE_TYPE_IF.LOGIN_BONUS_STAMP:
			empty = "se_i_016";
			break;
		}
		return empty;
	}

	/// <summary>
	/// Always uses the single special source, replacing any clip there. The loop flag stays set
	/// until the next call changes it.
	/// </summary>
	public void PlaySpecialSE(AudioManager.SE_TYPE_IF type, bool loop = false)
	{
		string sEFileName = this.GetSEFileName(type);
		this.seModuleOnlyOne.clip = this.GetAudioClip("Audio/Se/Interface/" + sEFileName);
		this.seModuleOnlyOne.loop = loop;
		this.seModuleOnlyOne.Play();
	}

	public void PlayInterfaceSE(AudioManager.SE_TYPE_IF type, bool loop = false)
	{
		string sEFileName = this.GetSEFileName(type);
		this.seModuleList[this.seModuleTarget].clip = this.GetAudioClip("Audio/Se/Interface/" + sEFileName);
		this.seModuleList[this.seModuleTarget].Play();
		// Loop is set after Play and stays on that pool source. PlayButtonSE does not set loop, so
		// a later button sound on this slot inherits the flag.
		this.seModuleList[this.seModuleTarget].loop = loop;
		this.seModuleTarget = (this.seModuleTarget + 1) % 3;
	}

	/// <summary>
	/// Each tribe has a base number, and the enum value is added to it: MOVE adds 0, ATTACK 1,
	/// DAMAGED 2 and DEAD 3. Tribe 4 ATTACK gives 1+1 = se_m_002, and tribe 1 DEAD gives 21+3 =
	/// se_m_024. An unknown tribe uses base 0, giving se_m_000 to se_m_003.
	/// </summary>
	private string GetMonsterSEFileName(AudioManager.SE_TYPE_MONSTER sm, int tribeId)
	{
		int num = 0;
		switch (tribeId)
		{
		case 1:
			num = 21;
			break;
		case 2:
			num = 29;
			break;
		case 3:
			num = 33;
			break;
		case 4:
			num = 1;
			break;
		case 5:
			num = 13;
			break;
		case 6:
			num = 5;
			break;
		case 7:
			num = 9;
			break;
		case 8:
			num = 17;
			break;
		case 9:
			num = 25;
			break;
		}
		// D3 pads to three digits, so 5 becomes 005.
		return string.Format("{0}{1:D3}", "se_m_", num + (int)sm);
	}

	public void PlayMonsterSE(AudioManager.SE_TYPE_MONSTER stm, int tribeId, bool loop = false)
	{
		this.seModuleMonster.clip = this.GetAudioClip("Audio/Se/Monster/" + this.GetMonsterSEFileName(stm, tribeId));
		this.seModuleMonster.loop = loop;
		this.seModuleMonster.Play();
	}

	/// <summary>
	/// Maps the quest effect to its clip, sets loop before playing, and advances the pool index
	/// like the other pool users.
	/// </summary>
	public void PlayQuestSE(AudioManager.SE_TYPE_QUEST stq, bool loop = false)
	{
		string text = string.Empty;
		switch (stq)
		{
		case AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_SWORD:
			text = "se_q_001";
			break;
		case AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_SPEAR:
			text = "se_q_002";
			break;
		case AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_GUN:
			text = "se_q_003";
			break;
		case AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_BOW:
			text = "se_q_004";
			break;
		case AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_STAFF:
			text = "se_q_005";
			break;
		case AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_HAND:
			text = "se_q_019";
			break;
		case AudioManager.SE_TYPE_QUEST.USE_SKILL:
			text = "se_q_006";
			break;
		case AudioManager.SE_TYPE_QUEST.DAMAGED:
			text = "se_q_007";
			break;
		case AudioManager.SE_TYPE_QUEST.TRAP:
			text = "se_q_010";
			break;
		case AudioManager.SE_TYPE_QUEST.HP_RECOVERY:
			text = "se_q_013";
			break;
		case AudioManager.SE_TYPE_QUEST.WALK_STONE:
			text = "se_q_014";
			break;
		case AudioManager.SE_TYPE_QUEST.WARNING_BOSS:
			text = "se_q_016";
			break;
		case AudioManager.SE_TYPE_QUEST.CONTINUE:
			text = "se_q_017";
			break;
		case AudioManager.SE_TYPE_QUEST.TIME_OVER:
			text = "se_q_018";
			break;
		}
		this.seModuleList[this.seModuleTarget].clip = this.GetAudioClip("Audio/Se/Quest/" + text);
		this.seModuleList[this.seModuleTarget].loop = loop;
		this.seModuleList[this.seModuleTarget].Play();
		this.seModuleTarget = (this.seModuleTarget + 1) % 3;
	}

	/// <summary>
	/// charaInfoId is a 1-based position in the mst_chara table order. The path becomes
	/// Audio/Voices/&lt;identifier&gt;/&lt;voiceId&gt;.
	/// </summary>
	public void PlayVoice(int charaInfoId, string voiceId)
	{
		// The list is built only once. Rows added to the master data later are not picked up.
		if (this.charaIdentifierList.Count == 0)
		{
			DBRecord.mstChara[] mst_chara = WebApi.GI().masterDataTable.mst_chara;
			for (int i = 0; i < mst_chara.Length; i++)
			{
				this.charaIdentifierList.Add(mst_chara[i].identifier + "/");
			}
		}
		this.voiceModule.clip = this.GetAudioClip("Audio/Voices/" + this.GetCharaIdentifier(charaInfoId) + voiceId);
		this.voiceModule.Play();
	}

	/// <summary>
	/// Index 0 to 5 picks a title-call clip; any other value returns without playing. The clip is
	/// loaded from a separate Resources root, not through GetAudioClip.
	/// </summary>
	public void PlayTitleCall(int randomIndex)
	{
		string text = string.Empty;
		switch (randomIndex)
		{
		case 0:
			text = "tsq-vo-kao-home-041";
			break;
		case 1:
			text = "tsq-vo-kom-home-041";
			break;
		case 2:
			text = "tsq-vo-may-home-041";
			break;
		case 3:
			text = "tsq-vo-rik-home-041";
			break;
		case 4:
			text = "tsq-vo-yuk-home-041";
			break;
		case 5:
			text = "tsq-vo-kia-home-041";
			break;
		default:
			return;
		}
		this.voiceModule.clip = Resources.Load<AudioClip>("Manager/Sound/Audio/Voice/TitleCall/" + text);
		this.voiceModule.Play();
	}

	public void UpdateBGM(string sceneName)
	{
		// Quest and Result scenes are left to PlayBGMForQuest; they return before even the jingle
		// is stopped.
		if ("Quest" == sceneName || "Result" == sceneName)
		{
			return;
		}
		// Stopping the jingle also cancels its coroutine, so it cannot restart music after the
		// scene change.
		this.StopJingle();
		string text = string.Empty;
		switch (sceneName)
		{
		case "Title":
		case "Download":
			text = "bgm_title";
			break;
		case "FirstDownLoad":
			text = "bgm_susume_joshiyushabu";
			break;
		case "Home":
		case "Room":
		case "Friend":
		case "Album":
		case "Present":
		case "Mission":
		case "CoachInfo":
		case "CoachInfoDetail":
		case "HeroStonePurchase":
		case "Menu":
		case "EquipJobForm":
		case "JobChange":
		case "JobAbility":
		case "EquipmentList":
		case "Still":
		case "Item":
		case "MemoryForm":
			text = "bgm_home";
			// Home plays the preparation track instead while the quest manager exists and a quest
			// is active.
			if ("Home" == sceneName && null != SingletonMono<QuestManager>.Instance && QuestManager.ActiveQuest != null)
			{
				text = "bgm_junbi";
			}
			break;
		case "AreaSelect":
		case "DungeonSelect":
		case "QuestStart":
		case "MultiDungeonSelect":
		case "MultiEditSetting":
		case "MultiQuestRoomSelect":
		case "MultiQuestStart":
		case "MultiQuestStartForClient":
		case "Gacha":
			text = "bgm_junbi";
			break;
		case "Touch":
			text = "bgm_fureai";
			break;
		case "Talk":
		case "Review":
			text = "bgm_kaiwa";
			break;
		case "Quest":
			text = "bgm_quest_normal";
			break;
		}
		// An unlisted scene keeps the current music unchanged.
		if (string.Empty == text)
		{
			return;
		}
		// Room to Friend both map to bgm_home, so that music continues without restarting. If it
		// was stopped, for example by a jingle, it resumes from the start.
		if (this.currentBgmName != text)
		{
			this.currentBgmName = text;
			this.PlayBGM(text);
		}
		else if (!this.bgmModule.isPlaying)
		{
			this.bgmModule.Play();
		}
	}

	/// <summary>
	/// Volumes set here are not clamped or saved to PlayerPrefs. BGM also sets the jingle volume,
	/// and SE sets all five SE sources.
	/// </summary>
	public void SetAudioVolume(AudioManager.AUDIO_TYPE type, float vol)
	{
		switch (type)
		{
		case AudioManager.AUDIO_TYPE.BGM:
			this.bgmModule.volume = vol;
			this.jingleModule.volume = vol;
			break;
		case AudioManager.AUDIO_TYPE.SE:
			for (int i = 0; i < 3; i++)
			{
				this.seModuleList[i].volume = vol;
			}
			this.seModuleMonster.volume = vol;
			this.seModuleOnlyOne.volume = vol;
			break;
		case AudioManager.AUDIO_TYPE.VOICE:
			this.voiceModule.volume = vol;
			break;
		}
	}

	public void PlayBGMForQuest(AudioManager.QUEST_BGM_TYPE type)
	{
		string text = string.Empty;
		float num = 0f;
		// Clearing the name makes the next UpdateBGM reload its track even if the names match.
		this.currentBgmName = string.Empty;
		switch (type)
		{
		case AudioManager.QUEST_BGM_TYPE.SEARCHING_NORMAL:
			text = "bgm_quest_normal";
			break;
		case AudioManager.QUEST_BGM_TYPE.SEARCHING_BOSS:
			text = "bgm_quest_boss";
			break;
		case AudioManager.QUEST_BGM_TYPE.RESULT_VICTORY:
			text = "bgm_result_win";
			break;
		case AudioManager.QUEST_BGM_TYPE.RESULT_DEFEAT:
			text = "bgm_result_lose";
			break;
		}
		if (string.Empty == text)
		{
			return;
		}
		if (0f < num)
		{
			this.PlayBGM(text, num);
		}
		else
		{
			// num stays 0, so the chosen track loops from its start.
			this.PlayBGM(text);
		}
	}

	public string playingBGMName()
	{
		// Throws if no BGM clip has been set yet.
		return this.bgmModule.clip.name;
	}

	public void PlayJingle(AudioManager.JINGLE_TYPE type, bool stopBGM = true)
	{
		string text = string.Empty;
		// GACHA_NORMAL, GACHA_RARE, QUEST_DEATH and QUEST_START are one-time. GACHA_RESULT and
		// JOB_CHANGE restart the BGM afterward when stopBGM is true.
		bool oneTime = false;
		switch (type)
		{
		case AudioManager.JINGLE_TYPE.GACHA_NORMAL:
			text = "jng_gatya_normal";
			oneTime = true;
			break;
		case AudioManager.JINGLE_TYPE.GACHA_RARE:
			text = "jng_gatya_up";
			oneTime = true;
			break;
		case AudioManager.JINGLE_TYPE.GACHA_RESULT:
			text = "jng_gatya_result";
			break;
		case AudioManager.JINGLE_TYPE.JOB_CHANGE:
			text = "jng_job_change";
			break;
		case AudioManager.JINGLE_TYPE.QUEST_DEATH:
			text = "jng_death";
			oneTime = true;
			break;
		case AudioManager.JINGLE_TYPE.QUEST_START:
			text = "jng_start";
			oneTime = true;
			break;
		}
		if (string.Empty == text)
		{
			return;
		}
		this.PlayJingle(text, stopBGM, oneTime);
	}

	/// <summary>
	/// The previous jingle and its restart coroutine are stopped first. For JOB_CHANGE with
	/// stopBGM, the BGM is stopped, the jingle plays, and the BGM then plays again from the start
	/// of the track.
	/// </summary>
	private void PlayJingle(string fileName, bool stopBGM, bool oneTime)
	{
		this.StopJingle();
		if (stopBGM)
		{
			this.StopBGM();
		}
		this.jingleModule.loop = false;
		this.jingleModule.clip = this.GetAudioClip("Audio/Jingle/" + fileName);
		this.jingleModule.Play();
		if (stopBGM && !oneTime)
		{
			// Started by name so that StopCoroutine("AfterJingleFinish") in StopJingle can cancel
			// it.
			base.StartCoroutine("AfterJingleFinish", stopBGM);
		}
	}

	private IEnumerator AfterJingleFinish(bool stopBGM)
	{
		// Waits while a clip exists, is playing, and has not reached its length. The wait exits
		// early if the jingle is stopped or cleared.
		while (this.jingleModule.clip != null && this.jingleModule.isPlaying && this.jingleModule.clip.length > this.jingleModule.time)
		{
			yield return null;
		}
		if (stopBGM)
		{
			this.bgmModule.Play();
		}
		yield break;
	}

	/// <summary>
	/// Replays the current clip once without looping; the coroutine then seeks to startPosition and
	/// loops.
	/// </summary>
	private void PlayBGM(float startPosition)
	{
		this.bgmModule.loop = false;
		this.bgmModule.Play();
		base.StartCoroutine("SetLoopFromSettingPosition", startPosition);
	}

	/// <summary>
	/// Same as the float overload, but loads the named track first.
	/// </summary>
	private void PlayBGM(string fileName, float startPosition)
	{
		this.bgmModule.loop = false;
		this.bgmModule.clip = this.GetAudioClip("Audio/Bgm/" + fileName);
		this.bgmModule.Play();
		base.StartCoroutine("SetLoopFromSettingPosition", startPosition);
	}

	private void PlayBGM(string fileName)
	{
		this.bgmModule.loop = true;
		this.bgmModule.clip = this.GetAudioClip("Audio/Bgm/" + fileName);
		this.bgmModule.Play();
	}

	/// <summary>
	/// Starts the victory track 3.9 s in, at Audio/Bgm/bgm_result_win, and later loops back to 3.9
	/// s.
	/// </summary>
	private void PlayBGMForOnlyResult()
	{
		this.bgmModule.clip = this.GetAudioClip(string.Format("{0}{1}{2}", "Audio/", "Bgm/", "bgm_result_win"));
		this.bgmModule.time = 3.9f;
		this.bgmModule.Play();
		base.StartCoroutine("SetLoopFromSettingPosition", 3.9f);
	}

	/// <summary>
	/// True only for the six jingle clip names.
	/// </summary>
	private bool IsJingle(string beforeClipName)
	{
		bool result = false;
		switch (beforeClipName)
		{
		case "jng_gatya_normal":
			result = true;
			break;
		case "jng_gatya_up":
			result = true;
			break;
		case "jng_gatya_result":
			result = true;
			break;
		case "jng_job_change":
			result = true;
			break;
		case "jng_death":
			result = true;
			break;
		case "jng_start":
			result = true;
			break;
		}
		return result;
	}

	private IEnumerator SetLoopFromSettingPosition(float startPosition)
	{
		// Waits until the current playback stops, whether it ended or was stopped.
		while (this.bgmModule.isPlaying)
		{
			yield return null;
		}
		this.bgmModule.time = startPosition;
		this.bgmModule.loop = true;
		this.bgmModule.Play();
		// Turns loop off again and starts another run of this coroutine, so the wait-then-seek
		// cycle repeats each time playback stops.
		this.PlayBGM(startPosition);
		yield break;
	}

	private void StopBGM()
	{
		this.bgmModule.Stop();
		// Also cancels every running loop coroutine started by name, so stopped music is not
		// restarted.
		base.StopCoroutine("SetLoopFromSettingPosition");
	}

	/// <summary>
	/// Cancels AfterJingleFinish, so a jingle stopped early does not restart the BGM.
	/// </summary>
	private void StopJingle()
	{
		this.jingleModule.Stop();
		base.StopCoroutine("AfterJingleFinish");
	}

	/// <summary>
	/// Stops only the special SE source; the pool, monster and voice sources keep playing.
	/// </summary>
	public void StopGraphSE()
	{
		this.seModuleOnlyOne.Stop();
	}

	/// <summary>
	/// Returns null for an empty path or a clip that is not found in Resources. Callers assign that
	/// null as the clip.
	/// </summary>
	private AudioClip GetAudioClip(string filePath)
	{
		if (filePath == string.Empty)
		{
			return null;
		}
		AudioClip audioClip = Resources.Load<AudioClip>(filePath);
		if (!audioClip)
		{
			return null;
		}
		return audioClip;
	}

	/// <summary>
	/// 1-based: charaId 1 reads entry 0. An id of 0 or one above the count throws from the list
	/// indexer, and PlayVoice must have filled the list first.
	/// </summary>
	private string GetCharaIdentifier(int charaId)
	{
		return this.charaIdentifierList[charaId - 1];
	}
}
