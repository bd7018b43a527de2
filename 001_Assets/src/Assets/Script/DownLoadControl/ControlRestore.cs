using UnityEngine;

/// <summary>
/// 購入のリストア（ダウンロード画面）
/// ストアに未完了のまま残っている購入を片付けてから DownloadControl.OnFinishTransaction を呼び、
/// ダウンロードを始めさせる。このビルドのストアは購入を残さない（常に「未購入」）ので、すぐに終わる。
/// </summary>
public class ControlRestore : MonoBehaviour
{
	public void Init()
	{
		// ストアに残っている未完了の購入は無い
		this.OnFinishRestore();
	}

	// リストア完了
	private void OnFinishRestore()
	{
		DownloadControl downloadControl = FindObjectOfType<DownloadControl>();
		downloadControl.OnFinishTransaction();
	}
}
