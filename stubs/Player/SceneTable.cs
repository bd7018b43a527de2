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
			{ "Friend", new[] { "InitFriendList", "ControlFriendTab", "ControlFriendPopup", "InitCoachInfo", "ControlGlobalNavi", "MoveScene" } },
			{ "CoachInfo", new[] { "InitCoachInfo", "ControlCoachInfo", "ControlGlobalNavi", "MoveScene" } },
			{ "CoachInfoDetail", new[] { "InitCoachInfodetail", "ControlCoachInfoDetail", "ControlGlobalNavi", "MoveScene" } },
			{ "Album", new[] { "AlbumLeaderCharacter", "ControlGlobalNavi", "MoveScene" } },
			{ "Still", new[] { "InitStillList", "ControlStill", "ControlGlobalNavi", "MoveScene" } },
			{ "MemoryForm", new[] { "InitMemoryForm", "CharacterParameterSetting", "MemoryFormStillSetting", "MemoryFormTotalHpSetting", "MemoryFormDetailController", "ControlGlobalNavi", "MoveScene" } },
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
			"InitFriendList.noTargetPopup", "ControlFriendPopup.canvas", "InitCoachInfo.detailWindow",
			"ControlCoachInfoDetail.popupCoachName", "ControlCoachInfoDetail.popupComment", "InitCoachInfodetail.popup",
			"ControlStillDetail.body", "InitStillList.closeButton", "InitStillList.stillCardMask", "MemoryFormDetailController.m_controller",
		};

		// the root controllers that a scene holds several of, told apart by a serialized number, as "Type.field"
		public static readonly Dictionary<string, int> RootCopies = new Dictionary<string, int>
		{
			{ "CharacterParameterSetting.m_index", 3 },	// the party's three members
			{ "MemoryFormStillSetting.m_index", 10 },		// the ten memory (still) slots
		};

		// the scene objects that lie inside another object of their owner, as "Type.field" -> the path from the owner
		public static readonly Dictionary<string, string> FieldParents = new Dictionary<string, string>
		{
			{ "StillNode.limitBreak", "LimitBreak" },	// a still not owned hides the limit break's frame, not the node
		};

		public static void Register()
		{
			foreach (var copies in RootCopies) EngineHost.RootCopies[copies.Key] = copies.Value;
			foreach (var parent in FieldParents) EngineHost.FieldParents[parent.Key] = parent.Value;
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
