// Stand-in for the game's server (not part of the client, not rebuilt): the table of request keys (WebApi.cs) and the
// Player/* and System/* answers: register / log in (social_key, resource_url, BonusInfo), all data, badges, tutorial
// progress, name and comment, data transfer (move data id + password), access url, master tables by version, time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	internal static partial class Api
	{
		public const int ErrorConnection = 10001;		// SimpleLoader.ERROR_CODE_ERROR
		public const int ErrorUnknownApi = 10002;
		public const int ErrorSession = 10003;			// category Session: back to title
		public const int ErrorItemShort = 20005;		// QuestMenuManager: "Request Item isn't enough"
		public const int ErrorCostShort = 20010;		// not enough hero stones / coins
		public const int ErrorNameLength = 20034;		// ControlTutorial.ShowCoachNamePopup
		public const int ErrorNotInRoom = 20040;
		public const int ErrorRoomNotExists = 20043;	// MultiRoomController.ERROR_ROOM_NOT_EXISTS
		public const int ErrorMoveData = 20050;
		public const int ErrorRoomNotChange = 21046;	// ControlMultiQuestStart.ERROR_CODE_NOT_CHANGE (the leader's last check before the start)
		public const int ErrorRoomFull = 21049;
		public const int ErrorNotPurchased = 30001;
		public const int ErrorDungeonResult = 200004;	// WebApi.A_ERROR_DUNGEON_RESULT_MISMATCH

		/// <summary>Every key WebApi sends, with its answer.</summary>
		public static readonly Dictionary<string, Func<Ctx, JsonNode>> Handlers = new Dictionary<string, Func<Ctx, JsonNode>>
		{
			{ "Player/login", PlayerLogin },
			{ "Player/getAllData", PlayerGetAllData },
			{ "Player/check", PlayerCheck },
			{ "Player/retry", PlayerRetry },
			{ "Player/updateTutorialProgress", PlayerUpdateTutorialProgress },
			{ "Player/changeName", PlayerChangeName },
			{ "Player/changeComment", PlayerChangeComment },
			{ "Player/getMoveDataId", PlayerGetMoveDataId },
			{ "Player/setMoveDataPassword", PlayerSetMoveDataPassword },
			{ "Player/execMoveData", PlayerExecMoveData },
			{ "System/getAccessUrl", SystemGetAccessUrl },
			{ "System/getMasterTableByVersion", SystemGetMasterTableByVersion },
			{ "System/getSyncTime", c => Ok() },
			{ "Dungeon/startDungeon", DungeonStart },
			{ "Dungeon/endDungeon", c => DungeonEnd(c, 0) },
			{ "Dungeon/abortDungeon", c => DungeonAbort(c, 0) },
			{ "Dungeon/executeContinue", c => DungeonContinue(c, 0) },
			{ "Dungeon/nowEndDungeon", c => DungeonNowEnd(c, 0) },
			{ "Dungeon/story", DungeonStory },
			{ "Dungeon/multiRoomCheck", MultiRoomCheck },
			{ "Dungeon/multiRoomList", MultiRoomList },
			{ "Dungeon/multiRoomCreate", MultiRoomCreate },
			{ "Dungeon/multiRoomEntry", MultiRoomEntry },
			{ "Dungeon/multiRoomLeave", MultiRoomLeave },
			{ "Dungeon/multiOrganizeParty", MultiOrganizeParty },
			{ "Dungeon/multiStartDungeon", MultiStart },
			{ "Dungeon/multiEndDungeon", c => DungeonEnd(c, 1) },
			{ "Dungeon/multiAbortDungeon", c => DungeonAbort(c, 1) },
			{ "Dungeon/multiExecuteContinue", c => DungeonContinue(c, 1) },
			{ "Dungeon/multiNowEndDungeon", c => DungeonNowEnd(c, 1) },
			{ "Gacha/getList", GachaGetList },
			{ "Gacha/execute", GachaExecute },
			{ "Present/takePresent", PresentTake },
			{ "Mission/takeReward", MissionTakeReward },
			{ "Charge/do", c => c.Fail(ErrorNotPurchased) },
			{ "Friend/getFriendList", FriendGetList },
			{ "Friend/search", FriendSearch },
			{ "Friend/communication", FriendCommunication },
			{ "Chara/organizeParty", CharaOrganizeParty },
			{ "Chara/setStill", CharaSetStill },
			{ "Chara/changeJob", CharaChangeJob },
			{ "Chara/levelupJob", CharaLevelupJob },
			{ "Chara/setAbility", CharaSetAbility },
			{ "Equip/changeEquip", EquipChange },
			{ "Item/sell", ItemSell },
			{ "Fureai/update", FureaiUpdate },
			{ "Debug/chara", DebugChara },
			{ "Debug/equip", DebugEquip },
			{ "Debug/item", DebugItem },
			{ "Debug/still", DebugStill },
		};

		/// <summary>Keys answered without a known social key.</summary>
		public static readonly HashSet<string> WithoutPlayer = new HashSet<string>
		{
			"Player/login", "Player/execMoveData", "System/getAccessUrl", "System/getMasterTableByVersion", "System/getSyncTime",
		};

		/// <summary>An ApiResult with its ErrorCode (most screens read ApiResult["ErrorCode"]).</summary>
		private static JsonObject Ok(int errorCode = 0)
		{
			return new JsonObject { ["ErrorCode"] = errorCode };
		}

		// ---- Player ----

		/// <summary>
		/// An empty social key registers a player and answers its key; a known key logs in. Once a day after the
		/// tutorial, the day's login bonus goes to the present box and its mst_login_reward id to BonusInfo.login.
		/// </summary>
		private static JsonNode PlayerLogin(Ctx c)
		{
			string key = J.Str(c.Body["social_key"]);
			if (string.IsNullOrEmpty(key))
			{
				c.Player = c.Data.CreatePlayer(null, J.Str(c.Body["device_id"]));
				// another player asks the newcomer to be friends
				foreach (Player npc in c.Data.Npcs)
				{
					JsonObject f = c.Add(npc, "trn_user_friend");
					f["friend_id"] = c.Player.Id;
					f["status"] = 0;
					break;
				}
			}
			else if (c.Player == null)
			{
				return c.Fail(ErrorSession);
			}
			Player p = c.Player;
			c.AllTables = true;
			p.DeviceId = J.Str(c.Body["device_id"]) ?? p.DeviceId;

			var result = Ok();
			result["social_key"] = p.SocialKey;
			result["resource_url"] = c.Data.AssetUrl;

			string today = DateTime.Now.ToString("yyyy-MM-dd");
			if (p.LastBonusDate != today)
			{
				c.Progress("login", 1);
			}
			if (p.LastBonusDate != today && J.Int(c.Me["tutorial_progress"]) >= GameData.TutorialEnd)
			{
				p.LastBonusDate = today;
				int day = J.Int(c.Me["continue_login_count"]) % 15 + 1;
				c.Me["continue_login_count"] = day;
				c.Me["login_count"] = J.Int(c.Me["login_count"]) + 1;
				JsonObject reward = LoginRewards(c, BonusDaily).FirstOrDefault(r => J.Int(r["day"]) == day);
				var login = new JsonArray();
				if (reward != null)
				{
					login.Add(GiveLoginReward(c, reward));
				}
				// a surprise bonus in its season is given once
				var surprise = new JsonArray();
				foreach (JsonObject once in LoginRewards(c, BonusSurprise).ToList())
				{
					if (p["trn_user_login_bonus"].Any(b => J.Int(b["mst_login_reward_id"]) == J.Int(once["id"]))) continue;
					surprise.Add(GiveLoginReward(c, once));
				}
				result["BonusInfo"] = new JsonObject { ["login"] = login, ["surprise"] = surprise };
			}
			c.Me["last_login_date"] = J.Now();
			c.Touch("trn_user_player", c.Me);
			return result;
		}

		private const int BonusDaily = 1, BonusSurprise = 2;	// mst_login_bonus.type

		/// <summary>The mst_login_reward rows of the login bonuses of that type in their season.</summary>
		private static IEnumerable<JsonObject> LoginRewards(Ctx c, int type)
		{
			DateTime now = DateTime.Now;
			var bonusIds = c.Data.Mst("mst_login_bonus").Where(b => J.Int(b["type"]) == type
				&& J.ParseTime(b["start_season"]) <= now && now <= J.ParseTime(b["end_season"])).Select(b => J.Int(b["id"])).ToList();
			return c.Data.Mst("mst_login_reward").Where(r => bonusIds.Contains(J.Int(r["login_bonus_info_id"])));
		}

		/// <summary>The reward's set items go to the present box; it is recorded as received; its BonusInfo entry.</summary>
		private static JsonObject GiveLoginReward(Ctx c, JsonObject reward)
		{
			int rewardId = J.Int(reward["id"]);
			foreach (JsonObject set in c.Data.Mst("mst_set_item").Where(s => J.Str(s["table"]) == "mst_login_reward" && J.Int(s["record_id"]) == rewardId))
			{
				c.Present(J.Str(set["data_type"]), J.Int(set["data_id"]), J.Int(set["data_num"]), J.Str(reward["present_message"]), 3);
			}
			JsonObject seen = c.Add("trn_user_login_bonus");
			seen["mst_login_reward_id"] = rewardId;
			return new JsonObject { ["mst_login_reward_id"] = rewardId };
		}

		private static JsonNode PlayerGetAllData(Ctx c)
		{
			c.AllTables = true;
			return Ok();
		}

		/// <summary>The last answer again, with every table (WebApi.RunRetry after an answer it could not read).</summary>
		private static JsonNode PlayerRetry(Ctx c)
		{
			c.AllTables = true;
			return c.Player.LastResult == null ? Ok() : c.Player.LastResult.DeepClone();
		}

		/// <summary>Badges: unread news (active news in their period without a read trn_user_information row) and
		/// friend requests received; the player's row goes back too (the header refreshes from it).</summary>
		private static JsonNode PlayerCheck(Ctx c)
		{
			DateTime now = DateTime.Now;
			int unread = c.Data.Mst("mst_information").Count(i => J.Int(i["active"]) == 1
				&& J.ParseTime(i["start_datetime"]) <= now && now <= J.ParseTime(i["end_datetime"])
				&& !c.Player["trn_user_information"].Any(r => J.Int(r["mst_information_id"]) == J.Int(i["id"]) && J.Int(r["new_flg"]) == 0));
			var result = Ok();
			result["badge"] = new JsonObject {
				["information_num"] = unread,
				["friend_num"] = FriendRows(c, c.Player, 0, true).Count() };
			c.Touch("trn_user_player", c.Me);
			return result;
		}

		/// <summary>skip = 1 ends the tutorial; otherwise one step on.</summary>
		private static JsonNode PlayerUpdateTutorialProgress(Ctx c)
		{
			int progress = c.Int("skip") == 1 ? GameData.TutorialEnd : Math.Min(J.Int(c.Me["tutorial_progress"]) + 1, GameData.TutorialEnd);
			c.Set("trn_user_player", c.Me, "tutorial_progress", progress);
			return Ok();
		}

		private static JsonNode PlayerChangeName(Ctx c)
		{
			string name = (c.Str("name") ?? "").Trim();
			if (name.Length == 0 || name.Length > 12) return Ok(ErrorNameLength);
			c.Set("trn_user_player", c.Me, "name", name);
			return Ok();
		}

		private static JsonNode PlayerChangeComment(Ctx c)
		{
			string comment = c.Str("comment") ?? "";
			if (comment.Length > 50) return Ok(ErrorNameLength);	// InitCoachInfodetail: "最大全角50文字"
			c.Set("trn_user_player", c.Me, "comment", comment);
			return Ok();
		}

		private static JsonNode PlayerGetMoveDataId(Ctx c)
		{
			if (c.Player.MoveDataId == null)
			{
				c.Player.MoveDataId = (c.Player.Id * 7919 + 100000000 + c.Data.Random.Next(1000)).ToString();
			}
			var result = Ok();
			result["move_data_id"] = c.Player.MoveDataId;
			return result;
		}

		private static JsonNode PlayerSetMoveDataPassword(Ctx c)
		{
			if (c.Player.MoveDataId == null) PlayerGetMoveDataId(c);
			c.Player.MovePassword = c.Str("password") ?? "";
			return Ok();
		}

		/// <summary>Transfer code + password: answers that player's social key (the code is used up).</summary>
		private static JsonNode PlayerExecMoveData(Ctx c)
		{
			string id = c.Str("move_data_id"), password = c.Str("password");
			Player p = c.Data.Players.FirstOrDefault(x => x.MoveDataId != null && x.MoveDataId == id && x.MovePassword != null && x.MovePassword == password);
			if (p == null) return c.Fail(ErrorMoveData);
			p.MoveDataId = null;
			p.MovePassword = null;
			var result = Ok();
			result["social_key"] = p.SocialKey;
			return result;
		}

		// ---- System ----

		private static JsonNode SystemGetAccessUrl(Ctx c)
		{
			var result = Ok();
			result["access_url"] = c.Data.Url;
			return result;
		}

		/// <summary>The master tables whose version differs from the client's mst_version (all of them when it has none).</summary>
		private static JsonNode SystemGetMasterTableByVersion(Ctx c)
		{
			JsonObject have = c.Arg("mst_version") as JsonObject;
			var result = new JsonObject();
			foreach (var pair in c.Data.Versions)
			{
				if (have == null || !have.ContainsKey(pair.Key) || J.Int(have[pair.Key]) != pair.Value)
				{
					result[pair.Key] = c.Data.MstArray(pair.Key);
				}
			}
			if (result.Count > 0 || have == null)
			{
				result["mst_version"] = c.Data.MstArray("mst_version");
			}
			return result;
		}
	}
}
