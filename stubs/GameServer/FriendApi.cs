// Stand-in for the game's server (not part of the client, not rebuilt): Friend/*. A request is a trn_user_friend row of
// the player who asks (status 0); accepting it sets that row to 1 and adds the accepting player's row (status 1), so
// both players' friend tables change. Lists are answered as FriendDatas {friend, apply, offer, search} of
// YushabuFriendData, the way InitFriendList.ParseJson reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	internal static partial class Api
	{
		/// <summary>The player's own rows of a status, or (incoming) the other players' requests to the player.</summary>
		private static IEnumerable<KeyValuePair<Player, JsonObject>> FriendRows(Ctx c, Player p, int status, bool incoming)
		{
			if (!incoming)
			{
				return p["trn_user_friend"].Where(r => J.Int(r["status"]) == status)
					.Select(r => new KeyValuePair<Player, JsonObject>(c.Data.ById(J.Int(r["friend_id"])), r))
					.Where(kv => kv.Key != null);
			}
			return c.Data.Players.Where(o => o != p)
				.SelectMany(o => o["trn_user_friend"].Where(r => J.Int(r["friend_id"]) == p.Id && J.Int(r["status"]) == status)
				.Select(r => new KeyValuePair<Player, JsonObject>(o, r)));
		}

		private static IEnumerable<Player> Friends(Ctx c, Player p)
		{
			return FriendRows(c, p, 1, false).Select(kv => kv.Key);
		}

		private static JsonArray FriendList(Ctx c, IEnumerable<Player> players, int status)
		{
			return new JsonArray(players.Select(p => (JsonNode)c.Data.FriendData(p, status)).ToArray());
		}

		private static JsonObject FriendDatas(Ctx c)
		{
			var result = Ok();
			result["FriendDatas"] = new JsonObject {
				["friend"] = FriendList(c, Friends(c, c.Player), 1),
				["apply"] = FriendList(c, FriendRows(c, c.Player, 0, true).Select(kv => kv.Key), 0),
				["offer"] = FriendList(c, FriendRows(c, c.Player, 0, false).Select(kv => kv.Key), 0) };
			return result;
		}

		private static JsonNode FriendGetList(Ctx c)
		{
			return FriendDatas(c);
		}

		/// <summary>By player id (search_pdid) or by a part of the name.</summary>
		private static JsonNode FriendSearch(Ctx c)
		{
			string name = (c.Str("name") ?? "").Trim();
			int id = c.Int("search_pdid");
			var found = c.Data.Players.Where(p => p != c.Player && ((id != 0 && p.Id == id) || (id == 0 && name.Length > 0 && (J.Str(p.Info["name"]) ?? "").Contains(name))));
			var result = Ok();
			result["FriendDatas"] = new JsonObject { ["search"] = FriendList(c, found, 0) };
			return result;
		}

		/// <summary>Prefer (ask), Permit / Deny (a request received), Drop (a request sent), Dissolve (a friend).</summary>
		private static JsonNode FriendCommunication(Ctx c)
		{
			Player other = c.Data.ById(c.Int("friendId"));
			if (other == null || other == c.Player) return FriendDatas(c);
			JsonObject mine = c.Player.Find("trn_user_friend", r => J.Int(r["friend_id"]) == other.Id);
			JsonObject theirs = other.Find("trn_user_friend", r => J.Int(r["friend_id"]) == c.Player.Id);
			switch (c.Str("type"))
			{
				case "Prefer":
					if (mine == null && theirs != null && J.Int(theirs["status"]) == 0)
					{
						Befriend(c, other, theirs);
					}
					else if (mine == null)
					{
						mine = c.Add("trn_user_friend");
						mine["friend_id"] = other.Id;
						mine["status"] = 0;
					}
					break;
				case "Permit":
					if (theirs != null && J.Int(theirs["status"]) == 0) Befriend(c, other, theirs);
					break;
				case "Deny":
					if (theirs != null && J.Int(theirs["status"]) == 0) c.Remove(other, "trn_user_friend", theirs);
					break;
				case "Drop":
					if (mine != null && J.Int(mine["status"]) == 0) c.Remove("trn_user_friend", mine);
					break;
				case "Dissolve":
					if (mine != null) c.Remove("trn_user_friend", mine);
					if (theirs != null) c.Remove(other, "trn_user_friend", theirs);
					break;
			}
			return FriendDatas(c);
		}

		private static void Befriend(Ctx c, Player other, JsonObject theirs)
		{
			theirs["status"] = 1;
			theirs["modified"] = J.Now();
			JsonObject mine = c.Player.Find("trn_user_friend", r => J.Int(r["friend_id"]) == other.Id) ?? c.Add("trn_user_friend");
			mine["friend_id"] = other.Id;
			mine["status"] = 1;
			c.Touch("trn_user_friend", mine);
			c.Progress("friend_num", 1);
		}
	}
}
