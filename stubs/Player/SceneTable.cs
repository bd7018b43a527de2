// Part of the host (stands for the Unity player and the project's scene files, which are not here):
// the scene table, scene name -> the root controllers that the scene would hold. A type that is not built
// (still on the Compile Remove list) is named in a log line and left out of its scene.
using System;
using System.Collections.Generic;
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
			{ "Home", new[] { "HomeStartManager", "HomeQuestStateController", "HomeBannerButton", "HomeCharacterMessage", "CharacterChange", "HomeMenuBatchSetup", "HomeReternEffect", "HomeQuestTimeUpdate", "ControlTutorialInHome", "WebviewManager" } },
			{ "EquipJobForm", new[] { "ScrollPerspectiveScaler", "JobParameterSetting", "CharacterFocusSetting", "ControlTutorialInEquipJobForm", "ControlGlobalNavi", "MoveScene" } },
			{ "EquipmentList", new[] { "InitEquipmentList", "ControlGlobalNavi", "MoveScene" } },
			{ "JobChange", new[] { "JobChangeScrollControl", "JobChangePopUpControl", "JobInformationSetting", "ControlGlobalNavi", "MoveScene" } },
			{ "JobAbility", new[] { "CharacterAbilityControl", "JobAbilityTouchControl", "ControlGlobalNavi", "MoveScene" } },
			{ "Item", new[] { "initItemList", "ControlItem", "ControlGlobalNavi", "MoveScene" } },
		};

		// the length of arrays that the scenes hold (scene objects, art), as "Type.field"
		public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
		{
			{ "InitBonus.bonusNodes", 15 },			// 15 days of login bonus
			{ "DownloadControl.OutSideBarList", 21 },	// the progress meter in steps of 5 %
			{ "InitEquipmentList.tabbuttons", 3 },		// all, weapons, protectors
			{ "InitEquipmentList.equipmentTypeButtons", 9 },	// the 8 equipment families (CONDITION_TYPE), then "all"
			{ "InitEquipmentList.sortButtons", 4 },		// rarity, new, limit break, level
			{ "ControlEquipmentDetail.normalGauges", 4 },	// attack, defense, speed, search
			{ "ControlEquipmentDetail.gaugeValues", 4 },
			{ "JobLevelUpItemControl.m_jobLevelUpItems", 3 },	// the items a job level up needs
			{ "JobChangeLevelupConfirm.m_itemTexts", 3 },
			{ "initItemList.sortButtons", 3 },		// new, count, default
		};

		// the number of sprites in a sheet of art that the code indexes, by the start of its path
		public static readonly Dictionary<string, int> SpriteSheets = new Dictionary<string, int>
		{
			{ "Sprites/Face/", 11 },	// face sheets: AssetLoader.FaceTextureElement.Expression 1..10 (ReviewControl's Object[11])
		};

		// the scene object a root controller sits under (the code reads its transform.parent), by type name
		public static readonly Dictionary<string, string> RootParents = new Dictionary<string, string>
		{
			{ "ScrollPerspectiveScaler", "CharacterScroll" },	// the carousel's content under its scroll view
			{ "JobChangeScrollControl", "JobScroll" },
		};

		// where a scene object sits below the component that holds it, as "Type.field" -> path (elsewhere a direct child)
		public static readonly Dictionary<string, string> FieldParents = new Dictionary<string, string>
		{
			{ "initItemList.priceText", "itemDetail/price" },	// the price in the detail panel's price box, shown with it
		};

		// the scene objects that a scene holds inactive at first (popups shown by the code), as "Type.field"
		public static readonly string[] InactiveFields =
		{
			"DownloadControl.popup", "DownloadControl._popupPermission",
			"InitBonus.lgoinBonusBasePopup", "InitBonus.loginBonusPopup", "InitBonus.surpriseBonusPopup",
			"JobChangePopUpControl._Conttoller_NeedItem", "JobChangePopUpControl._Conttoller_Confirmation", "JobChangePopUpControl._Conttoller_Result",
			"JobChangePopUpControl._Conttoller_ItemInfo", "JobChangePopUpControl._Conttoller_JobChange", "JobChangePopUpControl._Controller_jobNotLean",
			"JobChangePopUpControl._jobDirection", "JobDirectionController.m_jobChangeController", "JobDirectionController.m_jobLevelUpController",
			"InitEquipmentList.messageWindow", "CharacterAbilityControl.m_refinePopupController", "EquipAbilitySetting.DetailController", "AbilityListControl.DetailController",
			"initItemList.popup", "ControlItem.popup", "ControlItem.salePopup",
		};

		public static void Register()
		{
			foreach (var length in ArrayLengths) EngineHost.ArrayLengths[length.Key] = length.Value;
			foreach (string field in InactiveFields) EngineHost.InactiveFields.Add(field);
			foreach (var sheet in SpriteSheets) EngineHost.SpriteSheets[sheet.Key] = sheet.Value;
			foreach (var parent in RootParents) EngineHost.RootParents[parent.Key] = parent.Value;
			foreach (var parent in FieldParents) EngineHost.FieldParents[parent.Key] = parent.Value;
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
