using System;
using UnityEngine;
using LitJson;

/// <summary>
/// ヒーローストーン（ゆうしゃ石）の購入
/// ストアで購入し、支払い済みならレシートを Charge/do でサーバーに送って石を受け取り、ストアの購入を完了（消費）する
/// </summary>
public class ControlPurchase : MonoBehaviour
{
	/// <summary>結果ポップアップの文言設定</summary>
	[SerializeField]
	private InitPopup popupMng;

	/// <summary>結果ポップアップ</summary>
	[SerializeField]
	private GameObject popup;

	/// <summary>
	/// 購入を開始する
	/// </summary>
	/// <param name="productId">ストアの商品ID(mst_product.product_id)</param>
	/// <param name="mstProductId">mst_product.id</param>
	/// <param name="onStoreClosed">ストアの応答があったとき（確認ポップアップを閉じる）</param>
	/// <param name="onFinish">石を受け取ったとき（商品一覧を更新する）</param>
	public void StartPurchase(string productId, int mstProductId, Action onStoreClosed, Action onFinish)
	{
		// アプリ内課金が使えない
		if (!StorePlugin.CanMakePayments())
		{
			onStoreClosed();
#if UNITY_IPHONE
			ShowPopup(InitPopup.POPUP_TYPE.PURCHASE_OFF_IOS);
#else
			ShowPopup(InitPopup.POPUP_TYPE.PURCHASE_OFF_ANDROID);
#endif
			return;
		}

		StorePlugin.BuyProduct(productId, (StorePlugin.Result result, StorePlugin.Purchase purchase) => {
			onStoreClosed();
			switch (result)
			{
			case StorePlugin.Result.Paid:
				Charge(purchase, mstProductId, onFinish);
				break;
			case StorePlugin.Result.Cancelled:
				ShowPopup(InitPopup.POPUP_TYPE.PURCHASE_CANCEL);
				break;
			default:
				ShowPopup(InitPopup.POPUP_TYPE.PURCHASE_FAIL);
				break;
			}
		});
	}

	/// <summary>
	/// レシートをサーバーに送って石を受け取る（エラーは WebApi が表示する）
	/// </summary>
	private void Charge(StorePlugin.Purchase purchase, int mstProductId, Action onFinish)
	{
#if UNITY_IPHONE
		WebApi.GI().ChargeHeroStone_iOS((JsonData obj) => {
			Consume(purchase, onFinish);
		}, mstProductId, purchase.receipt);
#else
		WebApi.GI().CharageHeroStone_Android((JsonData obj) => {
			Consume(purchase, onFinish);
		}, mstProductId, purchase.signature, purchase.purchaseData);
#endif
	}

	/// <summary>
	/// ストアの購入を完了する。失敗したら「OK」で再度行う
	/// </summary>
	private void Consume(StorePlugin.Purchase purchase, Action onFinish)
	{
		StorePlugin.ConsumeProduct(purchase, (bool isConsumed) => {
			if (!isConsumed)
			{
				ShowPopup(InitPopup.POPUP_TYPE.PURCHASE_CONSUME_FAIL, () => {
					Consume(purchase, onFinish);
				});
				return;
			}
			ShowPopup(InitPopup.POPUP_TYPE.PURCHASE_SUCCESS);
			onFinish();
		});
	}

	private void ShowPopup(InitPopup.POPUP_TYPE type, Action callback = null)
	{
		popupMng.SetMessage(type, callback);
		popup.SetActive(true);
	}
}
