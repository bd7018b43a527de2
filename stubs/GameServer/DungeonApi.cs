// Stand-in for the game's server (not part of the client, not rebuilt): the Dungeon/* answers. A quest start records
// trn_user_latest_dungeon (and for a normal quest the party snapshot trn_user_dungeon_*), takes its costs and answers
// latestDungeonDatasId and MeetUsers; the end adds the rewards and unlocks what the dungeon opens; co-op rooms live in
// memory and start with a DBRecord.MultiQuestResponse.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	internal static partial class Api
	{
		private const int ErrorDungeonStart = 200003;	// WebApi.A_ERROR_DUNGEON_START_FAIL
		private const int ErrorWrongParameter = 20000;	// "One of parameters is wrong" (QuestMenuManager): no quest is started
		private const int ItemExpUp = 1002, ItemContinue = 1003, ItemNowEnd = 1004;
		private const int StartWaitSeconds = 5;		// the leader's start countdown in a room (出発まで, startWaitEndTime)

		private static readonly string[] Snapshot =
		{
			"trn_user_dungeon_chara", "trn_user_dungeon_equip", "trn_user_dungeon_still", "trn_user_dungeon_ability", "trn_user_dungeon_ability_extra",
		};

		private static int GemSetting(Ctx c, string name, int fallback)
		{
			JsonObject s = c.Data.Mst("mst_value_setting").FirstOrDefault(v => J.Str(v["name"]) == name);
			return s == null ? fallback : J.Int(s["value"]);
		}

		private static JsonObject Latest(Ctx c, int type)
		{
			return c.Player.Find("trn_user_latest_dungeon", d => J.Int(d["type"]) == type);
		}

		private static JsonObject UserDungeon(Ctx c, int dungeonInfoId)
		{
			return c.Player.Find("trn_user_dungeon", d => J.Int(d["dungeon_info_id"]) == dungeonInfoId);
		}

		private static JsonObject OpenDungeon(Ctx c, int dungeonInfoId)
		{
			JsonObject d = UserDungeon(c, dungeonInfoId);
			if (d != null) return d;
			d = c.Add("trn_user_dungeon");
			d["dungeon_info_id"] = dungeonInfoId;
			d["unlock_flg"] = 1;
			d["last_start_datetime"] = J.Now();
			return d;
		}

		/// <summary>Quest items: the item, else hero stones. False when neither is there.</summary>
		private static bool CanPay(Ctx c, int item, int gems)
		{
			return c.ItemNum(item) > 0 || J.Int(c.Me["free_gem"]) + J.Int(c.Me["charge_gem"]) >= gems;
		}

		private static void Pay(Ctx c, int item, int gems)
		{
			if (!c.TakeItem(item, 1)) c.TakeGem(gems);
		}

		private static bool CanPayNowEnd(Ctx c)
		{
			return J.Int(c.Me["dungeon_free_now_end"]) > 0 || CanPay(c, ItemNowEnd, GemSetting(c, "dungeon_use_gem_num_now_end", 5));
		}

		private static void PayNowEnd(Ctx c)
		{
			if (J.Int(c.Me["dungeon_free_now_end"]) > 0) c.AddTo("trn_user_player", c.Me, "dungeon_free_now_end", -1);
			else Pay(c, ItemNowEnd, GemSetting(c, "dungeon_use_gem_num_now_end", 5));
		}

		/// <summary>Records the start of a quest of the player (type 0 normal, 1 co-op).</summary>
		private static JsonObject StartQuest(Ctx c, JsonObject mst, int type, int useNowEnd, int useExpUp, int useRareDropUp)
		{
			foreach (JsonObject old in c.Player["trn_user_latest_dungeon"].Where(d => J.Int(d["type"]) == type).ToList())
			{
				c.Remove("trn_user_latest_dungeon", old);
			}
			JsonObject userDungeon = OpenDungeon(c, J.Int(mst["id"]));
			c.Set("trn_user_dungeon", userDungeon, "challenge_flg", 1);
			c.AddTo("trn_user_dungeon", userDungeon, "try_count", 1);
			userDungeon["last_start_datetime"] = J.Now();
			userDungeon["random_value"] = c.Data.Random.Next(1, 1000000);

			JsonObject leader = c.Data.LeaderChara(c.Player, type == 1);
			JsonObject set = c.Player["trn_user_still_set"].Skip(type).FirstOrDefault();
			JsonObject mainStill = set == null ? null : c.Player.ById("trn_user_still", J.Int(set["trn_user_still_id0"]));
			DateTime start = DateTime.Now;
			JsonObject latest = c.Add("trn_user_latest_dungeon");
			latest["leader_chara_data_id"] = J.Int(leader["id"]);
			latest["dungeon_data_id"] = J.Int(userDungeon["id"]);
			latest["main_mst_still_id"] = mainStill == null ? 0 : J.Int(mainStill["mst_still_id"]);
			latest["start_time"] = J.Time(start);
			latest["end_time"] = J.Time(start.AddSeconds(J.Int(mst["limit_time"])));
			latest["continue_start_time"] = "0000-00-00 00:00:00";	// no continue yet (Quest.ExecuteContinue reads this form)
			latest["quest_seed"] = c.Data.Random.Next(1, int.MaxValue);
			latest["use_now_end"] = useNowEnd;
			latest["use_exp_up"] = useExpUp;
			latest["use_rare_drop_up"] = useRareDropUp;
			latest["type"] = type;
			latest["enemy_id"] = J.Int(mst["boss_id"]);
			JsonObject boss = c.Data.MstById("mst_enemy", J.Int(mst["boss_id"]));
			latest["enemy_hp"] = boss == null ? 0 : J.Int(boss["hp"]);

			JsonObject world = c.Player.Find("trn_user_world", w => J.Int(w["world_info_id"]) == J.Int(mst["world_info_id"]));
			if (world != null) c.Set("trn_user_world", world, "challenge_flg", 1);
			if (type == 0) SnapshotParty(c);
			return latest;
		}

		/// <summary>The party as it goes on the quest (trn_user_dungeon_*), which NormalQuestData reads.</summary>
		private static void SnapshotParty(Ctx c)
		{
			foreach (string table in Snapshot)
			{
				foreach (JsonObject old in c.Player[table].ToList()) c.Remove(table, old);
			}
			JsonObject party = c.Player["trn_user_party"].First();
			foreach (string slot in new[] { "chara_data_id_0", "chara_data_id_1", "chara_data_id_2" })
			{
				JsonObject chara = c.Player.ById("trn_user_chara", J.Int(party[slot]));
				if (chara == null) continue;
				int charaInfoId = J.Int(chara["chara_info_id"]);
				JsonObject job = c.Data.CurrentJob(c.Player, chara);
				JsonObject fureai = c.Player.Find("trn_user_fureai", f => J.Int(f["mst_chara_id"]) == charaInfoId);
				JsonObject dc = c.Add("trn_user_dungeon_chara");
				foreach (string f in new[] { "chara_info_id", "job_info_id", "multi_quest_flg", "chara_level", "chara_exp", "hp", "attack", "defense", "speed", "search", "explore_search", "random_value" })
				{
					dc[f] = J.Int(chara[f]);
				}
				dc["chara_data_id"] = J.Int(chara["id"]);
				dc["job_level"] = job == null ? 1 : J.Int(job["job_level"]);
				if (fureai != null)
				{
					dc["fureai_level"] = J.Int(fureai["fureai_level"]);
					dc["fureai_exp"] = J.Int(fureai["fureai_exp"]);
					dc["fureai_date"] = J.Str(fureai["fureai_date"]);
					dc["dont_fureai_date"] = J.Str(fureai["fureai_date"]);
					dc["fureai_touch_num"] = J.Int(fureai["fureai_touch_num"]);
				}
				if (job != null)
				{
					foreach (string slotEquip in new[] { "equip_did_wpn", "equip_did_prt" })
					{
						JsonObject equip = c.Player.ById("trn_user_equip", J.Int(job[slotEquip]));
						if (equip == null) continue;
						JsonObject de = c.Add("trn_user_dungeon_equip");
						foreach (var f in equip)
						{
							if (f.Key != "id" && f.Key != "player_data_id" && f.Key != "created" && f.Key != "modified") de[f.Key] = f.Value.DeepClone();
						}
					}
				}
				foreach (JsonObject ability in c.Player["trn_user_ability"].Where(a => J.Int(a["mst_chara_id"]) == charaInfoId))
				{
					JsonObject da = c.Add("trn_user_dungeon_ability");
					da["mst_chara_id"] = charaInfoId;
					da["mst_ability_rank_id"] = J.Int(ability["mst_ability_rank_id"]);
				}
				JsonObject extra = c.Player.Find("trn_user_ability_extra", a => J.Int(a["mst_chara_id"]) == charaInfoId && J.Int(a["mst_job_id"]) == J.Int(chara["job_info_id"]));
				if (extra != null)
				{
					JsonObject dx = c.Add("trn_user_dungeon_ability_extra");
					foreach (string f in new[] { "mst_chara_id", "mst_job_id", "trn_user_ability_id", "trn_user_ability_id2" }) dx[f] = J.Int(extra[f]);
				}
			}
			JsonObject set = c.Player["trn_user_still_set"].FirstOrDefault();
			for (int i = 0; set != null && i < 10; i++)
			{
				JsonObject still = c.Player.ById("trn_user_still", J.Int(set["trn_user_still_id" + i]));
				if (still == null) continue;
				JsonObject ds = c.Add("trn_user_dungeon_still");
				foreach (string f in new[] { "mst_still_id", "number", "horo_flg", "limit_num" }) ds[f] = J.Int(still[f]);
			}
		}

		private static void EndQuestRows(Ctx c, int type)
		{
			foreach (JsonObject old in c.Player["trn_user_latest_dungeon"].Where(d => J.Int(d["type"]) == type).ToList())
			{
				c.Remove("trn_user_latest_dungeon", old);
			}
			if (type == 0)
			{
				foreach (string table in Snapshot)
				{
					foreach (JsonObject old in c.Player[table].ToList()) c.Remove(table, old);
				}
			}
			else
			{
				LeaveRoom(c, c.Player);
			}
		}

		/// <summary>Players met on the quest: friends, and another player.</summary>
		private static JsonObject MeetUsers(Ctx c)
		{
			List<Player> friends = Friends(c, c.Player).ToList();
			var other = c.Data.Players.Where(p => p != c.Player && !friends.Contains(p) && J.Int(p.Info["tutorial_progress"]) >= GameData.TutorialEnd).Take(1);
			return new JsonObject {
				["friend"] = new JsonArray(friends.Select(p => (JsonNode)c.Data.FriendData(p, 1)).ToArray()),
				["other"] = new JsonArray(other.Select(p => (JsonNode)c.Data.FriendData(p, 0)).ToArray()) };
		}

		// ---- normal quests ----

		private static JsonNode DungeonStart(Ctx c)
		{
			JsonObject mst = c.Data.MstById("mst_dungeon", c.Int("dungeonInfoId"));
			if (mst == null || UserDungeon(c, J.Int(mst["id"])) == null) return Ok(ErrorWrongParameter);
			int useNowEnd = c.Int("useNowEnd"), useExpUp = c.Int("useExpUp");
			int expUpGems = GemSetting(c, "dungeon_use_gem_num_exp_up", 2);
			if (J.Int(c.Me["coin"]) < J.Int(mst["cost"])) return Ok(ErrorCostShort);
			if (useExpUp == 1 && !CanPay(c, ItemExpUp, expUpGems)) return Ok(ErrorItemShort);
			if (useNowEnd == 1 && !CanPayNowEnd(c)) return Ok(ErrorItemShort);
			c.TakeCoin(J.Int(mst["cost"]));
			if (useExpUp == 1) Pay(c, ItemExpUp, expUpGems);
			if (useNowEnd == 1) PayNowEnd(c);

			JsonObject latest = StartQuest(c, mst, 0, useNowEnd, useExpUp, 0);
			var result = Ok();
			result["latestDungeonDatasId"] = J.Int(latest["id"]);
			result["MeetUsers"] = MeetUsers(c);
			return result;
		}

		private static readonly string[] EndNames =
		{
			"endType", "clearTime", "clearRank", "exp", "fureaiPoint", "coin", "dropItemList", "killEnemyNumList", "trapNumList",
			"maxDamage", "maxOverkillDamage", "totalOverkillDamage",
		};

		/// <summary>
		/// A value of the end parameter (the rs&lt;…&gt; QuestMenuManager.ConnectEndDungeon builds): by the QuestResultData
		/// names when it carries them, else by position, in the order ConnectEndDungeon fills it.
		/// </summary>
		private static JsonNode EndArg(Ctx c, string name, int index)
		{
			JsonObject o = c.Param as JsonObject;
			if (o != null && EndNames.Any(o.ContainsKey)) return o[name];
			JsonNode[] values = o != null ? o.Select(kv => kv.Value).ToArray() : c.Param is JsonArray a ? a.ToArray() : new JsonNode[0];
			return index < values.Length ? values[index] : null;
		}

		/// <summary>Quest end: rewards, exp, clear record, unlocks; answers QuestResultData.</summary>
		private static JsonNode DungeonEnd(Ctx c, int type)
		{
			JsonObject latest = Latest(c, type);
			if (latest == null)
			{
				return new JsonObject { ["ErrorCode"] = ErrorDungeonResult };
			}
			int endType = J.Int(EndArg(c, "endType", 0));
			int clearTime = J.Int(EndArg(c, "clearTime", 1));
			int clearRank = J.Int(EndArg(c, "clearRank", 2));
			int exp = Math.Max(0, J.Int(EndArg(c, "exp", 3)));
			int fureaiPoint = Math.Max(0, J.Int(EndArg(c, "fureaiPoint", 4)));
			int coin = Math.Max(0, J.Int(EndArg(c, "coin", 5)));
			JsonArray drops = EndArg(c, "dropItemList", 6) as JsonArray ?? new JsonArray();
			JsonNode kills = EndArg(c, "killEnemyNumList", 7);
			JsonNode traps = EndArg(c, "trapNumList", 8);
			int maxDamage = J.Int(EndArg(c, "maxDamage", 9));
			int maxOverKill = J.Int(EndArg(c, "maxOverkillDamage", 10));
			if (clearTime <= 0)
			{
				clearTime = Math.Max(1, (int)(DateTime.Now - J.ParseTime(latest["start_time"])).TotalSeconds);
			}

			JsonObject userDungeon = c.Player.ById("trn_user_dungeon", J.Int(latest["dungeon_data_id"]));
			JsonObject mst = userDungeon == null ? null : c.Data.MstById("mst_dungeon", J.Int(userDungeon["dungeon_info_id"]));

			c.Give("coin", 0, coin);
			c.Give("fureai_point", 0, fureaiPoint);
			var charaIds = type == 0
				? c.Player["trn_user_dungeon_chara"].Select(d => J.Int(d["chara_data_id"])).ToList()
				: new List<int> { J.Int(c.Data.LeaderChara(c.Player, true)["id"]) };
			foreach (int id in charaIds) GiveExp(c, c.Player.ById("trn_user_chara", id), exp);

			if (endType == 1)
			{
				foreach (JsonNode drop in drops)
				{
					c.Give(J.Str(drop["dataType"]) ?? "", J.Int(drop["dataId"]), Math.Max(1, J.Int(drop["num"])));
				}
				if (userDungeon != null && mst != null)
				{
					ClearDungeon(c, userDungeon, mst, clearRank, clearTime);
				}
				c.Progress("quest_clear", 1);
				c.AddTo("trn_user_player", c.Me, "fame", 10);
				int fame = J.Int(c.Me["fame"]);
				JsonObject rank = c.Data.Mst("mst_rank").LastOrDefault(r => J.Int(r["fame"]) <= fame);
				if (rank != null) c.Set("trn_user_player", c.Me, "player_rank", J.Int(rank["id"]));
			}
			JsonObject record = c.Player["trn_user_record"].FirstOrDefault() ?? c.Add("trn_user_record");
			c.AddTo("trn_user_record", record, type == 0 ? "noramal_quest_play_total" : "multi_quest_play_total", 1);
			c.AddTo("trn_user_record", record, "exp_total", exp);
			record["damage_max"] = Math.Max(J.Int(record["damage_max"]), maxDamage);
			record["damage_over_kill"] = Math.Max(J.Int(record["damage_over_kill"]), maxOverKill);
			EndQuestRows(c, type);

			return new JsonObject {
				["ErrorCode"] = 0, ["endType"] = endType, ["clearTime"] = clearTime, ["clearRank"] = clearRank,
				["exp"] = exp, ["fureaiPoint"] = fureaiPoint, ["coin"] = coin,
				["dropItemList"] = endType == 1 ? drops.DeepClone() : new JsonArray(),
				["killEnemyNumList"] = kills == null ? new JsonArray() : kills.DeepClone(),
				["trapNumList"] = traps == null ? new JsonArray() : traps.DeepClone(),
				// the players whose friend requests wait for this one: QuestMenuManager adds them to the players met
				["friendApplyList"] = FriendList(c, FriendRows(c, c.Player, 0, true).Select(kv => kv.Key), 0) };
		}

		private static void GiveExp(Ctx c, JsonObject chara, int exp)
		{
			if (chara == null || exp <= 0) return;
			int total = J.Int(chara["chara_exp"]) + exp;
			JsonObject level = c.Data.Mst("mst_exp").LastOrDefault(e => J.Int(e["chara_n_total"]) <= total);
			chara["chara_exp"] = total;
			if (level != null && J.Int(level["id"]) > J.Int(chara["chara_level"]))
			{
				int up = J.Int(level["id"]) - J.Int(chara["chara_level"]);
				chara["chara_level"] = J.Int(level["id"]);
				foreach (string st in new[] { "hp", "attack", "defense", "speed" }) chara[st] = J.Int(chara[st]) + up * (st == "hp" ? 10 : 2);
			}
			c.Touch("trn_user_chara", chara);
		}

		/// <summary>Clear record, first-clear reward, and the dungeons and worlds the dungeon unlocks.</summary>
		private static void ClearDungeon(Ctx c, JsonObject userDungeon, JsonObject mst, int clearRank, int clearTime)
		{
			bool first = J.Int(userDungeon["clear_flg"]) == 0;
			userDungeon["clear_flg"] = 1;
			userDungeon["clear_rank"] = Math.Max(J.Int(userDungeon["clear_rank"]), clearRank);
			userDungeon["clear_time"] = J.Int(userDungeon["clear_time"]) == 0 ? clearTime : Math.Min(J.Int(userDungeon["clear_time"]), clearTime);
			c.Touch("trn_user_dungeon", userDungeon);
			if (!first) return;

			c.Give(J.Str(mst["reward_data_type"]) ?? "", J.Int(mst["reward_data_id"]), J.Int(mst["reward_data_num"]));
			int dungeonId = J.Int(mst["id"]);
			foreach (JsonObject next in c.Data.Mst("mst_dungeon").Where(d => J.Int(d["unlock_dungeon"]) == dungeonId))
			{
				OpenDungeon(c, J.Int(next["id"]));
				int worldId = J.Int(next["world_info_id"]);
				if (c.Player.Find("trn_user_world", w => J.Int(w["world_info_id"]) == worldId) == null)
				{
					JsonObject w = c.Add("trn_user_world");
					w["world_info_id"] = worldId;
					w["unlock_flg"] = 1;
				}
			}
			int worldOf = J.Int(mst["world_info_id"]);
			bool worldCleared = c.Data.Mst("mst_dungeon").Where(d => J.Int(d["world_info_id"]) == worldOf)
				.All(d => { JsonObject u = UserDungeon(c, J.Int(d["id"])); return u != null && J.Int(u["clear_flg"]) == 1; });
			JsonObject world = c.Player.Find("trn_user_world", w => J.Int(w["world_info_id"]) == worldOf);
			if (worldCleared && world != null && J.Int(world["clear_flg"]) == 0)
			{
				c.Set("trn_user_world", world, "clear_flg", 1);
				JsonObject mstWorld = c.Data.MstById("mst_world", worldOf);
				if (mstWorld != null) c.Give(J.Str(mstWorld["reward_data_type"]) ?? "", J.Int(mstWorld["reward_data_id"]), J.Int(mstWorld["reward_data_num"]));
			}
		}

		private static JsonNode DungeonAbort(Ctx c, int type)
		{
			EndQuestRows(c, type);
			return Ok();
		}

		/// <summary>Continue after a defeat: a 時の宝珠 (1003), else hero stones; a new seed.</summary>
		private static JsonNode DungeonContinue(Ctx c, int type)
		{
			JsonObject latest = Latest(c, type);
			if (latest == null) return Ok(ErrorDungeonResult);
			int gems = GemSetting(c, "dungeon_use_gem_num_continue", 5);
			if (!CanPay(c, ItemContinue, gems)) return Ok(ErrorItemShort);
			Pay(c, ItemContinue, gems);
			latest["continue_start_time"] = J.Now();
			latest["quest_seed"] = c.Data.Random.Next(1, int.MaxValue);
			c.Touch("trn_user_latest_dungeon", latest);
			JsonObject record = c.Player["trn_user_record"].FirstOrDefault() ?? c.Add("trn_user_record");
			c.AddTo("trn_user_record", record, "quest_continue_total", 1);
			return Ok();
		}

		/// <summary>Finish now: a free use, else すぐ帰るチケット (1004), else hero stones.</summary>
		private static JsonNode DungeonNowEnd(Ctx c, int type)
		{
			JsonObject latest = Latest(c, type);
			if (latest == null) return Ok(ErrorDungeonResult);
			if (!CanPayNowEnd(c)) return Ok(ErrorItemShort);
			PayNowEnd(c);
			c.Set("trn_user_latest_dungeon", latest, "use_now_end", 1);
			return Ok();
		}

		/// <summary>A story quest's opening story read (the client sends the mst dungeon id): the dungeon is marked as tried.</summary>
		private static JsonNode DungeonStory(Ctx c)
		{
			int dungeonId = c.Int("mst_dungeon_id");
			JsonObject userDungeon = UserDungeon(c, dungeonId);
			if (userDungeon != null) c.Set("trn_user_dungeon", userDungeon, "challenge_flg", 1);
			var result = Ok();
			result["dungeon_info_id"] = dungeonId;
			return result;
		}

		// ---- co-op ----

		private static void SetRoomStatus(Ctx c, Player p, int status, Room room)
		{
			JsonObject info = p.Info;
			info["multi_quest_status"] = status;
			info["room_data_id"] = room == null ? 0 : room.Id;
			info["room_leader_player_data_id"] = room == null ? 0 : room.Members[0];
			if (p == c.Player) c.Touch("trn_user_player", info);
		}

		/// <summary>Leaves the room; a leader leaving breaks the room up. A started room stays for the members whose quest goes on.</summary>
		private static void LeaveRoom(Ctx c, Player p)
		{
			Room room = c.Data.RoomOf(p);
			if (room != null)
			{
				if (room.Started) room.Ended.Add(p.Id);
				else if (room.Members[0] == p.Id) BreakRoom(c, room);
				else room.Members.Remove(p.Id);
				if (room.Started && room.Members.All(room.Ended.Contains)) c.Data.Rooms.Remove(room);
			}
			SetRoomStatus(c, p, 0, null);
		}

		private static void BreakRoom(Ctx c, Room room)
		{
			foreach (Player m in room.Members.Select(c.Data.ById).ToList()) SetRoomStatus(c, m, 0, null);
			c.Data.Rooms.Remove(room);
		}

		private static DateTime RoomWaitEnd(Ctx c, Room room)
		{
			return J.ParseTime(room.Created).AddSeconds(c.Data.Settings.RoomWaitSeconds);
		}

		/// <summary>A room whose wait (roomWaitEndTime) ran out before its start breaks up.</summary>
		private static void BreakExpiredRooms(Ctx c)
		{
			foreach (Room room in c.Data.Rooms.Where(r => !r.Started && RoomWaitEnd(c, r) <= DateTime.Now).ToList()) BreakRoom(c, room);
		}

		/// <summary>A room as the requester sees it: "friend" when its leader is the requester's friend.</summary>
		private static JsonObject RoomData(Ctx c, Room room)
		{
			JsonObject d = c.Data.RoomData(room);
			d["friend"] = Friends(c, c.Player).Any(p => p.Id == room.Members[0]);
			return d;
		}

		private static JsonObject WithRoom(Ctx c, Room room, int errorCode = 0)
		{
			var result = Ok(errorCode);
			result["RoomData"] = RoomData(c, room);
			return result;
		}

		private static JsonNode MultiRoomCreate(Ctx c)
		{
			JsonObject mst = c.Data.MstById("mst_dungeon", c.Int("dungeonInfoId"));
			if (mst == null) return Ok(22001);
			if (!c.TakeCoin(J.Int(mst["cost"]))) return c.Fail(ErrorCostShort);
			LeaveRoom(c, c.Player);
			OpenDungeon(c, J.Int(mst["id"]));
			Room room = c.Data.NewRoom(c.Player, J.Int(mst["id"]));
			SetRoomStatus(c, c.Player, 1, room);
			return WithRoom(c, room);
		}

		private static JsonNode MultiRoomList(Ctx c)
		{
			BreakExpiredRooms(c);
			int dungeonId = c.Int("dungeonInfoId");
			var rooms = c.Data.Rooms.Where(r => !r.Started && r.Members.Count < 3 && !r.Members.Contains(c.Player.Id) && (dungeonId == 0 || r.DungeonId == dungeonId)).ToList();
			var result = Ok(rooms.Count == 0 ? ErrorRoomNotExists : 0);
			result["RoomList"] = new JsonArray(rooms.Select(r => (JsonNode)new JsonObject { ["RoomData"] = RoomData(c, r) }).ToArray());
			return result;
		}

		private static JsonNode MultiRoomEntry(Ctx c)
		{
			BreakExpiredRooms(c);
			Room room = c.Data.Rooms.FirstOrDefault(r => r.Id == c.Int("roomDataId"));
			if (room == null) return Ok(ErrorRoomNotExists);
			if (room.Members.Contains(c.Player.Id)) return WithRoom(c, room);
			if (room.Members.Count >= 3) return Ok(ErrorRoomFull);
			if (room.Started) return Ok(20041);
			JsonObject mst = c.Data.MstById("mst_dungeon", room.DungeonId);
			if (!c.TakeCoin(mst == null ? 0 : J.Int(mst["entry_cost"]))) return c.Fail(ErrorCostShort);
			LeaveRoom(c, c.Player);
			OpenDungeon(c, room.DungeonId);
			room.Members.Add(c.Player.Id);
			SetRoomStatus(c, c.Player, 1, room);
			return WithRoom(c, room);
		}

		/// <summary>Leaves the room, or (the leader, with targetPdid) sends a member out.</summary>
		private static JsonNode MultiRoomLeave(Ctx c)
		{
			int target = c.Int("targetPdid");
			Room room = c.Data.RoomOf(c.Player);
			if (target != 0 && target != c.Player.Id && room != null && room.Members[0] == c.Player.Id && room.Members.Contains(target))
			{
				room.Members.Remove(target);
				SetRoomStatus(c, c.Data.ById(target), 0, null);
				return WithRoom(c, room);
			}
			LeaveRoom(c, c.Player);
			return Ok();
		}

		/// <summary>
		/// The room poll: RoomData and params while waiting (21046 answers the leader's checks in the countdown while the
		/// members stay as they were at its start), the MultiQuestResponse once the quest has started, 20040 when the
		/// player is in no room.
		/// </summary>
		private static JsonNode MultiRoomCheck(Ctx c)
		{
			BreakExpiredRooms(c);
			Room room = c.Data.RoomOf(c.Player);
			if (room == null)
			{
				SetRoomStatus(c, c.Player, 0, null);	// also when the room broke up under the player: the client learns it here
				return Ok(ErrorNotInRoom);
			}
			if (room.Started)
			{
				JsonObject latest = Latest(c, 1);
				if (latest == null) return WithRoom(c, room);
				// the member's own quest record, started by the leader's request, goes back in this delta
				c.Touch("trn_user_player", c.Me);
				c.Touch("trn_user_latest_dungeon", latest);
				c.Touch("trn_user_dungeon", c.Player.ById("trn_user_dungeon", J.Int(latest["dungeon_data_id"])));
				return MultiQuestResponse(c, room);
			}
			bool leader = room.Members[0] == c.Player.Id;
			int startWait = c.Int("startWait");
			bool changed = false;	// a member joined or left during the countdown: it starts again
			if (leader)
			{
				room.UseNowEnd = c.Int("useNowEnd");
				room.UseExpUp = c.Int("useExpUp");
				room.UseRareDropUp = c.Int("useRareDropUp");
				changed = room.StartWaitEnd != null && !room.StartMembers.SequenceEqual(room.Members);
				if (startWait != 1) room.StartWaitEnd = null;
				else if (room.StartWaitEnd == null || changed)
				{
					room.StartWaitEnd = J.Time(DateTime.Now.AddSeconds(StartWaitSeconds));
					room.StartMembers = room.Members.ToList();
				}
			}
			JsonObject result = WithRoom(c, room, leader && startWait == 1 && !changed ? ErrorRoomNotChange : 0);
			result["params"] = new JsonObject {
				["startWait"] = startWait,
				["startWaitEndTime"] = room.StartWaitEnd,
				["roomWaitEndTime"] = J.Time(RoomWaitEnd(c, room)),
				["useNowEnd"] = room.UseNowEnd == 1 ? (JsonNode)1 : null,
				["useExpUp"] = room.UseExpUp == 1 ? (JsonNode)1 : null,
				["useRareDropUp"] = room.UseRareDropUp == 1 ? (JsonNode)1 : null };
			return result;
		}

		/// <summary>Co-op party: the chara (trn chara id) and its stills (the second trn_user_still_set).</summary>
		private static JsonNode MultiOrganizeParty(Ctx c)
		{
			int charaId = c.Int("charaId");
			if (c.Player.ById("trn_user_chara", charaId) != null)
			{
				foreach (JsonObject chara in c.Player["trn_user_chara"])
				{
					int flg = J.Int(chara["id"]) == charaId ? 1 : 0;
					if (J.Int(chara["multi_quest_flg"]) != flg) c.Set("trn_user_chara", chara, "multi_quest_flg", flg);
				}
			}
			SetStills(c, 1);
			return Ok();
		}

		private static JsonNode MultiStart(Ctx c)
		{
			Room room = c.Data.RoomOf(c.Player);
			if (room == null) return Ok(ErrorNotInRoom);
			JsonObject mst = c.Data.MstById("mst_dungeon", room.DungeonId);
			if (mst == null) return Ok(ErrorDungeonStart);
			if (room.Started) return MultiQuestResponse(c, room);
			int useNowEnd = c.Int("useNowEnd"), useExpUp = c.Int("useExpUp"), useRareDropUp = c.Int("useRareDropUp");
			int expUpGems = GemSetting(c, "dungeon_use_gem_num_exp_up", 2);
			if (useExpUp == 1 && !CanPay(c, ItemExpUp, expUpGems)) return Ok(ErrorItemShort);
			if (useNowEnd == 1 && !CanPayNowEnd(c)) return Ok(ErrorItemShort);
			if (useExpUp == 1) Pay(c, ItemExpUp, expUpGems);
			if (useNowEnd == 1) PayNowEnd(c);

			room.Started = true;
			JsonObject first = null;
			foreach (Player m in room.Members.Select(c.Data.ById).ToList())
			{
				// every member's own quest record (the requester's goes back in the delta, the others' at their room check),
				// all of one quest: the leader's seed, times and leading chara
				Ctx mc = m == c.Player ? c : new Ctx(c.Data, c.Key, c.Body) { Player = m };
				JsonObject latest = StartQuest(mc, mst, 1, useNowEnd, useExpUp, useRareDropUp);
				if (first == null) first = latest;
				else foreach (string f in new[] { "quest_seed", "start_time", "end_time", "leader_chara_data_id" }) latest[f] = first[f].DeepClone();
				SetRoomStatus(mc, m, 2, room);
			}
			return MultiQuestResponse(c, room);
		}

		/// <summary>DBRecord.MultiQuestResponse: the members in order and what each takes on the quest, by player id.</summary>
		private static JsonNode MultiQuestResponse(Ctx c, Room room)
		{
			var charas = new JsonObject();
			var equips = new JsonObject();
			var stills = new JsonObject();
			var abilities = new JsonObject();
			var extras = new JsonObject();
			var order = new JsonObject();
			var result = Ok();
			for (int i = 0; i < 3; i++)
			{
				Player m = i < room.Members.Count ? c.Data.ById(room.Members[i]) : null;
				order[(i + 1).ToString()] = m == null ? 0 : m.Id;
				result["member" + (i + 1) + "_playerDataId"] = m == null ? 0 : m.Id;
				if (m == null) continue;
				string key = m.Id.ToString();
				JsonObject chara = c.Data.LeaderChara(m, true);
				JsonObject job = c.Data.CurrentJob(m, chara);
				JsonObject set = m["trn_user_still_set"].Skip(1).FirstOrDefault() ?? m["trn_user_still_set"].FirstOrDefault();
				int charaInfoId = J.Int(chara["chara_info_id"]);
				// a row of the quest under the id of the member's own row that it copies: the same in every answer, and the
				// ids that the chara row and the extra abilities name
				JsonObject Row(string table, JsonObject of)
				{
					JsonObject row = c.Data.NewRow(table, m);
					row["id"] = J.Int(of["id"]);
					row["room_data_id"] = room.Id;
					return row;
				}

				JsonObject mc = Row("trn_user_multi_dungeon_chara", chara);
				foreach (string f in new[] { "chara_info_id", "job_info_id", "hp", "attack", "defense", "speed", "search", "chara_level", "chara_exp" }) mc[f] = J.Int(chara[f]);
				mc["chara_data_id"] = J.Int(chara["id"]);
				mc["job_level"] = job == null ? 1 : J.Int(job["job_level"]);
				mc["equip_did_wpn"] = job == null ? 0 : J.Int(job["equip_did_wpn"]);
				mc["equip_did_prt"] = job == null ? 0 : J.Int(job["equip_did_prt"]);
				for (int s = 0; s < 10; s++) mc["trn_user_still_id" + s] = set == null ? 0 : J.Int(set["trn_user_still_id" + s]);
				charas[key] = mc;

				var eq = new JsonArray();
				foreach (string slot in new[] { "equip_did_wpn", "equip_did_prt" })
				{
					JsonObject e = job == null ? null : m.ById("trn_user_equip", J.Int(job[slot]));
					if (e == null) continue;
					JsonObject me = Row("trn_user_multi_dungeon_equip", e);
					foreach (string f in new[] { "skill_info_id", "equip_info_id", "equipment_lv", "limit_num", "attack", "defense", "speed", "search" }) me[f] = J.Int(e[f]);
					me["use_chara_data_id"] = J.Int(chara["id"]);
					eq.Add(me);
				}
				equips[key] = eq;

				var st = new JsonArray();
				for (int s = 0; set != null && s < 10; s++)
				{
					JsonObject still = m.ById("trn_user_still", J.Int(set["trn_user_still_id" + s]));
					if (still == null) continue;
					JsonObject ms = Row("trn_user_multi_dungeon_still", still);
					foreach (string f in new[] { "mst_still_id", "limit_num", "number", "horo_flg" }) ms[f] = J.Int(still[f]);
					st.Add(ms);
				}
				stills[key] = st;

				var ab = new JsonArray();
				foreach (JsonObject a in m["trn_user_ability"].Where(x => J.Int(x["mst_chara_id"]) == charaInfoId))
				{
					JsonObject ma = Row("trn_user_multi_dungeon_ability", a);
					ma["mst_chara_id"] = charaInfoId;
					ma["mst_ability_rank_id"] = J.Int(a["mst_ability_rank_id"]);
					ab.Add(ma);
				}
				abilities[key] = ab;

				var ax = new JsonArray();
				JsonObject extra = m.Find("trn_user_ability_extra", x => J.Int(x["mst_chara_id"]) == charaInfoId && J.Int(x["mst_job_id"]) == J.Int(chara["job_info_id"]));
				if (extra != null)
				{
					JsonObject mx = Row("trn_user_multi_dungeon_ability_extra", extra);
					foreach (string f in new[] { "mst_chara_id", "mst_job_id", "trn_user_ability_id", "trn_user_ability_id2" }) mx[f] = J.Int(extra[f]);
					ax.Add(mx);
				}
				extras[key] = ax;
			}
			JsonObject latest = Latest(c, 1);
			result["latestDungeonDatasId"] = latest == null ? 0 : J.Int(latest["id"]);
			result["room_order"] = order;
			result["trn_user_multi_dungeon_chara"] = charas;
			result["trn_user_multi_dungeon_equip"] = equips;
			result["trn_user_multi_dungeon_still"] = stills;
			result["trn_user_multi_dungeon_ability"] = abilities;
			result["trn_user_multi_dungeon_ability_extra"] = extras;
			return result;
		}
	}
}
