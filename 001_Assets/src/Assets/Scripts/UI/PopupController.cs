using UnityEngine;

/// <summary>
/// ポップアップの開閉。開くときは呼び出し側が gameObject.SetActive(true) にする。
/// </summary>
public class PopupController : MonoBehaviour
{
	public void ClosePopup()
	{
		gameObject.SetActive(false);
	}
}
