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
			{ "HeroStonePurchase", new[] { "ControlHeroStone", "ControlGlobalNavi", "MoveScene" } },
			{ "Setting", new[] { "ControlSetting", "ControlGlobalNavi", "MoveScene" } },
			{ "DataPortingPublish", new[] { "DataPortingPublishController", "ControlGlobalNavi", "MoveScene" } },
			{ "Exchange", new[] { "ControlExchange", "ControlGlobalNavi", "MoveScene" } },
			{ "Gacha", new[] { "GachaControl", "GachaScrollControl", "GachaPopupControl", "GachaConnection", "GachaOneMorePopup", "GachaExecuteDirection", "GachaResultControl", "GachaDetailPopupControl", "ControlGlobalNavi", "ControlHeaderData", "MoveScene" } },
			{ "Present", new[] { "ControlPresent", "ControlGlobalNavi", "ControlHeaderData", "MoveScene" } },
			{ "Mission", new[] { "MissionList", "MissionTabControl", "MissionConnection", "MissionPopup", "ControlGlobalNavi", "ControlHeaderData", "MoveScene" } },
		};

		// the length of arrays that the scenes hold (scene objects, art), as "Type.field"
		public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
		{
			{ "InitBonus.bonusNodes", 15 },			// 15 days of login bonus
			{ "DownloadControl.OutSideBarList", 21 },	// the progress meter in steps of 5 %
			{ "MissionCellControl.m_rewardList", 2 },	// a mission's reward slots (MissionPopup shows up to 2)
		};

		// the number of sprites in a sheet of art that the code indexes, by the start of its path
		public static readonly Dictionary<string, int> SpriteSheets = new Dictionary<string, int>
		{
			{ "Sprites/Face/", 11 },	// face sheets: AssetLoader.FaceTextureElement.Expression 1..10 (ReviewControl's Object[11])
		};

		// the scene objects that a scene holds inactive at first (popups shown by the code), as "Type.field"
		public static readonly string[] InactiveFields =
		{
			"DownloadControl.popup", "DownloadControl._popupPermission",
			"InitBonus.lgoinBonusBasePopup", "InitBonus.loginBonusPopup", "InitBonus.surpriseBonusPopup",
			"ControlHeroStone.popupAgeExtra", "ControlHeroStone.popupKick", "ControlHeroStone.popupConfirm", "ControlHeroStone.popupDetail",
			"ControlPurchase.popup", "ProductNode.sale",
			"DataPortingPublishController._panel_Complete", "PublishInputFieldManager.m_errorPopup",
			"GachaPopupControl.m_executePopup", "GachaPopupControl.m_detailPopup", "GachaPopupControl.m_shortagePopup", "GachaConnection.m_direction", "GachaConnection.m_gachaResult",
			"ControlPresent.popup", "ControlPresent.presentResultPopup",
			"MissionConnection.m_resultPopup",
		};

		// the scene objects that sit deeper than right under their owner (the code reaches their parent), as "Type.field"
		public static readonly Dictionary<string, string> FieldParents = new Dictionary<string, string>
		{
			{ "MissionCellControl.m_limitDate", "LimitTime/Frame" },	// the frame hidden for a mission without a time limit
			{ "StillNode.limitBreak", "LimitBreak" },			// the limit-break frame that GachaDetailStillPopup hides
		};

		public static void Register()
		{
			foreach (var length in ArrayLengths) EngineHost.ArrayLengths[length.Key] = length.Value;
			foreach (string field in InactiveFields) EngineHost.InactiveFields.Add(field);
			foreach (var sheet in SpriteSheets) EngineHost.SpriteSheets[sheet.Key] = sheet.Value;
			foreach (var parents in FieldParents) EngineHost.FieldParents[parents.Key] = parents.Value;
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
