// Stand-in for the game's server (not part of the client, not rebuilt): Charge/do. As a real server checks a Google
// Play purchase, it accepts only purchase data signed with the store's key (the store stand-in signs a purchase only
// when a test has made it paid), for the product asked, with an order id not credited before; then it credits the
// product's stones (charge_gem, and free_gem from an open mst_product_extra) and records trn_user_charge.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	internal static partial class Api
	{
		// the public half of the store's signing key (the store stand-in holds the private one)
		private const string StorePublicKey = ""
			+ "-----BEGIN PUBLIC KEY-----\n"
			+ "MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQCa2HoQJh3qN52PfN20lCFfuVBW\n"
			+ "tYOVKwnl/jbEVktJO29YeL61JeCdrOo+bzv1kxZeiuZX8FKA8D4ktEe2tKCpNllf\n"
			+ "Q+QEkVFr8YhxBRfzAmZipc0Te1K+Qcg8duWMfz6OrJeInK2WroB3LPrqu0BG+HIa\n"
			+ "Din9iCY1ihgIzSTiHQIDAQAB\n"
			+ "-----END PUBLIC KEY-----\n";

		private static JsonNode ChargeDo(Ctx c)
		{
			string data = c.Str("purchase") ?? "", signature = c.Str("signature") ?? "";
			JsonObject product = c.Data.MstById("mst_product", c.Int("mst_product_id"));
			JsonObject purchase = Signed(data, signature) ? JsonNode.Parse(data) as JsonObject : null;
			string orderId = purchase == null ? null : J.Str(purchase["orderId"]);
			if (product == null || orderId == null || J.Str(purchase["productId"]) != J.Str(product["product_id"])
				|| c.Data.Players.Any(p => p["trn_user_charge"].Any(r => J.Str(r["order_id"]) == orderId)))
			{
				return c.Fail(ErrorNotPurchased);
			}
			int id = J.Int(product["id"]), free = 0;
			JsonObject extra = c.Data.Mst("mst_product_extra").LastOrDefault(e => J.Int(e["mst_product_id"]) == id);
			if (extra != null && J.ParseTime(extra["start_datetime"]) <= DateTime.Now && DateTime.Now <= J.ParseTime(extra["end_datetime"])
				&& (J.Int(extra["limit_num"]) == 0 || c.Player["trn_user_charge"].Count(r => J.Int(r["mst_product_id"]) == id
					&& J.ParseTime(r["charge_datetime"]) >= J.ParseTime(extra["start_datetime"])) < J.Int(extra["limit_num"])))
			{
				free = J.Int(extra["free_gem"]);
			}
			JsonObject charge = c.Add("trn_user_charge");
			charge["device_type"] = J.Int(product["device_type"]);
			charge["mst_product_id"] = id;
			charge["order_id"] = orderId;
			charge["product_id"] = J.Str(product["product_id"]);
			charge["price"] = J.Int(product["price"]);
			charge["charge_gem"] = J.Int(product["charge_gem"]);
			charge["free_gem"] = free;
			charge["original_datetime"] = J.Now();
			charge["charge_datetime"] = J.Now();
			c.Me["charge_gem"] = J.Int(c.Me["charge_gem"]) + J.Int(product["charge_gem"]);
			c.Me["free_gem"] = J.Int(c.Me["free_gem"]) + free;
			c.Touch("trn_user_player", c.Me);
			return Ok();
		}

		private static bool Signed(string data, string signature)
		{
			try
			{
				using (RSA rsa = RSA.Create())
				{
					rsa.ImportFromPem(StorePublicKey);
					return rsa.VerifyData(Encoding.UTF8.GetBytes(data), Convert.FromBase64String(signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
				}
			}
			catch (FormatException)
			{
				return false;
			}
		}
	}
}
