using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャの装飾シンボル（ラインナップ追加・確率アップ・無料・キャンペーン）
/// 表示の切り替えは呼び出し側が gameObject.SetActive で行う
/// </summary>
public class GachaDecorateSymbol : MonoBehaviour
{
	/// <summary>
	/// シンボルの文言を表示するText
	/// </summary>
	[SerializeField]
	private Text m_text;

	/// <summary>
	/// シンボルの文言を設定する
	/// </summary>
	/// <param name="text">表示する文言</param>
	public void setText(string text)
	{
		this.m_text.text = text;
	}
}
