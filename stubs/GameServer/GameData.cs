// Stand-in for the game's server (not part of the client, not rebuilt): the master tables (mst_*) and the players'
// tables (trn_*), read from data/*.json and kept in memory, and the request context that records which rows an
// answer changed (sent back as UserTableDelta / UserTableDelete, the way WebApi.updateTrnUserData merges them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>One registered player: its social key, transfer code and trn_* tables.</summary>
	internal sealed class Player
	{
		public int Id;
		public string SocialKey;
		public string DeviceId;
		public string MoveDataId;
		public string MovePassword;
		public string LastBonusDate;
		public string LastKey;
		public JsonNode LastResult;
		public readonly Dictionary<string, List<JsonObject>> Tables = new Dictionary<string, List<JsonObject>>();

		public JsonObject Info { get { return Tables["trn_user_player"][0]; } }
		public List<JsonObject> this[string table] { get { return Tables[table]; } }

		public JsonObject Find(string table, Func<JsonObject, bool> match)
		{
			return Tables[table].FirstOrDefault(match);
		}

		public JsonObject ById(string table, int id)
		{
			return Tables[table].FirstOrDefault(r => J.Int(r["id"]) == id);
		}
	}

	/// <summary>A co-op room (Dungeon/multiRoom*).</summary>
	internal sealed class Room
	{
		public int Id;
		public int DungeonId;
		public string Created;
		public readonly List<int> Members = new List<int>();	// player ids, the leader first
		public bool Started;
		public string StartWaitEnd;			// the leader's start countdown, once asked for
		public List<int> StartMembers;		// the members as they stood when the countdown began
		public readonly HashSet<int> Ended = new HashSet<int>();	// the members who ended the started quest
		public int UseNowEnd, UseExpUp, UseRareDropUp;
	}

	/// <summary>Master data, players and rooms.</summary>
	internal sealed class GameData
	{
		public const int TutorialEnd = 6;

		public string Url;			// the url root (api/<key>)
		public string AssetUrl;		// the asset url root (AssetLoader adds "/" + path)
		public ServerSettings Settings = new ServerSettings();

		public readonly Dictionary<string, List<JsonObject>> Master = new Dictionary<string, List<JsonObject>>();
		public readonly Dictionary<string, int> Versions = new Dictionary<string, int>();
		public readonly List<Player> Players = new List<Player>();
		public readonly List<Room> Rooms = new List<Room>();
		public readonly HashSet<string> ToldOptionalUpdate = new HashSet<string>();
		public readonly Random Random = new Random();

		private readonly JsonObject blank_;
		private readonly JsonObject newPlayer_;
		private readonly JsonArray npcs_;
		private readonly Dictionary<string, int> nextId_ = new Dictionary<string, int>();
		private int nextRoomId_ = 1;

		public static string DataDir
		{
			get { return Path.Combine(Path.GetDirectoryName(typeof(GameData).Assembly.Location), "data"); }
		}

		public GameData()
		{
			string dir = DataDir;
			foreach (string file in Directory.GetFiles(dir, "mst_*.json").OrderBy(f => f, StringComparer.Ordinal))
			{
				string table = Path.GetFileNameWithoutExtension(file);
				byte[] bytes = File.ReadAllBytes(file);
				Master[table] = JsonNode.Parse(bytes).AsArray().Select(n => n.AsObject()).ToList();
				// the version of a table follows its content, so a changed file is sent again
				Versions[table] = (int)(BitConverter.ToUInt32(SHA1.HashData(bytes), 0) & 0x7fffffff);
			}
			var versions = new List<JsonObject>();
			foreach (var pair in Versions)
			{
				versions.Add(new JsonObject {
					["id"] = versions.Count + 1, ["key"] = pair.Key, ["type"] = 1, ["version"] = pair.Value,
					["created"] = "", ["modified"] = "" });
			}
			Master["mst_version"] = versions;

			blank_ = Read("trn_blank.json").AsObject();
			newPlayer_ = Read("new_player.json").AsObject();
			npcs_ = Read("players.json").AsArray();
			foreach (var table in blank_)
			{
				nextId_[table.Key] = 1;
			}

			// the other players: to befriend, to search, to meet in quests and rooms
			foreach (JsonNode npc in npcs_)
			{
				Player p = CreatePlayer(J.Str(npc["social_key"]), "npc");
				JsonObject info = p.Info;
				info["name"] = J.Str(npc["name"]);
				info["comment"] = J.Str(npc["comment"]);
				info["player_rank"] = J.Int(npc["player_rank"]);
				info["fame"] = J.Int(npc["fame"]);
				info["tutorial_progress"] = J.Int(npc["tutorial_progress"]);
				int roomDungeon = J.Int(npc["room_dungeon_info_id"]);
				if (roomDungeon != 0)
				{
					Room room = NewRoom(p, roomDungeon);
					info["multi_quest_status"] = 1;
					info["room_data_id"] = room.Id;
					info["room_leader_player_data_id"] = p.Id;
				}
			}
		}

		private static JsonNode Read(string name)
		{
			return JsonNode.Parse(File.ReadAllBytes(Path.Combine(DataDir, name)));
		}

		// ---- master data ----

		public IEnumerable<JsonObject> Mst(string table)
		{
			return Master[table];
		}

		public JsonObject MstById(string table, int id)
		{
			return Master[table].FirstOrDefault(r => J.Int(r["id"]) == id);
		}

		public JsonArray MstArray(string table)
		{
			return new JsonArray(Master[table].Select(r => (JsonNode)r.DeepClone()).ToArray());
		}

		// ---- players ----

		public Player BySocialKey(string key)
		{
			if (string.IsNullOrEmpty(key)) return null;
			return Players.FirstOrDefault(p => p.SocialKey == key);
		}

		public Player ById(int id)
		{
			return Players.FirstOrDefault(p => p.Id == id);
		}

		public IEnumerable<Player> Npcs
		{
			get { return Players.Where(p => p.DeviceId == "npc"); }
		}

		/// <summary>Registers a player with the starting tables of data/new_player.json.</summary>
		public Player CreatePlayer(string socialKey, string deviceId)
		{
			var p = new Player { SocialKey = socialKey ?? Guid.NewGuid().ToString("N"), DeviceId = deviceId };
			foreach (var table in blank_)
			{
				p.Tables[table.Key] = new List<JsonObject>();
			}
			JsonObject refs = newPlayer_["refs"].AsObject();
			JsonObject tables = newPlayer_["tables"].AsObject();
			var idMap = new Dictionary<string, Dictionary<int, int>>();

			// the player row first: its id is the player's id (player_data_id in every other table)
			foreach (var table in tables.OrderBy(t => t.Key == "trn_user_player" ? 0 : 1))
			{
				var map = new Dictionary<int, int>();
				idMap[table.Key] = map;
				foreach (JsonNode src in table.Value.AsArray())
				{
					JsonObject row = NewRow(table.Key, p);
					foreach (var field in src.AsObject())
					{
						if (field.Key == "id" || field.Key == "player_data_id" || field.Key == "created" || field.Key == "modified") continue;
						row[field.Key] = J.Str(field.Value) == "$now" ? (JsonNode)J.Now() : field.Value.DeepClone();
					}
					if (table.Key == "trn_user_player")
					{
						p.Id = J.Int(row["id"]);
					}
					map[J.Int(src["id"])] = J.Int(row["id"]);
					p.Tables[table.Key].Add(row);
				}
			}
			foreach (var table in refs)
			{
				foreach (JsonObject row in p.Tables[table.Key])
				{
					foreach (var field in table.Value.AsObject())
					{
						int old = J.Int(row[field.Key]);
						int now;
						if (old != 0 && idMap[J.Str(field.Value)].TryGetValue(old, out now)) row[field.Key] = now;
					}
				}
			}
			foreach (JsonObject row in p.Tables.Values.SelectMany(t => t))
			{
				if (row.ContainsKey("player_data_id")) row["player_data_id"] = p.Id;
			}
			Players.Add(p);
			return p;
		}

		/// <summary>A row of the table with every field of its DBRecord class, a new id and the owner set.</summary>
		public JsonObject NewRow(string table, Player owner)
		{
			JsonObject row = blank_[table].DeepClone().AsObject();
			int id = nextId_[table]++;
			row["id"] = id;
			if (row.ContainsKey("player_data_id") && owner != null) row["player_data_id"] = owner.Id;
			if (row.ContainsKey("created")) row["created"] = J.Now();
			if (row.ContainsKey("modified")) row["modified"] = J.Now();
			return row;
		}

		/// <summary>Every trn table of the player (login, getAllData, retry).</summary>
		public JsonObject AllTables(Player p)
		{
			var all = new JsonObject();
			foreach (var table in p.Tables)
			{
				all[table.Key] = new JsonArray(table.Value.Select(r => (JsonNode)r.DeepClone()).ToArray());
			}
			return all;
		}

		// ---- rooms ----

		public Room NewRoom(Player leader, int dungeonId)
		{
			var room = new Room { Id = nextRoomId_++, DungeonId = dungeonId, Created = J.Now() };
			room.Members.Add(leader.Id);
			Rooms.Add(room);
			return room;
		}

		public Room RoomOf(Player p)
		{
			return Rooms.FirstOrDefault(r => r.Members.Contains(p.Id) && !r.Ended.Contains(p.Id));
		}

		// ---- what other players see of a player ----

		/// <summary>The party leader, or for co-op the chara marked multi_quest_flg.</summary>
		public JsonObject LeaderChara(Player p, bool multi = false)
		{
			if (multi)
			{
				JsonObject m = p.Find("trn_user_chara", c => J.Int(c["multi_quest_flg"]) == 1);
				if (m != null) return m;
			}
			JsonObject party = p["trn_user_party"].FirstOrDefault();
			int leader = party == null ? 0 : J.Int(party["leader_chara_data_id"]);
			return p.ById("trn_user_chara", leader) ?? p["trn_user_chara"].FirstOrDefault();
		}

		public JsonObject CurrentJob(Player p, JsonObject chara)
		{
			int charaId = J.Int(chara["id"]);
			int jobId = J.Int(chara["job_info_id"]);
			return p.Find("trn_user_job", j => J.Int(j["chara_data_id"]) == charaId && J.Int(j["job_info_id"]) == jobId);
		}

		/// <summary>
		/// A chara's stats as the client's CharacterGuageStatus.calcStatus makes them for its own: the level's value times
		/// the job rate, the gear, and the bonus (%) of the still set (0 quests, 1 co-op) on both.
		/// </summary>
		private JsonObject Stats(Player p, JsonObject chara, int stillSet)
		{
			var s = new JsonObject();
			JsonObject job = CurrentJob(p, chara);
			JsonObject wpn = job == null ? null : p.ById("trn_user_equip", J.Int(job["equip_did_wpn"]));
			JsonObject prt = job == null ? null : p.ById("trn_user_equip", J.Int(job["equip_did_prt"]));
			JsonObject mstChara = MstById("mst_chara", J.Int(chara["chara_info_id"]));
			JsonObject mstJob = MstById("mst_job", J.Int(chara["job_info_id"]));
			float[] bonus = StillBonus(p, p["trn_user_still_set"].Skip(stillSet).FirstOrDefault(), J.Int(chara["chara_info_id"]), J.Int(chara["job_info_id"]));
			int level = J.Int(chara["chara_level"]), maxLevel = Master["mst_exp"].Count;
			string[] stats = { "hp", "attack", "defense", "speed", "search" };	// mst_skill.target_id_1 1..5
			for (int i = 0; i < stats.Length; i++)
			{
				string st = stats[i];
				int value = J.Int(mstChara[st]), max = J.Int(mstChara["max_" + st]);
				value = (int)((value + (max - value) * (float)(level - 1) / (maxLevel - 1)) * (J.Int(mstJob[st + "_rate"]) / 100f));
				int equip = i == 0 ? 0 : (wpn == null ? 0 : J.Int(wpn[st])) + (prt == null ? 0 : J.Int(prt[st]));
				s["chara_job_" + st] = value;
				s["equip_" + st] = equip;
				s["still_" + st] = (int)((value + equip) * bonus[i + 1] / 100f);
			}
			s["job_level"] = job == null ? 1 : J.Int(job["job_level"]);
			s["wpn"] = wpn == null ? 0 : J.Int(wpn["equip_info_id"]);
			s["prt"] = prt == null ? 0 : J.Int(prt["equip_info_id"]);
			return s;
		}

		/// <summary>The status bonuses (%) of a still set for a chara in a job, by mst_skill.target_id_1, as the client sums them.</summary>
		private float[] StillBonus(Player p, JsonObject set, int charaInfoId, int jobInfoId)
		{
			var bonus = new float[6];
			for (int i = 0; set != null && i < 10; i++)
			{
				JsonObject still = p.ById("trn_user_still", J.Int(set["trn_user_still_id" + i]));
				JsonObject mst = still == null ? null : MstById("mst_still", J.Int(still["mst_still_id"]));
				JsonObject skill = mst == null ? null : MstById("mst_skill", J.Int(mst["skill_info_id"]));
				int id = mst == null ? 0 : J.Int(mst["id"]);
				if (skill == null || J.Int(skill["mst_skill_effect_id"]) != 1
					|| !Mst("mst_still_chara").Any(r => J.Int(r["mst_still_id"]) == id && J.Int(r["mst_chara_id"]) == charaInfoId)
					|| !Mst("mst_still_job").Any(r => J.Int(r["mst_still_id"]) == id && J.Int(r["mst_job_id"]) == jobInfoId)) continue;
				int min = J.Int(skill["value_min_1"]), max = J.Int(skill["value_max_1"]), limitMax = J.Int(mst["limit_max"]);
				float rate = limitMax <= 1 ? 0f : (float)(J.Int(still["limit_num"]) - 1) / (float)(limitMax - 1);
				bonus[J.Int(skill["target_id_1"])] += min + (int)((max - min) * rate);
			}
			return bonus;
		}

		/// <summary>A player as YushabuFriendData (friend lists, search, quest meetings).</summary>
		public JsonObject FriendData(Player p, int status)
		{
			JsonObject info = p.Info;
			JsonObject chara = LeaderChara(p);
			JsonObject s = Stats(p, chara, 0);
			JsonObject set = p["trn_user_still_set"].FirstOrDefault();
			JsonObject still = set == null ? null : p.ById("trn_user_still", J.Int(set["trn_user_still_id0"]));
			JsonObject mstChara = MstById("mst_chara", J.Int(chara["chara_info_id"]));
			var d = new JsonObject {
				["name"] = J.Str(info["name"]), ["comment"] = J.Str(info["comment"]),
				["player_rank"] = J.Int(info["player_rank"]), ["fame"] = J.Int(info["fame"]),
				["last_login_date"] = J.Str(info["last_login_date"]), ["player_data_id"] = p.Id };
			foreach (string key in new[] { "chara_job_attack", "chara_job_defense", "chara_job_speed", "chara_job_search", "chara_job_hp",
				"equip_attack", "equip_defense", "equip_speed", "equip_search", "still_attack", "still_defense", "still_speed", "still_search", "still_hp" })
			{
				d[key] = J.Int(s[key]);
			}
			d["leader_name"] = mstChara == null ? "" : J.Str(mstChara["name"]);
			d["leader_job_level"] = J.Int(s["job_level"]);
			d["leader_chara_level"] = J.Int(chara["chara_level"]);
			d["leader_chara_info_id"] = J.Int(chara["chara_info_id"]);
			d["leader_job_info_id"] = J.Int(chara["job_info_id"]);
			d["mst_still_id"] = still == null ? null : (JsonNode)J.Int(still["mst_still_id"]);
			d["status"] = status;
			d["still_limit_num"] = still == null ? 0 : J.Int(still["limit_num"]);
			return d;
		}

		/// <summary>A room member as DBRecord.MultiMember.</summary>
		public JsonObject MultiMember(Player p)
		{
			JsonObject info = p.Info;
			JsonObject chara = LeaderChara(p, true);
			JsonObject s = Stats(p, chara, 1);
			var m = new JsonObject {
				["player_data_id"] = p.Id, ["name"] = J.Str(info["name"]), ["comment"] = J.Str(info["comment"]),
				["player_rank"] = J.Int(info["player_rank"]), ["fame"] = J.Int(info["fame"]), ["chara_hp"] = J.Int(s["chara_job_hp"]) + J.Int(s["still_hp"]) };
			foreach (string key in new[] { "chara_job_attack", "chara_job_defense", "chara_job_speed", "chara_job_search",
				"equip_attack", "equip_defense", "equip_speed", "equip_search", "still_attack", "still_defense", "still_speed", "still_search" })
			{
				m[key] = J.Int(s[key]);
			}
			m["chara_info_id"] = J.Int(chara["chara_info_id"]);
			m["job_info_id"] = J.Int(chara["job_info_id"]);
			m["job_level"] = J.Int(s["job_level"]);
			m["chara_level"] = J.Int(chara["chara_level"]);
			m["equip_info_id_protect"] = J.Int(s["prt"]);
			m["equip_info_id_weapon"] = J.Int(s["wpn"]);
			return m;
		}

		/// <summary>A room as DBRecord.MultiRoomData (empty member slots are null).</summary>
		public JsonObject RoomData(Room room)
		{
			var d = new JsonObject {
				["room_data_id"] = room.Id, ["create_datetime"] = room.Created, ["dungeon_info_id"] = room.DungeonId,
				["friend"] = false, ["multi_quest_status"] = room.Started ? 2 : 1 };
			for (int i = 0; i < 3; i++)
			{
				Player m = i < room.Members.Count ? ById(room.Members[i]) : null;
				d["member_" + (i + 1)] = m == null ? null : MultiMember(m);
			}
			return d;
		}
	}

	/// <summary>One request: its parameters, its player, and the rows it changed.</summary>
	internal sealed class Ctx
	{
		public readonly GameData Data;
		public readonly string Key;
		public readonly JsonObject Body;
		public readonly JsonNode Param;
		public Player Player;
		public int ErrorCode;					// error_code of the answer (0 = success)
		public JsonNode ErrorResult;			// ApiResult sent with an error (the update_url of 100001/100002)
		public bool AllTables;					// send every table (login, getAllData, retry)

		private readonly Dictionary<string, List<JsonObject>> changed_ = new Dictionary<string, List<JsonObject>>();
		private readonly Dictionary<string, List<int>> deleted_ = new Dictionary<string, List<int>>();

		public Ctx(GameData data, string key, JsonObject body)
		{
			Data = data;
			Key = key;
			Body = body;
			Param = body["param"];
		}

		public JsonObject Me { get { return Player.Info; } }

		// ---- parameters (LitJson sends numbers, or strings where the client adds .ToString()) ----

		public JsonNode Arg(string name)
		{
			JsonObject o = Param as JsonObject;
			return o == null ? null : o[name];
		}

		public int Int(string name) { return J.Int(Arg(name)); }
		public string Str(string name) { return J.Str(Arg(name)); }

		// ---- errors ----

		/// <summary>Answer with error_code; WebApi.checkErrorCode shows the mst_error_code dialog.</summary>
		public JsonNode Fail(int errorCode)
		{
			ErrorCode = errorCode;
			return null;
		}

		// ---- rows of the requesting player ----

		public JsonObject Add(string table)
		{
			return Add(Player, table);
		}

		public JsonObject Add(Player owner, string table)
		{
			JsonObject row = Data.NewRow(table, owner);
			owner[table].Add(row);
			if (owner == Player) Mark(table, row);
			return row;
		}

		/// <summary>Records a changed row (sent back in UserTableDelta).</summary>
		public void Touch(string table, JsonObject row)
		{
			if (row.ContainsKey("modified")) row["modified"] = J.Now();
			Mark(table, row);
		}

		public void Set(string table, JsonObject row, string field, JsonNode value)
		{
			row[field] = value;
			Touch(table, row);
		}

		public void AddTo(string table, JsonObject row, string field, int amount)
		{
			Set(table, row, field, J.Int(row[field]) + amount);
		}

		public void Remove(string table, JsonObject row)
		{
			Remove(Player, table, row);
		}

		public void Remove(Player owner, string table, JsonObject row)
		{
			if (row == null || !owner[table].Remove(row)) return;
			if (owner != Player) return;
			List<JsonObject> list;
			if (changed_.TryGetValue(table, out list)) list.Remove(row);
			if (!deleted_.ContainsKey(table)) deleted_[table] = new List<int>();
			deleted_[table].Add(J.Int(row["id"]));
		}

		private void Mark(string table, JsonObject row)
		{
			if (!changed_.ContainsKey(table)) changed_[table] = new List<JsonObject>();
			if (!changed_[table].Contains(row)) changed_[table].Add(row);
		}

		public JsonObject Delta()
		{
			if (Player == null) return null;
			if (AllTables) return Data.AllTables(Player);
			if (changed_.Count == 0) return null;
			var delta = new JsonObject();
			foreach (var table in changed_)
			{
				delta[table.Key] = new JsonArray(table.Value.Select(r => (JsonNode)r.DeepClone()).ToArray());
			}
			return delta;
		}

		public JsonObject Deletes()
		{
			if (Player == null || deleted_.Count == 0) return null;
			var del = new JsonObject();
			foreach (var table in deleted_)
			{
				del[table.Key] = new JsonArray(table.Value.Select(id => (JsonNode)id).ToArray());
			}
			return del;
		}

		// ---- what the player owns ----

		public JsonObject Item(int itemInfoId)
		{
			return Player.Find("trn_user_item", r => J.Int(r["item_info_id"]) == itemInfoId);
		}

		public int ItemNum(int itemInfoId)
		{
			JsonObject item = Item(itemInfoId);
			return item == null ? 0 : J.Int(item["num"]);
		}

		/// <summary>Takes items; false when there are not enough.</summary>
		public bool TakeItem(int itemInfoId, int num)
		{
			JsonObject item = Item(itemInfoId);
			if (item == null || J.Int(item["num"]) < num) return false;
			if (J.Int(item["num"]) == num) Remove("trn_user_item", item);
			else AddTo("trn_user_item", item, "num", -num);
			return true;
		}

		/// <summary>Takes hero stones (free ones first); false when there are not enough.</summary>
		public bool TakeGem(int num)
		{
			int free = J.Int(Me["free_gem"]), charge = J.Int(Me["charge_gem"]);
			if (free + charge < num) return false;
			int fromFree = Math.Min(free, num);
			Me["free_gem"] = free - fromFree;
			Me["charge_gem"] = charge - (num - fromFree);
			Touch("trn_user_player", Me);
			return true;
		}

		public bool TakeCoin(int num)
		{
			if (J.Int(Me["coin"]) < num) return false;
			AddTo("trn_user_player", Me, "coin", -num);
			return true;
		}

		/// <summary>Gives what a present, reward, drop or gacha names: free_gem, coin, fureai_point, item, equip, still. Paid
		/// stones (charge_gem) come only from a purchase, which the stand-in never makes: refused.</summary>
		public void Give(string type, int dataId, int num)
		{
			switch (type)
			{
				case "free_gem":
				case "fureai_point":
					AddTo("trn_user_player", Me, type, num);
					break;
				case "coin":
					AddTo("trn_user_player", Me, "coin", num);
					AddTo("trn_user_player", Me, "coin_total", num);
					break;
				case "item":
					JsonObject item = Item(dataId);
					if (item != null)
					{
						AddTo("trn_user_item", item, "num", num);
					}
					else
					{
						item = Add("trn_user_item");
						item["item_info_id"] = dataId;
						item["num"] = num;
					}
					break;
				case "equip":
					for (int i = 0; i < Math.Max(1, num); i++) GiveEquip(dataId, 1, 1);	// limit_num 0 is gear seen but not had (InitEquipmentList)
					break;
				case "still":
					for (int i = 0; i < Math.Max(1, num); i++) GiveStill(dataId);
					break;
			}
		}

		public JsonObject GiveEquip(int equipInfoId, int level, int limitNum)
		{
			JsonObject mst = Data.MstById("mst_equip", equipInfoId);
			if (mst == null) return null;
			JsonObject rarity = Data.MstById("mst_equip_rarity", J.Int(mst["equip_rarity_info_id"]));
			JsonObject e = Add("trn_user_equip");
			e["skill_info_id"] = J.Int(mst["skill_info_id"]);
			e["equip_info_id"] = equipInfoId;
			e["equipment_type"] = J.Str(mst["equipment_type"]);
			e["image_id"] = J.Str(mst["image_id"]);
			e["rarity"] = rarity == null ? 1 : J.Int(rarity["id"]);
			e["equipment_lv"] = level;
			e["limit_num"] = limitNum;
			foreach (string st in new[] { "attack", "defense", "speed", "search" })
			{
				e[st] = J.Int(mst[st]);
			}
			return e;
		}

		/// <summary>Gives a still; a still already owned goes up one limit break (to limit_max).</summary>
		public JsonObject GiveStill(int mstStillId)
		{
			JsonObject mst = Data.MstById("mst_still", mstStillId);
			if (mst == null) return null;
			JsonObject s = Player.Find("trn_user_still", r => J.Int(r["mst_still_id"]) == mstStillId);
			if (s != null)
			{
				Set("trn_user_still", s, "limit_num", Math.Min(J.Int(s["limit_num"]) + 1, J.Int(mst["limit_max"])));
				return s;
			}
			s = Add("trn_user_still");
			s["mst_still_id"] = mstStillId;
			s["number"] = J.Int(mst["number"]);
			s["horo_flg"] = J.Int(mst["horo_flg"]);
			s["limit_num"] = 0;
			return s;
		}

		/// <summary>Sends something to the present box.</summary>
		public JsonObject Present(string type, int dataId, int num, string text, int origin)
		{
			JsonObject pr = Add("trn_user_present");
			pr["from_pdid"] = 0;
			pr["name"] = "運営";
			pr["data_type"] = type;
			pr["data_id"] = dataId;
			pr["data_num"] = num;
			pr["text"] = text;
			pr["source_origin"] = origin;
			pr["open_datetime"] = J.Now();
			pr["accept_flg"] = 0;
			return pr;
		}

		/// <summary>Counts towards the missions of a condition_type (login, quest_clear, gacha, friend_num).</summary>
		public void Progress(string conditionType, int amount)
		{
			foreach (JsonObject mst in Data.Mst("mst_mission").Where(m => J.Str(m["condition_type"]) == conditionType))
			{
				int missionId = J.Int(mst["id"]);
				JsonObject row = Player.Find("trn_user_mission", r => J.Int(r["mission_info_id"]) == missionId);
				if (row == null)
				{
					row = Add("trn_user_mission");
					row["mission_info_id"] = missionId;
					row["unlock_flg"] = 1;
					row["new_flg"] = 1;
				}
				if (J.Int(row["clear_flg"]) == 1) continue;
				row["value"] = J.Int(row["value"]) + amount;
				row["update_datetime"] = J.Now();
				if (J.Int(row["value"]) >= J.Int(mst["condition_value"])) row["clear_flg"] = 1;
				Touch("trn_user_mission", row);
			}
		}
	}

	/// <summary>JSON helpers.</summary>
	internal static class J
	{
		public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

		public static string Now()
		{
			return DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);
		}

		public static string Time(DateTime t)
		{
			return t.ToString(DateFormat, CultureInfo.InvariantCulture);
		}

		public static DateTime ParseTime(JsonNode n)
		{
			DateTime t;
			return DateTime.TryParseExact(Str(n), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out t) ? t : DateTime.Now;
		}

		/// <summary>An int from a number, a numeric string or a bool; 0 otherwise.</summary>
		public static int Int(JsonNode n)
		{
			JsonValue v = n as JsonValue;
			if (v == null) return 0;
			switch (v.GetValueKind())
			{
				case JsonValueKind.Number:
					int i;
					if (v.TryGetValue(out i)) return i;
					long l;
					if (v.TryGetValue(out l)) return (int)l;
					double d;
					if (v.TryGetValue(out d)) return (int)d;
					JsonElement e;
					if (v.TryGetValue(out e) && e.TryGetDouble(out d)) return (int)d;
					return 0;
				case JsonValueKind.String:
					double s;
					return double.TryParse(v.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out s) ? (int)s : 0;
				case JsonValueKind.True:
					return 1;
				default:
					return 0;
			}
		}

		public static string Str(JsonNode n)
		{
			JsonValue v = n as JsonValue;
			if (v == null) return n == null ? null : n.ToJsonString();
			return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
		}
	}
}
