using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ヒーローストーン購入の確認ポップアップ
/// ControlHeroStone が商品を選んだときに内容を設定し、OKで購入する商品を返す
/// </summary>
public class InitPurchasePopup : MonoBehaviour
{
	[SerializeField]
	private Text title;		// 「【商品名】 n個を○円で購入します。」
	[SerializeField]
	private Text content;	// 「n個 → m個」

	/// <summary>ストアの商品ID(mst_product.product_id)</summary>
	public string ProductId { get; private set; }

	/// <summary>mst_product.id</summary>
	public int mstProductId { get; private set; }

	public void SetPopupContent(string title, string content, string productId, int mstProductId)
	{
		this.title.text = title;
		this.content.text = content;
		this.ProductId = productId;
		this.mstProductId = mstProductId;
	}
}
