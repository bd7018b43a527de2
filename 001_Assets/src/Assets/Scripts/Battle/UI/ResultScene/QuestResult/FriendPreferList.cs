using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リザルトで、クエスト中に出会ったプレイヤー(QuestResultData.MeetUsers)にフレンド申請するポップアップ
/// 1人ずつ「Canvas_Friend0」「Canvas_Friend1」…を表示し、全員分が終わったら OnPreferEndCallback を呼ぶ
/// </summary>
public class FriendPreferList : MonoBehaviour
{
	/// <summary>フレンド申請</summary>
	private const string COMMUNICATION_TYPE_PREFER = "Prefer";

	/// <summary>1人分のポップアップの名前（後ろに番号）</summary>
	private const string POPUP_NAME = "Canvas_Friend";

	/// <summary>
	/// 1人分のポップアップ
	/// 子に PopupBase/UserName, PopupBase/GradeName, PopupBase/CharaLevel (Text), PopupBase/PreferButton, PopupBase/CancelButton (Button)
	/// </summary>
	[SerializeField]
	private GameObject popupPrefab;

	/// <summary>全員分の申請が終わったときの処理</summary>
	public Action OnPreferEndCallback;

	private List<YushabuFriendData> users;
	private int currentIndex;

	void Start()
	{
		users = SingletonMono<GameDataManager>.Instance.QuestResultData.MeetUsers;
		if (users == null)
		{
			users = new List<YushabuFriendData>();
		}
		currentIndex = 0;
		ShowPopup();
	}

	/// <summary>
	/// 次のプレイヤーのポップアップを表示する。全員分終わっていれば終了を通知する
	/// </summary>
	private void ShowPopup()
	{
		if (currentIndex >= users.Count)
		{
			if (OnPreferEndCallback != null)
			{
				OnPreferEndCallback();
			}
			return;
		}

		YushabuFriendData data = users[currentIndex];
		GameObject popup = (GameObject)Instantiate(popupPrefab);
		popup.name = POPUP_NAME + currentIndex;
		popup.transform.SetParent(transform, false);

		Transform popupBase = popup.transform.Find("PopupBase");
		popupBase.Find("UserName").GetComponent<Text>().text = data.name.ToString();
		int rank = Mathf.Max(1, data.player_rank);
		popupBase.Find("GradeName").GetComponent<Text>().text = "【" + WebApiUtility.getMstRankName(rank) + "】（名声値:" + data.fame + "）";
		popupBase.Find("CharaLevel").GetComponent<Text>().text = data.leader_chara_level.ToString();

		Button preferButton = popupBase.Find("PreferButton").GetComponent<Button>();
		preferButton.onClick.AddListener(() => {
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
			WebApi.GI().friend_communication((JsonData obj) => {
				ClosePopup(popup);
			}, data.player_data_id, COMMUNICATION_TYPE_PREFER);
		});

		Button cancelButton = popupBase.Find("CancelButton").GetComponent<Button>();
		cancelButton.onClick.AddListener(() => {
			MonoSingleton<AudioManager>.instance.PlayButtonSE(false);
			ClosePopup(popup);
		});

		popup.SetActive(true);
	}

	private void ClosePopup(GameObject popup)
	{
		popup.GetComponent<PopupController>().ClosePopup();
		Destroy(popup);
		currentIndex++;
		ShowPopup();
	}
}
