// Stand-in for the game's server (not part of the client, not rebuilt): Gacha/*, Present/takePresent, Mission/takeReward.
// A draw is a real random draw over mst_gacha_rarity and mst_gacha_element; it takes its cost and adds
// what was drawn. Presents and mission rewards move to the player's items, stills, equipment, coins and stones.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	internal static partial class Api
	{
		private const int MultiDrawGem = 11;			// TrnUserDataUtility: a hero-stone multi draw is 11 draws for continuity_cost
		private const int MultiDrawMax = 20;			// TrnUserDataUtility.MULTI_FREQUENCY_MAX

		/// <summary>mst_gacha_rarity.type as the result type the client reads (GachaResult.type, RarityList.type).</summary>
		private static string GachaType(int type)
		{
			switch (type)
			{
				case 1: return "still";
				case 2: return "equip";
				default: return "item";
			}
		}

		private static T Draw<T>(Ctx c, IList<T> list, Func<T, int> weight)
		{
			int total = list.Sum(weight);
			int r = c.Data.Random.Next(Math.Max(total, 1));
			foreach (T t in list)
			{
				r -= weight(t);
				if (r < 0) return t;
			}
			return list.Last();
		}

		/// <summary>The rarities of a gacha and what each holds (DBRecord.GachaDetailParam).</summary>
		private static JsonNode GachaGetList(Ctx c)
		{
			JsonObject gacha = c.Data.MstById("mst_gacha", c.Int("gachaInfoId"));
			var list = new JsonArray();
			if (gacha != null)
			{
				var rarities = new JsonArray();
				foreach (JsonObject r in c.Data.Mst("mst_gacha_rarity").Where(r => J.Int(r["mst_gacha_type_id"]) == J.Int(gacha["mst_gacha_type_id"])))
				{
					int rarityId = J.Int(r["id"]);
					rarities.Add(new JsonObject {
						["type"] = GachaType(J.Int(r["type"])), ["rarity"] = J.Int(r["rarity"]),
						["rate"] = J.Int(r["rate"]), ["rate2"] = J.Int(r["rate2"]), ["rate3"] = J.Int(r["rate3"]),
						["id_list"] = new JsonArray(c.Data.Mst("mst_gacha_element").Where(e => J.Int(e["mst_gacha_rarity_id"]) == rarityId).Select(e => (JsonNode)J.Int(e["data_id"])).ToArray()) });
				}
				list.Add(new JsonObject { ["gacha_id"] = J.Int(gacha["id"]), ["rarity_list"] = rarities });
			}
			var result = Ok();
			result["gacha_list"] = list;
			return result;
		}

		/// <summary>Draws (continuity 1 = the multi draw), takes the cost, adds the results (DBRecord.GachaExecuteResponseParam).</summary>
		private static JsonNode GachaExecute(Ctx c)
		{
			JsonObject gacha = c.Data.MstById("mst_gacha", c.Int("gachaInfoId"));
			if (gacha == null) return c.Fail(ErrorConnection);
			JsonObject type = c.Data.MstById("mst_gacha_type", J.Int(gacha["mst_gacha_type_id"]));
			string costType = type == null ? "gem" : J.Str(type["cost_type"]);
			bool multi = c.Int("continuity") == 1;
			int cost = J.Int(gacha["cost"]);
			int count = 1;
			bool paid;
			if (costType == "gem")
			{
				if (multi)
				{
					count = MultiDrawGem;
					cost = J.Int(gacha["continuity_cost"]);
				}
				paid = J.Int(gacha["cost_mst_item_id"]) != 0 ? c.TakeItem(J.Int(gacha["cost_mst_item_id"]), cost) : c.TakeGem(cost);
			}
			else
			{
				int have = costType == "coin" ? J.Int(c.Me["coin"]) : c.ItemNum(J.Int(gacha["cost_mst_item_id"]));
				if (multi) count = Math.Max(1, Math.Min(have / Math.Max(cost, 1), MultiDrawMax));
				paid = costType == "coin" ? c.TakeCoin(cost * count) : c.TakeItem(J.Int(gacha["cost_mst_item_id"]), cost * count);
			}
			if (!paid) return c.Fail(ErrorCostShort);

			List<JsonObject> rarities = c.Data.Mst("mst_gacha_rarity").Where(r => J.Int(r["mst_gacha_type_id"]) == J.Int(gacha["mst_gacha_type_id"])).ToList();
			var results = new JsonArray();
			for (int i = 0; i < count && rarities.Count > 0; i++)
			{
				JsonObject rarity = Draw(c, rarities, r => J.Int(r["rate"]));
				List<JsonObject> elements = c.Data.Mst("mst_gacha_element").Where(e => J.Int(e["mst_gacha_rarity_id"]) == J.Int(rarity["id"])).ToList();
				if (elements.Count == 0) continue;
				int dataId = J.Int(Draw(c, elements, e => J.Int(e["rate"]))["data_id"]);
				string kind = GachaType(J.Int(rarity["type"]));
				int num = 1;
				if (kind == "still")
				{
					num = J.Int(c.GiveStill(dataId)["limit_num"]);
				}
				else
				{
					c.Give(kind, dataId, 1);
				}
				results.Add(new JsonObject { ["type"] = kind, ["id"] = dataId, ["num"] = num });
			}

			int gachaId = J.Int(gacha["id"]);
			JsonObject counter = c.Player.Find("trn_user_gacha_count", g => J.Int(g["mst_gacha_id"]) == gachaId);
			if (counter == null)
			{
				counter = c.Add("trn_user_gacha_count");
				counter["mst_gacha_id"] = gachaId;
			}
			counter["count"] = J.Int(counter["count"]) + 1;
			counter["total_count"] = J.Int(counter["total_count"]) + count;
			counter["last_execute_datetime"] = J.Now();
			c.Touch("trn_user_gacha_count", counter);
			c.Progress("gacha", 1);
			return new JsonObject { ["list"] = results, ["ErrorCode"] = 0 };
		}

		/// <summary>Takes one present (dataId) or all of them (dataId null); answers takes {"&lt;present id&gt;": true}.</summary>
		private static JsonNode PresentTake(Ctx c)
		{
			int one = c.Int("dataId");
			var takes = new JsonObject();
			foreach (JsonObject pr in c.Player["trn_user_present"].Where(p => J.Int(p["accept_flg"]) == 0 && (one == 0 || J.Int(p["id"]) == one)).ToList())
			{
				c.Give(J.Str(pr["data_type"]) ?? "", J.Int(pr["data_id"]), J.Int(pr["data_num"]));
				c.Set("trn_user_present", pr, "accept_flg", 1);
				takes[J.Int(pr["id"]).ToString()] = true;
			}
			var result = Ok();
			result["takes"] = takes;
			return result;
		}

		/// <summary>Reward of a cleared mission (dataId = trn_user_mission id), from mst_set_item (DBRecord.TakeRewardParam).</summary>
		private static JsonNode MissionTakeReward(Ctx c)
		{
			JsonObject row = c.Player.ById("trn_user_mission", c.Int("dataId"));
			var takes = new JsonObject();
			if (row != null && J.Int(row["clear_flg"]) == 1 && J.Int(row["accept_flg"]) == 0)
			{
				int missionId = J.Int(row["mission_info_id"]);
				foreach (JsonObject set in c.Data.Mst("mst_set_item").Where(s => J.Str(s["table"]) == "mst_mission" && J.Int(s["record_id"]) == missionId))
				{
					c.Give(J.Str(set["data_type"]), J.Int(set["data_id"]), J.Int(set["data_num"]));
				}
				row["accept_flg"] = 1;
				row["new_flg"] = 0;
				c.Touch("trn_user_mission", row);
				takes[J.Int(row["id"]).ToString()] = true;
			}
			else if (row != null)
			{
				takes[J.Int(row["id"]).ToString()] = false;
			}
			return new JsonObject { ["ErrorCode"] = 0, ["takes"] = takes };
		}
	}
}
