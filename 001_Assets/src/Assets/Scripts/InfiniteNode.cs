using UnityEngine;

/**
 *	@brief 無限スクロールのノード
 *	- スクロールビュー(ControlInfiniteNode)の端から出たノードを反対側の端へ回す
 */
public class InfiniteNode : MonoBehaviour {
	[SerializeField, Tooltip("ノードの高さ")] private float nodeHeight;

	/**
	 *  @brief 上にスクロールした時、一番上のノードを一番下へ回す
	 */
	public void ChangePositionToUp() {
		Move(-nodeHeight * GetTotalNode());
	}

	/**
	 *  @brief 下にスクロールした時、一番下のノードを一番上へ回す
	 */
	public void ChangePositionToDown() {
		Move(nodeHeight * GetTotalNode());
	}

	/**
	 *  @brief 回すノードの数（スクロールビューに登録されたノードの合計）
	 */
	private int GetTotalNode() {
		return GetComponentInParent<ControlInfiniteNode>().GetTotalNodeCnt();
	}

	private void Move(float y) {
		Vector3 pos = transform.localPosition;
		pos.y += y;
		transform.localPosition = pos;
	}
}
