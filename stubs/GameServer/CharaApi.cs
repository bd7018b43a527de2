// Stand-in for the game's server (not part of the client, not rebuilt): Chara/* (party, stills, job change and level,
// abilities), Equip/changeEquip, Item/sell, Fureai/update and the Debug/* editors. Each stores the change in the
// player's tables and sends the changed rows back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	internal static partial class Api
	{
		private static JsonObject CharaByInfo(Ctx c, int charaInfoId)
		{
			return c.Player.Find("trn_user_chara", r => J.Int(r["chara_info_id"]) == charaInfoId);
		}

		private static bool JobUnlocked(Ctx c, int jobInfoId)
		{
			return c.Player.Find("trn_user_job_unlock", u => J.Int(u["job_info_id"]) == jobInfoId) != null;
		}

		private static JsonObject Job(Ctx c, JsonObject chara, int jobInfoId, bool create)
		{
			int charaId = J.Int(chara["id"]);
			JsonObject job = c.Player.Find("trn_user_job", j => J.Int(j["chara_data_id"]) == charaId && J.Int(j["job_info_id"]) == jobInfoId);
			if (job == null && create)
			{
				job = c.Add("trn_user_job");
				job["chara_data_id"] = charaId;
				job["job_info_id"] = jobInfoId;
				job["job_level"] = 1;
				GrantAbilities(c, chara, jobInfoId, 1);
			}
			return job;
		}

		/// <summary>The ability ranks of the job the chara has reached (trn_user_ability).</summary>
		private static void GrantAbilities(Ctx c, JsonObject chara, int jobInfoId, int level)
		{
			int charaInfoId = J.Int(chara["chara_info_id"]);
			foreach (JsonObject ability in c.Data.Mst("mst_ability").Where(a => J.Int(a["mst_job_id"]) == jobInfoId))
			{
				int abilityId = J.Int(ability["id"]);
				foreach (JsonObject rank in c.Data.Mst("mst_ability_rank").Where(r => J.Int(r["mst_ability_id"]) == abilityId && J.Int(r["release_job_level"]) <= level))
				{
					int rankId = J.Int(rank["id"]);
					if (c.Player.Find("trn_user_ability", a => J.Int(a["mst_chara_id"]) == charaInfoId && J.Int(a["mst_ability_rank_id"]) == rankId) != null) continue;
					JsonObject row = c.Add("trn_user_ability");
					row["mst_chara_id"] = charaInfoId;
					row["mst_ability_rank_id"] = rankId;
				}
			}
		}

		private static int OwnedId(Ctx c, string table, int id)
		{
			return c.Player.ById(table, id) == null ? 0 : id;
		}

		private static JsonNode CharaOrganizeParty(Ctx c)
		{
			JsonObject party = c.Player["trn_user_party"].FirstOrDefault() ?? c.Add("trn_user_party");
			party["chara_data_id_0"] = OwnedId(c, "trn_user_chara", c.Int("charaDataId01"));
			party["chara_data_id_1"] = OwnedId(c, "trn_user_chara", c.Int("charaDataId02"));
			party["chara_data_id_2"] = OwnedId(c, "trn_user_chara", c.Int("charaDataId03"));
			party["leader_chara_data_id"] = OwnedId(c, "trn_user_chara", c.Int("leaderDataId"));
			c.Touch("trn_user_party", party);
			return Ok();
		}

		/// <summary>stillDataId0..9 into the still set (index 0: quests, 1: co-op).</summary>
		private static void SetStills(Ctx c, int index)
		{
			List<JsonObject> sets = c.Player["trn_user_still_set"];
			while (sets.Count <= index)
			{
				JsonObject added = c.Add("trn_user_still_set");
				added["party_id"] = sets.Count;
			}
			JsonObject set = sets[index];
			for (int i = 0; i < 10; i++)
			{
				set["trn_user_still_id" + i] = OwnedId(c, "trn_user_still", c.Int("stillDataId" + i));
			}
			c.Touch("trn_user_still_set", set);
		}

		private static JsonNode CharaSetStill(Ctx c)
		{
			SetStills(c, 0);
			return Ok();
		}

		/// <summary>The chara's job (charaInfoId = mst chara id), if unlocked; a job the chara never had starts at level 1.</summary>
		private static JsonNode CharaChangeJob(Ctx c)
		{
			JsonObject chara = CharaByInfo(c, c.Int("charaInfoId"));
			int jobInfoId = c.Int("jobInfoId");
			if (chara == null || c.Data.MstById("mst_job", jobInfoId) == null || !JobUnlocked(c, jobInfoId)) return c.Fail(ErrorConnection);
			Job(c, chara, jobInfoId, true);
			c.Set("trn_user_chara", chara, "job_info_id", jobInfoId);
			return Ok();
		}

		/// <summary>One job level up, paid with the mst_job_need_item items; the abilities of the new level come with it.</summary>
		private static JsonNode CharaLevelupJob(Ctx c)
		{
			JsonObject chara = CharaByInfo(c, c.Int("charaInfoId"));
			int jobInfoId = c.Int("jobInfoId"), level = c.Int("level");
			JsonObject mstJob = c.Data.MstById("mst_job", jobInfoId);
			JsonObject job = chara == null || !JobUnlocked(c, jobInfoId) ? null : Job(c, chara, jobInfoId, true);
			if (job == null || mstJob == null || level != J.Int(job["job_level"]) + 1 || level > J.Int(mstJob["max_level"])) return c.Fail(ErrorConnection);
			List<JsonObject> needs = c.Data.Mst("mst_job_need_item").Where(n => J.Int(n["mst_job_id"]) == jobInfoId && J.Int(n["level"]) == level).ToList();
			if (needs.Any(n => c.ItemNum(J.Int(n["mst_item_id"])) < J.Int(n["item_num"]))) return c.Fail(ErrorItemShort);
			foreach (JsonObject n in needs) c.TakeItem(J.Int(n["mst_item_id"]), J.Int(n["item_num"]));
			c.Set("trn_user_job", job, "job_level", level);
			GrantAbilities(c, chara, jobInfoId, level);
			return Ok();
		}

		/// <summary>The abilities (trn_user_ability ids) the chara uses in a job (trn_user_ability_extra).</summary>
		private static JsonNode CharaSetAbility(Ctx c)
		{
			int charaInfoId = c.Int("charaInfoId"), jobInfoId = c.Int("jobInfoId");
			JsonObject extra = c.Player.Find("trn_user_ability_extra", a => J.Int(a["mst_chara_id"]) == charaInfoId && J.Int(a["mst_job_id"]) == jobInfoId);
			if (extra == null)
			{
				extra = c.Add("trn_user_ability_extra");
				extra["mst_chara_id"] = charaInfoId;
				extra["mst_job_id"] = jobInfoId;
			}
			extra["trn_user_ability_id"] = OwnedId(c, "trn_user_ability", c.Int("abilityDataId"));
			extra["trn_user_ability_id2"] = OwnedId(c, "trn_user_ability", c.Int("abilityDataId2"));
			c.Touch("trn_user_ability_extra", extra);
			return Ok();
		}

		/// <summary>Weapon and armour (trn equip ids, 0 = none) of the chara's current job; taken off whoever wore them.</summary>
		private static JsonNode EquipChange(Ctx c)
		{
			JsonObject chara = c.Player.ById("trn_user_chara", c.Int("charaDataId"));
			JsonObject job = chara == null ? null : Job(c, chara, J.Int(chara["job_info_id"]), true);
			if (job == null) return c.Fail(ErrorConnection);
			foreach (var slot in new[] { new[] { "equip_did_wpn", "equipDidWpn" }, new[] { "equip_did_prt", "equipDidPrt" } })
			{
				int want = OwnedId(c, "trn_user_equip", c.Int(slot[1]));
				int had = J.Int(job[slot[0]]);
				if (want == had) continue;
				JsonObject old = c.Player.ById("trn_user_equip", had);
				if (old != null)
				{
					old["use_chara_data_id"] = 0;
					old["use_job_data_id"] = 0;
					c.Touch("trn_user_equip", old);
				}
				JsonObject equip = c.Player.ById("trn_user_equip", want);
				if (equip != null)
				{
					foreach (JsonObject other in c.Player["trn_user_job"].Where(j => j != job && J.Int(j[slot[0]]) == want).ToList())
					{
						c.Set("trn_user_job", other, slot[0], 0);
					}
					equip["use_chara_data_id"] = J.Int(chara["id"]);
					equip["use_job_data_id"] = J.Int(job["id"]);
					c.Touch("trn_user_equip", equip);
				}
				c.Set("trn_user_job", job, slot[0], want);
			}
			return Ok();
		}

		/// <summary>Sells num of an item (userItemId = trn_user_item id) for its mst_item price.</summary>
		private static JsonNode ItemSell(Ctx c)
		{
			JsonObject item = c.Player.ById("trn_user_item", c.Int("userItemId"));
			int num = Math.Max(1, c.Int("num"));
			JsonObject mst = item == null ? null : c.Data.MstById("mst_item", J.Int(item["item_info_id"]));
			if (mst == null || J.Int(mst["type"]) != 0 || J.Int(item["num"]) < num) return c.Fail(ErrorItemShort);
			c.TakeItem(J.Int(item["item_info_id"]), num);
			c.Give("coin", 0, J.Int(mst["price"]) * num);
			return Ok();
		}

		/// <summary>
		/// Touches: num touches costing exp fureai points, on the row of the costume costumeId (an mst_costume id);
		/// the exp raises the fureai level (mst_fureai_level of the costume), and each level up sends its mst_set_item rows
		/// to the present box, answered in takes {"&lt;present id&gt;": true}.
		/// </summary>
		private static JsonNode FureaiUpdate(Ctx c)
		{
			int charaId = c.Int("charaId");
			int num = Math.Max(0, c.Int("num")), exp = Math.Max(0, c.Int("exp"));
			if (CharaByInfo(c, charaId) == null) return c.Fail(ErrorConnection);
			// one fureai row a costume; the usual clothes (costume_id 0) are costume 0
			JsonObject worn = c.Data.MstById("mst_costume", c.Int("costumeId"));
			int wornId = (worn == null || J.Int(worn["mst_chara_id"]) != charaId || J.Int(worn["costume_id"]) == 0) ? 0 : J.Int(worn["id"]);
			JsonObject fureai = c.Player.Find("trn_user_fureai", f => J.Int(f["mst_chara_id"]) == charaId && J.Int(f["mst_costume_id"]) == wornId);
			if (fureai == null)
			{
				fureai = c.Add("trn_user_fureai");
				fureai["mst_chara_id"] = charaId;
				fureai["mst_costume_id"] = wornId;
				fureai["fureai_level"] = 1;
			}
			int points = J.Int(c.Me["fureai_point"]);
			c.Set("trn_user_player", c.Me, "fureai_point", Math.Max(0, points - exp));
			fureai["fureai_touch_num"] = J.Int(fureai["fureai_touch_num"]) + num;
			fureai["fureai_exp"] = J.Int(fureai["fureai_exp"]) + exp;
			fureai["fureai_date"] = J.Now();
			JsonObject costume = c.Data.MstById("mst_costume", J.Int(fureai["mst_costume_id"]));
			int costumeId = costume == null ? 0 : J.Int(costume["costume_id"]);
			var takes = new JsonObject();
			while (true)
			{
				int level = Math.Max(1, J.Int(fureai["fureai_level"]));
				JsonObject now = c.Data.Mst("mst_fureai_level").FirstOrDefault(l => J.Int(l["mst_costume_id"]) == costumeId && J.Int(l["level"]) == level);
				JsonObject next = c.Data.Mst("mst_fureai_level").FirstOrDefault(l => J.Int(l["mst_costume_id"]) == costumeId && J.Int(l["level"]) == level + 1);
				if (now == null || next == null || J.Int(now["next_level_exp"]) <= 0 || J.Int(fureai["fureai_exp"]) < J.Int(now["next_level_exp"])) break;
				fureai["fureai_exp"] = J.Int(fureai["fureai_exp"]) - J.Int(now["next_level_exp"]);
				fureai["fureai_level"] = level + 1;
				fureai["fureai_touch_num"] = J.Int(fureai["fureai_exp"]) / Math.Max(1, J.Int(next["need_point"]));	// the touches towards the new level
				foreach (JsonObject set in c.Data.Mst("mst_set_item").Where(r => J.Str(r["table"]) == "mst_fureai_level" && J.Int(r["record_id"]) == J.Int(next["id"])))
				{
					JsonObject present = c.Present(J.Str(set["data_type"]), J.Int(set["data_id"]), J.Int(set["data_num"]), J.Str(next["name"]) + "になったお祝い", 2);
					takes[J.Int(present["id"]).ToString()] = true;
				}
			}
			c.Touch("trn_user_fureai", fureai);
			var result = Ok();
			result["takes"] = takes;
			return result;
		}

		// ---- Debug (TD/Debug editors; values come as strings) ----

		private static JsonNode DebugChara(Ctx c)
		{
			JsonObject chara = CharaByInfo(c, c.Int("chara_info_id"));
			if (chara == null) return c.Fail(ErrorConnection);
			int level = Math.Max(1, c.Int("chara_level"));
			JsonObject exp = c.Data.MstById("mst_exp", level);
			chara["chara_level"] = level;
			chara["chara_exp"] = exp == null ? J.Int(chara["chara_exp"]) : J.Int(exp["chara_n_total"]);
			c.Touch("trn_user_chara", chara);
			foreach (JsonObject mstJob in c.Data.Mst("mst_job"))
			{
				int jobId = J.Int(mstJob["id"]);
				if (c.Arg("job_level_" + jobId) == null) continue;
				JsonObject job = Job(c, chara, jobId, true);
				int jobLevel = Math.Max(1, Math.Min(c.Int("job_level_" + jobId), J.Int(mstJob["max_level"])));
				c.Set("trn_user_job", job, "job_level", jobLevel);
				GrantAbilities(c, chara, jobId, jobLevel);
			}
			JsonObject fureai = c.Player.Find("trn_user_fureai", f => J.Int(f["mst_chara_id"]) == J.Int(chara["chara_info_id"]));
			if (fureai != null && c.Arg("fureai_level") != null) c.Set("trn_user_fureai", fureai, "fureai_level", Math.Max(1, c.Int("fureai_level")));
			return Ok();
		}

		private static JsonNode DebugEquip(Ctx c)
		{
			JsonObject e = c.GiveEquip(c.Int("equip_info_id"), Math.Max(1, c.Int("equipment_lv")), c.Int("limit_num"));
			return e == null ? c.Fail(ErrorConnection) : Ok();
		}

		/// <summary>direct_flg 1: straight to the items; otherwise to the present box.</summary>
		private static JsonNode DebugItem(Ctx c)
		{
			int id = c.Int("item_info_id"), num = Math.Max(1, c.Int("num"));
			if (c.Data.MstById("mst_item", id) == null) return c.Fail(ErrorConnection);
			if (c.Int("direct_flg") == 1) c.Give("item", id, num);
			else c.Present("item", id, num, "デバッグ", 1);
			return Ok();
		}

		private static JsonNode DebugStill(Ctx c)
		{
			JsonObject s = c.GiveStill(c.Int("still_info_id"));
			if (s == null) return c.Fail(ErrorConnection);
			c.Set("trn_user_still", s, "limit_num", c.Int("limit_num"));
			return Ok();
		}
	}
}
