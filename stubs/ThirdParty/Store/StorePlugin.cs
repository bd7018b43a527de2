// Stand-in for the in-app purchase plug-in behind ControlPurchase (App Store / Google Play billing; the project
// neither holds nor names it). There is no store here: the store opens, but a purchase never completes as paid
// (it ends as cancelled), so no receipt ever reaches Charge/do and nothing is left to consume or restore.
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
		public string receipt;			// iOS
		public string signature;		// Android
		public string purchaseData;		// Android
	}

	/// <summary>端末でアプリ内課金ができるか</summary>
	public static bool CanMakePayments()
	{
		return true;
	}

	/// <summary>商品を購入する。支払われることはない</summary>
	public static void BuyProduct(string productId, Action<Result, Purchase> callback)
	{
		Debug.Log("Store: purchase " + productId + " not paid");
		callback(Result.Cancelled, null);
	}

	/// <summary>サーバーへの付与が済んだ購入を完了（消費）する。完了すべき購入はない</summary>
	public static void ConsumeProduct(Purchase purchase, Action<bool> callback)
	{
		Debug.Log("Store: nothing to consume");
		callback(false);
	}
}
