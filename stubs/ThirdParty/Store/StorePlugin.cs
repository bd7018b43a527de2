// Stand-in for the in-app purchase plug-in behind ControlPurchase (Google Play billing; the project neither holds nor
// names it). There is no store here: a purchase ends unpaid (failed). Only a test's own call (PayNextPurchase, never
// a setting nor the Player) makes the next purchase paid, with an unsigned receipt that the server stand-in refuses
// (Charge/do), so nothing is ever left to consume.
using System;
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
		public string signature;		// Android
		public string purchaseData;		// Android
	}

	private static bool payNext;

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
		purchase.purchaseData = "{\"orderId\":\"standin." + Guid.NewGuid().ToString("N") + "\",\"productId\":\"" + productId + "\"}";
		purchase.signature = string.Empty;	// 署名の鍵はない（サーバーは受け付けない）
		Debug.Log("Store: purchase " + productId + " paid");
		callback(Result.Paid, purchase);
	}

	/// <summary>サーバーへの付与が済んだ購入を完了（消費）する。サーバーが受け付けないので完了すべき購入はない</summary>
	public static void ConsumeProduct(Purchase purchase, Action<bool> callback)
	{
		Debug.Log("Store: nothing to consume");
		callback(false);
	}
}
