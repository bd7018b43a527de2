using UnityEngine;

/// <summary>
/// メンテナンス画面（Maintenance シーン）。メンテナンスのお知らせページを表示する。
/// </summary>
public class MaintenanceSceneController : MonoBehaviour
{
	// 緊急メンテナンスか（WebApi がエラーコードから設定する）
	public static bool maintenanceEmergency;

	[SerializeField]
	private WebviewManager webviewManager;

	void Start()
	{
		webviewManager.ShowWebview(maintenanceEmergency ? WebviewManager.WEBVIEW.MAINTENANCE_EMERGENCY : WebviewManager.WEBVIEW.MAINTENANCE);
	}
}
