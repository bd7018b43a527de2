/*
 * Lets a button in a list node open the friend popup, finding the object named PopupManager once
 * and forwarding the popup kind to it.
 */
using UnityEngine;

/// <summary>
/// 申請者ノードをタップした時のイベント
/// </summary>
public class FriendButtonInNode : MonoBehaviour
{
	private ControlFriendPopup manager;

	// ノードのボタンをタップした時の処理
	public void CallPopup (int popup)
	{
		FindManager ();
		manager.ShowPopup (popup);
	}

	//ManagerPopupを見つけるための関数
	private void FindManager ()
	{
		if(!manager){
			manager = GameObject.Find("PopupManager").GetComponent<ControlFriendPopup>();
		}
	}
}
