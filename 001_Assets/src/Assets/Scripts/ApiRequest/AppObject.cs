using UnityEngine;

/// <summary>
/// 通信中のアプリ本体。ConnectionManager に付き、毎フレーム通信処理（WebApi・AssetLoader）を回す。
/// これが無いときクエストは通信せずに進む（QuestMenuManager.ConnectionActive）。
/// </summary>
public class AppObject : MonoBehaviour
{
	void Update()
	{
		WebApi.GI().Update();
		AssetLoader.GI().Update();
	}
}
