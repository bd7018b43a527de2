using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// メニュー画面に行くディーラーの大玉を管理
/// </summary>
public class GrobalMenuManager : MonoBehaviour
{

	/// <summary>
	/// バックボタン押下時の呼び出し
	/// </summary>
	public void OnClickBack()
	{
		MonoSingleton<SceneManager>.instance.sceneBack();
	}

	/// <summary>
	/// ホームボタン押下時判定
	/// </summary>
	/// <returns>void</returns>
	public void OnClickHome()
	{
		// Scene names are plain strings and must match what SceneManager.moveScene accepts.
		MonoSingleton<SceneManager>.instance.moveScene("Home");
	}

	/// <summary>
	/// クエストボタン押下時判定
	/// </summary>
	/// <returns>void</returns>
	public void OnClickQuest()
	{
	}

	/// <summary>
	/// ルームボタン押下時判定
	/// </summary>
	public void OnClickRoom()
	{
		MonoSingleton<SceneManager>.instance.moveScene("Room");
	}

	/// <summary>
	/// ガチャボタン押下時判定
	/// </summary>
	public void OnClickGacha()
	{
	}

	/// <summary>
	/// メニューボタン押下時判定
	/// </summary>
	public void OnClickMenu()
	{
		MonoSingleton<SceneManager>.instance.moveScene("Menu");
	}
}
