// Part of the host (stands for the Unity player and the project's scene files, which are not here):
// the scene table, scene name -> the root controllers that the scene would hold. A type that is not built
// (still on the Compile Remove list) is named in a log line and left out of its scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static class SceneTable
	{
		public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
		{
			{ "Title", new[] { "ControlTitle", "GameObjectLoader" } },
			{ "Maintenance", new[] { "MaintenanceSceneController" } },
			{ "Download", new[] { "DownloadControl" } },
			{ "Bonus", new[] { "InitBonus" } },
			{ "Home", new[] { "HomeStartManager", "HomeQuestStateController", "HomeBannerButton", "HomeCharacterMessage", "CharacterChange", "HomeMenuBatchSetup", "HomeReternEffect", "HomeQuestTimeUpdate", "ControlTutorialInHome", "WebviewManager", "HomeBannerSetup", "GrobalMenuManager", "ControlGlobalNavi", "MoveScene" } },
			{ "Friend", new[] { "InitFriendList", "ControlFriendTab", "ControlFriendPopup", "InitCoachInfo", "ControlGlobalNavi", "MoveScene" } },
			{ "CoachInfo", new[] { "InitCoachInfo", "ControlCoachInfo", "ControlGlobalNavi", "MoveScene" } },
			{ "CoachInfoDetail", new[] { "InitCoachInfodetail", "ControlCoachInfoDetail", "ControlGlobalNavi", "MoveScene" } },
			{ "Album", new[] { "AlbumLeaderCharacter", "ControlGlobalNavi", "MoveScene" } },
			{ "Still", new[] { "InitStillList", "ControlStill", "ControlGlobalNavi", "MoveScene" } },
			{ "MemoryForm", new[] { "InitMemoryForm", "CharacterParameterSetting", "MemoryFormStillSetting", "MemoryFormTotalHpSetting", "MemoryFormDetailController", "ControlGlobalNavi", "MoveScene" } },
			{ "EquipJobForm", new[] { "JobParameterSetting", "CharacterFocusSetting", "ControlTutorialInEquipJobForm", "ControlGlobalNavi", "MoveScene" } },	// ScrollPerspectiveScaler: under its scroll view (SceneObjects)
			{ "EquipmentList", new[] { "InitEquipmentList", "ControlGlobalNavi", "MoveScene" } },
			{ "JobChange", new[] { "JobChangePopUpControl", "JobInformationSetting", "ControlGlobalNavi", "MoveScene" } },	// JobChangeScrollControl: under its scroll view (SceneObjects)
			{ "JobAbility", new[] { "CharacterAbilityControl", "JobAbilityTouchControl", "ControlGlobalNavi", "MoveScene" } },
			{ "Item", new[] { "initItemList", "ControlItem", "ControlGlobalNavi", "MoveScene" } },
			{ "HeroStonePurchase", new[] { "ControlHeroStone", "ControlGlobalNavi", "MoveScene" } },
			{ "Setting", new[] { "ControlSetting", "ControlGlobalNavi", "MoveScene" } },
			{ "DataPortingPublish", new[] { "DataPortingPublishController", "ControlGlobalNavi", "MoveScene" } },
			{ "Exchange", new[] { "ControlExchange", "ControlGlobalNavi", "MoveScene" } },
			{ "Gacha", new[] { "GachaControl", "GachaScrollControl", "GachaPopupControl", "GachaConnection", "GachaOneMorePopup", "GachaExecuteDirection", "GachaResultControl", "GachaDetailPopupControl", "ControlGlobalNavi", "ControlHeaderData", "MoveScene" } },
			{ "Present", new[] { "ControlPresent", "ControlGlobalNavi", "ControlHeaderData", "MoveScene" } },
			{ "Mission", new[] { "MissionList", "MissionTabControl", "MissionConnection", "MissionPopup", "ShowMissionPopup", "ControlGlobalNavi", "ControlHeaderData", "MoveScene" } },
			{ "Debug", new[] { "DebugInputManager", "CharaDataControl", "EquipDataControl", "ItemDataControl", "MemoryDataControl" } },	// no name in the code: the debug editors' screen
			{ "Room", new[] { "ControlGlobalNavi", "MoveScene" } },
			{ "Menu", new[] { "ControlGlobalNavi", "MoveScene", "WebviewManager" } },
			{ "Touch", new[] { "TouchStartManager", "ControlGlobalNavi", "MoveScene" } },
			{ "AreaSelect", new[] { "AreaSelectTabControl", "ControlTutorialInAreaSelect", "ControlGlobalNavi", "MoveScene" } },
			{ "DungeonSelect", new[] { "DungeonSelectControl", "ControlTutorialInDungeonSelect", "InitItemPopup", "ControlGlobalNavi", "MoveScene" } },
			{ "Talk", new[] { "TalkControl", "ControlGlobalNavi", "MoveScene" } },
			{ "QuestStart", new[] { "QuestStartController", "QuestStartButtonControl", "ControlTutorialInQuestStart", "StartErrorPopupControl", "CharacterParameterSetting", "ControlGlobalNavi", "MoveScene" } },
			{ "Quest", new[] { "QuestMenuManager", "QuestEffectController", "ControlGlobalNavi", "MoveScene" } },
			{ "Result", new[] { "ResultTouchControl", "ResultControl", "ExpBarControl", "AcquisitionControl", "ResultGraphControl", "ResultTrapControl", "ControlGlobalNavi", "MoveScene" } },
			{ "Review", new[] { "ReviewControl", "ControlGlobalNavi", "MoveScene" } },
			{ "MultiEditSetting", new[] { "CharacterParameterSettingForMulti", "CheckSelectedMember", "MemoryFormStillSetting", "InitMemoryForm", "ControlGlobalNavi", "MoveScene" } },
			{ "MultiDungeonSelect", new[] { "DungeonSelectControl", "InitItemPopup", "ControlGlobalNavi", "MoveScene" } },
			{ "MultiQuestRoomSelect", new[] { "MultiRoomController", "ControlGlobalNavi", "MoveScene" } },
			// ControlMultiQuestStart, ControlLeftTime and ControlGlobalNavi sit on the objects the code finds by name (SceneObjects)
			{ "MultiQuestStart", new[] { "CharacterParameterSettingForMulti", "QuestStartButtonControl", "ReturnPopUpControl", "MoveScene" } },
			{ "NewQuestForTutorial", new[] { "ControlTutorialInQuest", "QuestEffectController", "ControlGlobalNavi", "MoveScene" } },
			{ "ResultForTutorial", new[] { "ControlTutorialInResult", "ResultTouchControl", "ControlTutorialExpGauge" } },
		};

		// the length of arrays that the scenes hold (scene objects, art), as "Type.field"
		public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
		{
			{ "InitBonus.bonusNodes", 15 },			// 15 days of login bonus
			{ "DownloadControl.OutSideBarList", 21 },	// the progress meter in steps of 5 %
			{ "InitFriendList.taps", 4 },				// friends, received, sent, search
			{ "FriendNode.buttonInApplyNode", 2 },		// deny, accept
			{ "InitCoachInfodetail.gradeGauges", 4 },	// GRADE_POSITION
			{ "InitCoachInfodetail.charaLevels", 4 },	// one a heroine (mst_chara)
			{ "InitCoachInfodetail.charaNames", 4 },
			{ "InitCoachInfodetail.jobLevels", 6 },		// JOB_TYPE_ORDER
			{ "InitCoachInfodetail.etcRecord", 10 },	// ETC_RECORD
			{ "InitStillList.jobIcons", 6 },			// one a job (JOB_TYPE)
			{ "InitStillList.jobIconsInStillCard", 6 },
			{ "InitStillList.memberButtons", 5 },		// one a heroine, then "all"
			{ "InitStillList.jobButtons", 7 },			// one a job, then "all"
			{ "InitStillList.sortButtons", 2 },			// newest, limit break
			{ "MemoryFormDetailController.m_targetJobs", 6 },	// one a job (JOB_TYPE)
			{ "JobIconController._sprites", 6 },		// job icons, one a job
			{ "InitEquipmentList.tabbuttons", 3 },		// all, weapons, protectors
			{ "InitEquipmentList.equipmentTypeButtons", 9 },	// the 8 equipment families (CONDITION_TYPE), then "all"
			{ "InitEquipmentList.sortButtons", 4 },		// rarity, new, limit break, level
			{ "ControlEquipmentDetail.normalGauges", 4 },	// attack, defense, speed, search
			{ "ControlEquipmentDetail.gaugeValues", 4 },
			{ "JobLevelUpItemControl.m_jobLevelUpItems", 3 },	// the items a job level up needs
			{ "JobChangeLevelupConfirm.m_itemTexts", 3 },
			{ "initItemList.sortButtons", 3 },		// new, count, default
			{ "MissionCellControl.m_rewardList", 2 },	// a mission's reward slots (MissionPopup shows up to 2)
			{ "ControlTutorialExpGauge._characterStatusGo", 3 }, { "ControlTutorialExpGauge._ExpBarList", 3 }, { "ControlTutorialExpGauge._BallonList", 3 },	// the tutorial result: the party's three
			{ "ControlTutorialExpGauge._LevelUpBallonList", 3 }, { "ControlTutorialExpGauge._LevelUpImageList", 3 },
			{ "CharaDataControl._Job_Level", 6 }, { "CharaDataControl._Input_Job_Level", 6 }, { "CharaDataControl._Job_Level_Max", 6 },	// JOB_LIST's six jobs
			{ "DungeonInfo.StarImages", 3 },		// QuestStartController: the clear rank's three stars
			{ "LogNode._iconSprites", 3 },			// a quest log's icon: battle, treasure, other
			{ "QuestEffectController._statusIcons", 4 },	// the buff icons of the three party members and the enemy
			{ "QuestEffectController._charaEffects", 3 },	// the party's three walking characters
			{ "QuestEffectController._monsterPrefabs", 3 },	// a monster per tribe (mst_tribe 1..3)
			{ "QuestEffectController._damageEffectRoots", 4 },	// where damage numbers show: three characters and the enemy
			{ "ExpBarControl._characterStatusGo", 3 },		// Result: the party's three banners, exp bars and balloons
			{ "ExpBarControl._ExpBarList", 3 },
			{ "ExpBarControl._BallonList", 3 },
			{ "ExpBarControl._LevelUpBallonList", 3 },
			{ "ExpBarControl._LevelUpImageList", 3 },
		};

		// the number of sprites in a sheet of art that the code indexes, by the start of its path
		public static readonly Dictionary<string, int> SpriteSheets = new Dictionary<string, int>
		{
			{ "Sprites/Face/", 11 },	// face sheets: AssetLoader.FaceTextureElement.Expression 1..10 (ReviewControl's Object[11])
		};

		// the scene objects that a scene holds inactive at first (popups shown by the code), as "Type.field" or as the path
		// of a SceneObjects entry; a Resources prefab path: the prefab is saved inactive
		public static readonly string[] InactiveFields =
		{
			"DownloadControl.popup", "DownloadControl._popupPermission",
			"InitBonus.lgoinBonusBasePopup", "InitBonus.loginBonusPopup", "InitBonus.surpriseBonusPopup",
			"InitFriendList.noTargetPopup", "ControlFriendPopup.canvas", "InitCoachInfo.detailWindow",
			"ControlCoachInfoDetail.popupCoachName", "ControlCoachInfoDetail.popupComment", "InitCoachInfodetail.popup",
			"ControlStillDetail.body", "InitStillList.closeButton", "InitStillList.stillCardMask", "MemoryFormDetailController.m_controller",
			"JobChangePopUpControl._Conttoller_NeedItem", "JobChangePopUpControl._Conttoller_Confirmation", "JobChangePopUpControl._Conttoller_Result",
			"JobChangePopUpControl._Conttoller_ItemInfo", "JobChangePopUpControl._Conttoller_JobChange", "JobChangePopUpControl._Controller_jobNotLean",
			"JobChangePopUpControl._jobDirection", "JobDirectionController.m_jobChangeController", "JobDirectionController.m_jobLevelUpController",
			"InitEquipmentList.messageWindow", "CharacterAbilityControl.m_refinePopupController", "EquipAbilitySetting.DetailController", "AbilityListControl.DetailController",
			"initItemList.popup", "ControlItem.popup", "ControlItem.salePopup",
			"ControlHeroStone.popupAgeExtra", "ControlHeroStone.popupKick", "ControlHeroStone.popupConfirm", "ControlHeroStone.popupDetail",
			"ControlPurchase.popup", "ProductNode.sale",
			"DataPortingPublishController._panel_Complete", "PublishInputFieldManager.m_errorPopup",
			"GachaPopupControl.m_executePopup", "GachaPopupControl.m_detailPopup", "GachaPopupControl.m_shortagePopup", "GachaConnection.m_direction", "GachaConnection.m_gachaResult",
			"ControlPresent.popup", "ControlPresent.presentResultPopup",
			"MissionConnection.m_resultPopup", "ShowMissionPopup.missionPopup",
			"ControlTitle.errorPopup",
			"DebugInputManager._PopUp",
			"Canvas_Touch/Panel/Popup_Lvup/Popup", "Canvas_Touch/Panel/Popup_NoPoint/Popup",
			"QuestStartButtonControl._fullScreenEffectView", "QuestMenuManager._statusPopup", "QuestCanvas/ItemErrorPopup",
			"CheckSelectedMember.popup", "MemoryFormStillSetting.popup", "MultiRoomController.popup", "Canvas_MultiQuestStart/Popup_Leave/Canvas_Popup",
			"ControlMultiQuestStart.countDownPopup", "ControlMultiQuestStart._aloneStartPopup", "QuestStartButtonControl._aloneStartPopup",
			"Prefabs/Tutorial/Canvas_Tutorial", "ControlTutorialInQuestStart._fullScreenEffectView", "ControlTutorial.popup", "ControlTutorial.commonPopup", "ControlTutorial.coachNamePopup",
		};

		// the named scene objects that the code finds by path or whose parents it reads, by scene ("path" or "path:Script"; see EngineHost)
		public static readonly Dictionary<string, string[]> SceneObjects = new Dictionary<string, string[]>
		{
			{ "Touch", new[] { "Main Camera:Camera", "EventSystem", "SSCamera", "Canvas_GlobalNavi/Panel/Header:ControlHeaderData",
				"Canvas_Touch/Panel/Parameters/Gauge/Bar", "Canvas_Touch/Panel/Parameters/SelectMenuGroup",
				"Canvas_Touch/Panel/Parameters/BannerGroup/Content:ControlTouchRank",
				"Canvas_Touch/Panel/Popup_Lvup/Popup",
				"Canvas_Touch/Panel/Popup_NoPoint/Popup" } },
			{ "AreaSelect", new[] { "AreaSelectTabControl/NormalTab", "AreaSelectTabControl/EventTab", "AreaSelectTabControl/CoopTab", "AreaSelectTabControl/PastTab" } },
			// the carousels' scripts, under their scroll views (the code reads their transform.parent)
			{ "EquipJobForm", new[] { "CharacterScroll/ScrollPerspectiveScaler:ScrollPerspectiveScaler" } },
			{ "JobChange", new[] { "JobScroll/JobChangeScrollControl:JobChangeScrollControl" } },
			{ "Friend", new[] { "InitCoachInfo/detailWindow:PopupController" } },	// the profile window that ShowFriendDetail opens and its back button closes
			{ "CoachInfoDetail", new[] { "InitCoachInfodetail/Popup_Input:PopupController" } },	// the popup ControlCoachInfoDetail opens and InitCoachInfodetail closes (every PopupController field of the scene refers to it: name and comment alike)
			{ "DungeonSelect", new[] { "StartBg/Title" } },
			{ "MultiDungeonSelect", new[] { "StartBg/Title" } },
			{ "MultiQuestStart", new[] { "Canvas_MultiQuestStart:ControlMultiQuestStart", "Canvas_MultiQuestStart/ScrollView/Content/Time:ControlLeftTime",
				"Canvas_MultiQuestStart/Popup_Leave/Canvas_Popup", "Canvas_GlobalNavi:ControlGlobalNavi" } },
			{ "Quest", new[] { "QuestCanvas/ItemErrorPopup" } },	// shown when the server refuses a continue for want of items (20005)
			{ "Result", new[] { "Main Camera", "ResultGraphControl/_ClearRankBaseGo/Star1", "ResultGraphControl/_ClearRankBaseGo/Star2", "ResultGraphControl/_ClearRankBaseGo/Star3" } },
		};

		// the scripts that a Resources prefab carries from its start (their own Awake/Start, fields that refer to each
		// other), by its path; a placeholder gets any other script at its first GetComponent
		public static readonly Dictionary<string, string[]> PrefabScripts = new Dictionary<string, string[]>
		{
			{ "Prefabs/Touch/Live2D_Canvas", new[] { "LAppModelProxy", "Live2DManager" } },
			{ "Prefabs/Touch/HeartEffect", new[] { "HeartEffect", "ReturnObject" } },
		};

		// the tag of a Resources prefab, by its path
		public static readonly Dictionary<string, string> PrefabTags = new Dictionary<string, string>
		{
			{ "Prefabs/Touch/Live2D_Canvas", "Fureai" }, { "Prefabs/Touch/Live2dManager", "Fureai" },
			{ "Prefabs/Tutorial/Canvas_Tutorial", "RootObject" },	// leaves with the scene that made it
		};

		// the fields that refer to an asset, not to a scene object (a prefab the code instantiates, or art), as "Type.field"
		public static readonly string[] PrefabFields =
		{
			"QuestEffectController._sdCharaPrefab", "QuestEffectController._monsterPrefabs",
			"QuestEffectController._treasureEffectPrefab", "QuestEffectController._trapEffectPrefab",
			"MultiRoomController.roomNodePrefab", "MultiRoomController.flgImage", "MultiRoomController.baseImg",	// a room node, and its art (blank)
			"ControlTutorialInQuest.numberEffectPrefab", "ControlTutorialInQuest.treasureEffectPrefab", "ResultTouchControl._friendPreferListPrefab",
		};

		// component kinds of which a prefab holds one only (the code tells its prefabs apart by them)
		public static readonly string[][] ExclusiveComponents =
		{
			new[] { "DungeonNode", "StoryQuestNode" },	// DungeonSelectControl: a normal or a story quest node
		};

		// fields that the scene or prefab leaves empty, as "Type.field" (the code finds the object itself)
		public static readonly string[] EmptyFields =
		{
			"CharacterChange.m_live2dCanvas",	// the Live2D canvas is made at run time by HomeStartManager
			"QuestEffectController._questMenuManager",	// NewQuestForTutorial's effects play without a QuestMenuManager (Quest's refers to its root)
			"ControlFriendPopup.popup",	// the code takes the PopupController from its canvas
		};

		// the root controllers that a scene holds several of, told apart by a serialized number, as "Type.field"
		public static readonly Dictionary<string, int> RootCopies = new Dictionary<string, int>
		{
			{ "CharacterParameterSetting.m_index", 3 },	// the party's three members
			{ "MemoryFormStillSetting.m_index", 10 },		// the ten memory (still) slots
			{ "CharacterParameterSettingForMulti.index", 3 },	// a co-op room's three members
		};

		// the scene objects that sit deeper than right under their owner (the code reaches their parent), as "Type.field"
		// ("" = a root object of the scene)
		public static readonly Dictionary<string, string> FieldParents = new Dictionary<string, string>
		{
			{ "MissionCellControl.m_limitDate", "LimitTime/Frame" },	// the frame hidden for a mission without a time limit
			{ "StillNode.limitBreak", "LimitBreak" },			// the limit-break frame that GachaDetailStillPopup hides
			{ "initItemList.priceText", "itemDetail/price" },		// the price in the detail panel's price box, shown with it
			{ "QuestStartButtonControl._questStartEffect", "_fullScreenEffectView" },	// the start effect plays when its view is shown
			{ "ResultTouchControl.CanvasForResultTreasure", "" },	// a root canvas of the Result scene (""), cloned for the rewards
			{ "ExpBarControl._ExpBarList", "_characterStatusGo{0}/ExpBar" },	// each member's exp bar in its banner, which co-op hides for the others
			{ "ControlTutorial.coachNamePopup", "Popup_CoachName" },	// the coach-name window inside the popup that closes with it
			{ "ControlTutorialInQuest.enemyName", "EnemyInfo" },		// the enemy's name in its panel, hidden once it is beaten
			{ "ControlTutorialInQuestStart._questStartEffect", "_fullScreenEffectView" },	// the tutorial's start effect, as QuestStartButtonControl's
			{ "ControlEquipmentDetail.equippedCharaImage", "equippedCharaFrame" },	// the wearer's image in its frame, hidden for gear nobody wears
			{ "ControlTouchRank.leftButton", ".." }, { "ControlTouchRank.rightButton", ".." },	// the rank list's arrows, beside its Content (not among its nodes)
		};

		// the numbers that the scene sets on serialized fields, as "Type.field"
		public static readonly Dictionary<string, float> SceneValues = new Dictionary<string, float>
		{
			{ "ControlTouchRank.nodeWidth", 640 },	// a rank banner's width, the screen's (UpdateBanner centres the list at 320): an arrow moves one rank
		};

		// the assets whose content the code reads (data files) that scene objects refer to, as "Type.field" -> Resources path
		public static readonly Dictionary<string, string> SceneAssets = new Dictionary<string, string>
		{
			{ "DummyDataLoader.m_masterData", "DummyData/MasterData" },
			{ "DummyDataLoader.m_trnUserData", "DummyData/TrnUserData" },
			{ "Live2DManager.tempData_1", "Live2D/tempData_1" },	// the Live2D prefab's model path, name and serif data
		};

		// a scene played on its own, as in the editor: DummyDataLoader at its root fills the data from its two files
		public static void PlayOnItsOwn(string scene)
		{
			string[] roots;
			Scenes.TryGetValue(scene, out roots);
			EngineHost.RegisterScene(scene, new[] { "DummyDataLoader" }.Concat(roots ?? new string[0])
				.Select(name => Type.GetType(name + ", Assembly-CSharp")).Where(type => type != null).ToArray());
		}

		public static void Register()
		{
			foreach (var asset in SceneAssets) EngineHost.SceneAssets[asset.Key] = asset.Value;
			foreach (var copies in RootCopies) EngineHost.RootCopies[copies.Key] = copies.Value;
			foreach (var objects in SceneObjects) EngineHost.SceneObjects[objects.Key] = objects.Value;
			foreach (var prefab in PrefabScripts) EngineHost.PrefabScripts[prefab.Key] = prefab.Value;
			foreach (var prefab in PrefabTags) EngineHost.PrefabTags[prefab.Key] = prefab.Value;
			foreach (string field in EmptyFields) EngineHost.EmptyFields.Add(field);
			foreach (var length in ArrayLengths) EngineHost.ArrayLengths[length.Key] = length.Value;
			foreach (string field in InactiveFields) EngineHost.InactiveFields.Add(field);
			foreach (string field in PrefabFields) EngineHost.PrefabFields.Add(field);
			foreach (string[] group in ExclusiveComponents) if (!EngineHost.ExclusiveComponents.Contains(group)) EngineHost.ExclusiveComponents.Add(group);
			foreach (var sheet in SpriteSheets) EngineHost.SpriteSheets[sheet.Key] = sheet.Value;
			foreach (var parents in FieldParents) EngineHost.FieldParents[parents.Key] = parents.Value;
			foreach (var value in SceneValues) EngineHost.SceneValues[value.Key] = value.Value;
			foreach (var scene in Scenes)
			{
				var types = new List<Type>();
				foreach (string name in scene.Value)
				{
					Type type = Type.GetType(name + ", Assembly-CSharp");
					if (type == null)
					{
						Console.WriteLine("scene " + scene.Key + ": " + name + " is not built, left out");
						continue;
					}
					types.Add(type);
				}
				EngineHost.RegisterScene(scene.Key, types.ToArray());
			}
		}
	}
}
