using UnityEngine;

/// <summary>
/// 通信中の演出（画面を覆う「通信中」表示）。active が false の間は出さない。
/// </summary>
public static class SceneDirectionManager
{
	private const string CONNECT_DIRECTION_PREFAB = "Prefabs/General/Canvas_Connecting";

	// 通信中演出を出すか（ダウンロード画面などが自前の表示を出す間は false）
	public static bool active = true;

	private static GameObject connectDirection;

	public static void generateConnectDirection()
	{
		if (!active || isConnectDirectionActive())
		{
			return;
		}
		connectDirection = (GameObject)Object.Instantiate(Resources.Load(CONNECT_DIRECTION_PREFAB));
	}

	public static void destroyConnectDirection()
	{
		if (connectDirection != null)
		{
			Object.Destroy(connectDirection);
		}
		connectDirection = null;
	}

	public static bool isConnectDirectionActive()
	{
		return connectDirection != null;
	}
}
