using UnityEngine;

/// <summary>
/// ポップアップの土台（PopupBase）の演出
/// </summary>
public class PopupEffect : MonoBehaviour
{
	// 縮める時間（秒）
	private const float DECREASE_TIME = 0.2f;

	// 閉じるポップアップ
	private PopupController closingPopup;
	// 元の大きさ
	private Vector3 originScale;

	/// <summary>
	/// 小さくしてからポップアップを閉じる
	/// </summary>
	public void DecreaseScale(PopupController popup)
	{
		closingPopup = popup;
		originScale = transform.localScale;

		iTween.ScaleTo(gameObject, iTween.Hash(
			"scale", Vector3.zero,
			"time", DECREASE_TIME,
			"easetype", iTween.EaseType.easeInBack,
			"oncomplete", "OnDecreaseComplete",
			"oncompletetarget", gameObject));
	}

	/// <summary>
	/// 縮み終わったら閉じて、次に開く時のために大きさを戻す
	/// </summary>
	private void OnDecreaseComplete()
	{
		closingPopup.ClosePopup();
		transform.localScale = originScale;
	}
}
