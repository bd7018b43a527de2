using UnityEngine;

/// <summary>
/// 思い出編成（MemoryForm）画面の開始処理。
/// スチルアイコンのバンドルを読み込み、各スロット（MemoryFormStillSetting）に編成中のスチルを表示する。
/// </summary>
public class InitMemoryForm : MonoBehaviour
{
	void Start()
	{
		AssetBundleManager.instance.loadAssetBundle((AssetBundle ab) =>
		{
			foreach (MemoryFormStillSetting slot in FindObjectsOfType<MemoryFormStillSetting>())
			{
				slot.setParameter(ab);
			}
			return true;
		}, AssetBundleManager.ResourceType.STILL_ICON);
	}
}
