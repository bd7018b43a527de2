using DBRecord;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// gacha結果表示制御クラス
/// 結果を受け取ってノードを並べておき、演出（GachaExecuteDirection）の終了で表示される
/// </summary>
public class GachaResultControl : MonoBehaviour
{
	/// <summary>
	/// 結果ノードを並べる親
	/// </summary>
	[SerializeField]
	private GameObject m_content;

	/// <summary>
	/// 結果ノードの元（子に Icon(Image), Name(Text)）
	/// </summary>
	[SerializeField]
	private GameObject m_nodePrefab;

	/// <summary>
	/// gachaの実行結果を設定する
	/// </summary>
	/// <param name="param">Gacha/execute の結果</param>
	public void setParam(GachaExecuteResponseParam param)
	{
		this.removeContentChildAll();

		if (null == param.list)
			return;

		foreach (var result in param.list)
		{
			this.addContent(result);
		}
	}

	/// <summary>
	/// 閉じるボタンを押したとき
	/// </summary>
	public void OnPushedCloseButton()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(false);
		this.GetComponent<PopupController>().ClosePopup();
	}

	private void addContent(GachaResult result)
	{
		var node = Instantiate(this.m_nodePrefab) as GameObject;
		node.transform.SetParent(this.m_content.transform, false);

		var icon = node.transform.Find("Icon").GetComponent<Image>();
		var nameText = node.transform.Find("Name").GetComponent<Text>();

		// typeごとのidからマスターを取得してアイコンと名前を設定
		var name = string.Empty;
		switch (result.type)
		{
			case "still":
				var still = WebApiUtility.getMstStill(result.id);
				if (null != still)
				{
					AssetBundleUtility.setStillIconImage(icon, TrnUserDataUtility.generateStillIconPath(still));
					name = still.name;
				}
				break;
			case "item":
				var item = WebApiUtility.getMstItem(result.id);
				if (null != item)
				{
					AssetBundleUtility.setItemIconImage(icon, item.image_id);
					name = string.Format("{0} ×{1}", item.name, result.num);
				}
				break;
			case "equip_material":
			case "equip":
				var equip = WebApiUtility.getMstEquip(result.id);
				if (null != equip)
				{
					AssetBundleUtility.setEquipmentIconImage(icon, equip.image_id);
					name = string.Format("{0} ×{1}", equip.name, result.num);
				}
				break;
		}
		nameText.text = name;

		node.SetActive(true);
	}

	private void removeContentChildAll()
	{
		var childCount = this.m_content.transform.childCount;
		for (var i = childCount - 1; i >= 0; i--)
		{
			Destroy(this.m_content.transform.GetChild(i).gameObject);
		}
	}
}
