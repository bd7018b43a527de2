using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ヒーローストーン購入画面の商品ノード（ControlHeroStone が mst_product から作る）
/// </summary>
public class ProductNode : MonoBehaviour
{
	public Text productName;
	public Text productPrice;
	public Text productNum;
	public Text productDescription;
	public Text limitCount;		// お得商品の残り個数
	public GameObject sale;		// お得商品の表示
	public Button button;
	public ScrollUiButton nodeButton;

	public string productId;	// ストアの商品ID
	public int mstProductId;
	public int chargeNum;		// 有償石の数
	public int extraNum;		// おまけの無償石の数
}
