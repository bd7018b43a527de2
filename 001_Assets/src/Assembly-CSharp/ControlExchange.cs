using UnityEngine;

/// <summary>
/// 交換所画面（Exchange シーン）。交換ページ（TRADE）を開き、閉じたときに交換結果でヘッダーを更新する。
/// </summary>
public class ControlExchange : MonoBehaviour
{
	[SerializeField]
	private WebviewManager webviewManager;

	[SerializeField]
	private ControlHeaderData header;

	void Start()
	{
		webviewManager.ShowWebview(WebviewManager.WEBVIEW.TRADE);
	}

	// 交換ページを閉じて Player/check が返ったあとに呼ばれる
	public void updateExchange()
	{
		header.UpdateHeaderDatas();
	}
}
