using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スクロールビューの Content に付けて、表示位置を先頭に戻す
/// </summary>
public class ResetContentPosition : MonoBehaviour
{
	// 最初の Content の位置（先頭）
	private Vector2 startPosition;

	void Awake()
	{
		startPosition = GetComponent<RectTransform>().anchoredPosition;
	}

	/// <summary>
	/// Content を先頭の位置に戻す
	/// </summary>
	public void ResetPosition()
	{
		ScrollRect scrollRect = GetComponentInParent<ScrollRect>();
		if (scrollRect != null)
		{
			scrollRect.StopMovement();
		}

		GetComponent<RectTransform>().anchoredPosition = startPosition;
	}

	/// <summary>
	/// ノードの高さを反映させる
	/// 追加したノードの高さで Content のレイアウト（並びと高さ）をすぐに組み直す
	/// </summary>
	public void FixNodePosition()
	{
		LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
	}
}
