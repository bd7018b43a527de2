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
			{ "AreaSelect", new[] { "AreaSelectTabControl", "ControlTutorialInAreaSelect", "ControlGlobalNavi", "MoveScene" } },
			{ "DungeonSelect", new[] { "DungeonSelectControl", "ControlTutorialInDungeonSelect", "InitItemPopup", "ControlGlobalNavi", "MoveScene" } },
			{ "Talk", new[] { "TalkControl" } },
			{ "QuestStart", new[] { "QuestStartController", "QuestStartButtonControl", "ControlTutorialInQuestStart", "StartErrorPopupControl", "ControlGlobalNavi", "MoveScene" } },
			{ "Quest", new[] { "QuestMenuManager", "QuestEffectController", "ControlGlobalNavi", "MoveScene" } },
			{ "Result", new[] { "ResultTouchControl", "ResultControl", "ExpBarControl", "AcquisitionControl", "ResultGraphControl", "ResultTrapControl" } },
			{ "Review", new[] { "ReviewControl" } },
		};

		// the length of arrays that the scenes hold (scene objects, art), as "Type.field"
		public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
		{
			{ "InitBonus.bonusNodes", 15 },			// 15 days of login bonus
			{ "DownloadControl.OutSideBarList", 21 },	// the progress meter in steps of 5 %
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

		// a field's scene object that the scene holds under another field's object, as "Type.field" -> "otherField" ("" = a root)
		public static readonly Dictionary<string, string> ChildFields = new Dictionary<string, string>
		{
			{ "QuestStartButtonControl._questStartEffect", "_fullScreenEffectView" },	// the start effect plays when its view is shown
			{ "ResultTouchControl.CanvasForResultTreasure", "" },	// a canvas of the Result scene, cloned for the rewards
		};

		// the scene objects that the code finds by path (GameObject.Find) or counts, by scene ("Root/child/..." under that root)
		public static readonly Dictionary<string, string[]> SceneObjects = new Dictionary<string, string[]>
		{
			{ "AreaSelect", new[] { "AreaSelectTabControl/NormalTab", "AreaSelectTabControl/EventTab", "AreaSelectTabControl/CoopTab", "AreaSelectTabControl/PastTab" } },
			{ "DungeonSelect", new[] { "StartBg/Title" } },
			{ "Result", new[] { "Main Camera", "ResultGraphControl/_ClearRankBaseGo/Star1", "ResultGraphControl/_ClearRankBaseGo/Star2", "ResultGraphControl/_ClearRankBaseGo/Star3" } },
		};

		// the Component/GameObject fields that refer to a prefab the code instantiates (not to a scene object), as "Type.field"
		public static readonly string[] PrefabFields =
		{
			"QuestEffectController._sdCharaPrefab", "QuestEffectController._monsterPrefabs",
			"QuestEffectController._treasureEffectPrefab", "QuestEffectController._trapEffectPrefab",
		};

		// component kinds of which a prefab holds one only (the code tells its prefabs apart by them)
		public static readonly string[][] ExclusiveComponents =
		{
			new[] { "DungeonNode", "StoryQuestNode" },	// DungeonSelectControl: a normal or a story quest node
		};

		// the scene objects that a scene holds inactive at first (popups shown by the code), as "Type.field"
		public static readonly string[] InactiveFields =
		{
			"DownloadControl.popup", "DownloadControl._popupPermission",
			"InitBonus.lgoinBonusBasePopup", "InitBonus.loginBonusPopup", "InitBonus.surpriseBonusPopup",
			"QuestStartButtonControl._fullScreenEffectView", "QuestMenuManager._statusPopup",
		};

		public static void Register()
		{
			foreach (var length in ArrayLengths) EngineHost.ArrayLengths[length.Key] = length.Value;
			foreach (string field in InactiveFields) EngineHost.InactiveFields.Add(field);
			foreach (string field in PrefabFields) EngineHost.PrefabFields.Add(field);
			foreach (string[] group in ExclusiveComponents) if (!EngineHost.ExclusiveComponents.Contains(group)) EngineHost.ExclusiveComponents.Add(group);
			foreach (var sheet in SpriteSheets) EngineHost.SpriteSheets[sheet.Key] = sheet.Value;
			foreach (var child in ChildFields) EngineHost.ChildFields[child.Key] = child.Value;
			foreach (var objects in SceneObjects) EngineHost.SceneObjects[objects.Key] = objects.Value;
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
