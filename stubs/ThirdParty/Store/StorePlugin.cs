// Stand-in for the in-app purchase plug-in behind ControlPurchase (Google Play billing; the project neither holds nor
// names it). There is no store here: a purchase ends unpaid (failed). Only a test's own call (PayNextPurchase, never
// a setting nor the Player) makes the next purchase paid: the store then signs its purchase data with its key, as
// Google Play does, and holds the purchase until it is consumed. The server checks the signature (Charge/do).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class StorePlugin
{
	/// <summary>ストアでの購入の結果</summary>
	public enum Result
	{
		Paid,
		Cancelled,
		Failed,
	}

	/// <summary>支払い済みの購入（レシート）</summary>
	public class Purchase
	{
		public string productId;
		public string receipt;			// iOS
		public string signature;		// Android
		public string purchaseData;		// Android
	}

	// the store's signing key (the server stand-in holds its public half)
	private const string SIGNING_KEY = ""
		+ "-----BEGIN RSA PRIVATE KEY-----\n"
		+ "MIICXAIBAAKBgQCa2HoQJh3qN52PfN20lCFfuVBWtYOVKwnl/jbEVktJO29YeL61\n"
		+ "JeCdrOo+bzv1kxZeiuZX8FKA8D4ktEe2tKCpNllfQ+QEkVFr8YhxBRfzAmZipc0T\n"
		+ "e1K+Qcg8duWMfz6OrJeInK2WroB3LPrqu0BG+HIaDin9iCY1ihgIzSTiHQIDAQAB\n"
		+ "AoGBAId6d/HBJ9NRLa3pViE0qa6S+NOkpKfSrCpqrYhC6EP+mIETw+fCaDAMpjZS\n"
		+ "JGfMdXnqlXbDcawWhoieo1Ab4aROwCmeBHDAwVW49fjgyhAtOC+TrkQsLnxeSW+h\n"
		+ "y9CUz6o6ehTzmrq7f+azK4GcvkTPYhMKK8au02FbDisJYEQRAkEAzGPe1mpVtyGd\n"
		+ "dBMt6y7Cvx74drIWgZ5re4i2TbOXoLMnRsoSn8omosWR7pPkz7dQ89taoDgNaRAN\n"
		+ "TbkFwcsiEwJBAMHx9s0ZCfXgM2E1G0hUXsmAQSVh2dZHgn0TAyxOEqeA/yqi6Cq2\n"
		+ "6AIukoKO3Jg55R3T5uU5/iWBoM4GuoFu8Q8CQElKFoG0J4A/YYJZzkFixxpZNKb7\n"
		+ "PO7Fq6zkXNqH53sMQq0zkHITvr7nMWjnR0jkZvbKVTjWYJin1N1l1xaijFkCQBdE\n"
		+ "Ja1ZEZ7TdJZ2vn0g0fYuUqJfaLiR/49tlnXcL9S0XugIfv2Qz6hjWeQbq07/swKv\n"
		+ "BwX8vQZW1KmimQEqA/UCQBE5EHyk7w4We2wK0lmlLaeVPrykYuSD/LUB67amIGPi\n"
		+ "UJTGU7Ki9DjR9koyviT+TuMBt/lbYOGxG5mmTUYaG4c=\n"
		+ "-----END RSA PRIVATE KEY-----\n";

	private static bool payNext;
	private static readonly List<Purchase> unconsumed = new List<Purchase>();

	/// <summary>次の購入を支払い済みにする（テストが自分で呼ぶときだけ）</summary>
	public static void PayNextPurchase()
	{
		payNext = true;
	}

	/// <summary>端末でアプリ内課金ができるか</summary>
	public static bool CanMakePayments()
	{
		return true;
	}

	/// <summary>商品を購入する。テストが支払い済みにしたときだけ支払われる</summary>
	public static void BuyProduct(string productId, Action<Result, Purchase> callback)
	{
		if (!payNext)
		{
			Debug.Log("Store: purchase " + productId + " not paid");
			callback(Result.Failed, null);
			return;
		}
		payNext = false;
		var purchase = new Purchase();
		purchase.productId = productId;
		purchase.purchaseData = "{\"orderId\":\"GPA." + Guid.NewGuid().ToString("N") + "\",\"productId\":\"" + productId + "\",\"purchaseState\":0}";
		using (RSA rsa = RSA.Create())
		{
			rsa.ImportFromPem(SIGNING_KEY);
			purchase.signature = Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(purchase.purchaseData), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
		}
		unconsumed.Add(purchase);
		Debug.Log("Store: purchase " + productId + " paid");
		callback(Result.Paid, purchase);
	}

	/// <summary>サーバーへの付与が済んだ購入を完了（消費）する</summary>
	public static void ConsumeProduct(Purchase purchase, Action<bool> callback)
	{
		bool consumed = unconsumed.Remove(purchase);
		Debug.Log("Store: consume " + (purchase == null ? "nothing" : purchase.productId) + " " + consumed);
		callback(consumed);
	}
}
