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
			{ "Home", new[] { "HomeStartManager", "HomeQuestStateController", "HomeBannerButton", "HomeCharacterMessage", "CharacterChange", "HomeMenuBatchSetup", "HomeReternEffect", "HomeQuestTimeUpdate", "ControlTutorialInHome", "WebviewManager", "HomeBannerSetup", "GrobalMenuManager", "ControlGlobalNavi", "MoveScene" } },
			{ "Room", new[] { "ControlGlobalNavi", "MoveScene" } },
			{ "Menu", new[] { "ControlGlobalNavi", "MoveScene", "WebviewManager" } },
			{ "Touch", new[] { "TouchStartManager", "ControlGlobalNavi", "MoveScene" } },
		};

		// the length of arrays that the scenes hold (scene objects, art), as "Type.field"
		public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
		{
			{ "InitBonus.bonusNodes", 15 },			// 15 days of login bonus
			{ "DownloadControl.OutSideBarList", 21 },	// the progress meter in steps of 5 %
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
			"Canvas_Touch/Panel/Popup_Lvup/Popup", "Canvas_Touch/Panel/Popup_NoPoint/Popup",
		};

		// the named scene objects that the code finds by path, by scene ("path" or "path:Script"; see EngineHost)
		public static readonly Dictionary<string, string[]> SceneObjects = new Dictionary<string, string[]>
		{
			{ "Touch", new[] { "Main Camera:Camera", "EventSystem", "SSCamera", "Canvas_GlobalNavi/Panel/Header:ControlHeaderData",
				"Canvas_Touch/Panel/Parameters/Gauge/Bar", "Canvas_Touch/Panel/Parameters/SelectMenuGroup",
				"Canvas_Touch/Panel/Parameters/BannerGroup/Content:ControlTouchRank",
				"Canvas_Touch/Panel/Popup_Lvup:InitLevelupPopup", "Canvas_Touch/Panel/Popup_Lvup/Popup",
				"Canvas_Touch/Panel/Popup_NoPoint/Popup" } },
		};

		// the scripts that a Resources prefab carries, by its path
		public static readonly Dictionary<string, string[]> PrefabScripts = new Dictionary<string, string[]>
		{
			{ "Prefabs/Touch/Live2D_Canvas", new[] { "LAppModelProxy", "Live2DManager" } },
			{ "Prefabs/Touch/Live2dManager", new[] { "ControlTouch" } },
			{ "Prefabs/Touch/HeartEffect", new[] { "HeartEffect", "ReturnObject" } },
		};

		// the tag of a Resources prefab, by its path
		public static readonly Dictionary<string, string> PrefabTags = new Dictionary<string, string>
		{
			{ "Prefabs/Touch/Live2D_Canvas", "Fureai" }, { "Prefabs/Touch/Live2dManager", "Fureai" },
		};

		// fields that the scene or prefab leaves empty, as "Type.field" (the code finds the object itself)
		public static readonly string[] EmptyFields =
		{
			"CharacterChange.m_live2dCanvas",	// the Live2D canvas is made at run time by HomeStartManager
		};

		// asset fields that hold a Resources asset of the project, as "Type.field" -> its path
		public static readonly Dictionary<string, string> AssetFields = new Dictionary<string, string>
		{
			{ "Live2DManager.tempData_1", "Live2D/tempData_1" },	// the model's path, name and serif data
		};

		public static void Register()
		{
			foreach (var objects in SceneObjects) EngineHost.SceneObjects[objects.Key] = objects.Value;
			foreach (var prefab in PrefabScripts) EngineHost.PrefabScripts[prefab.Key] = prefab.Value;
			foreach (var prefab in PrefabTags) EngineHost.PrefabTags[prefab.Key] = prefab.Value;
			foreach (string field in EmptyFields) EngineHost.EmptyFields.Add(field);
			foreach (var asset in AssetFields) EngineHost.AssetFields[asset.Key] = asset.Value;
			foreach (var length in ArrayLengths) EngineHost.ArrayLengths[length.Key] = length.Value;
			foreach (string field in InactiveFields) EngineHost.InactiveFields.Add(field);
			foreach (var sheet in SpriteSheets) EngineHost.SpriteSheets[sheet.Key] = sheet.Value;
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
