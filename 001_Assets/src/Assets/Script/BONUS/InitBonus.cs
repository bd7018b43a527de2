/*
 * Drives the bonus screen. Start reads the reward IDs collected in BonusData, fills a fifteen-day
 * login stamp grid and the login popup from mst_login_reward set items, then shows surprise
 * rewards one popup at a time. When there is a login reward its popup comes first, and its button
 * either opens the surprise popup or moves to Home. The surprise button steps
 * currentSurpriseBonuseIndex through UpdateSurprisePopup until every surprise reward has been
 * shown, then moves to Home.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InitBonus : MonoBehaviour {
	#region Editor
	[SerializeField]
	private BonusNode[] bonusNodes = null;
	[SerializeField]
	private Text loginCount = null;
	[SerializeField]
	private Transform parent = null;
	[SerializeField]
	private GameObject lgoinBonusBasePopup = null;
	[SerializeField]
	private GameObject loginBonusPopup = null;
	[SerializeField]
	private Button loginBonusButton = null;
	[SerializeField]
	private Text loginCountForLogin = null;
	[SerializeField]
	private Image bonusImageForLogin = null;

	[SerializeField]
	private Text bonusNameAndCountForLogin = null;
	[SerializeField]
	private Text descriptionForLogin = null;
	[SerializeField]
	private GameObject surpriseBonusPopup = null;
	[SerializeField]
	private PopupController surpriseBonusePopupController = null;
	[SerializeField]
	private Button surpriseBonusButton = null;
	[SerializeField]
	private Image bonusImageForSurprise = null;
	[SerializeField]
	private Text bonusNameAndCountForSurprise = null;
	[SerializeField]
	private Text descriptionForSurprise = null;
	#endregion Editor

	#region private
	/// <summary>
	/// Day number from the first login reward record. Days up to it get a stamp frame, and the
	/// matching day also fills the login popup.
	/// </summary>
	private int today;
	private bool loginBonusMode;
	private bool surpriseBonusMode;
	List<Sprite> selectedImage = new List<Sprite>();
	/// <summary>
	/// Index of the next surprise reward to show. UpdateSurprisePopup increments it after each
	/// display, so it equals the list count once the last one is shown.
	/// </summary>
	private int currentSurpriseBonuseIndex;
	#endregion private

	public void TappedBasePopup () {
		// Opens the login popup only in login mode and only if it is closed, so repeated taps play
		// no extra sound.
		if (loginBonusMode && (!loginBonusPopup.activeSelf)) {
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
			loginBonusPopup.SetActive (true);
		}
	}

	void Start () {
		loginBonusMode = BonusData.instance.LoginRewardRecordIDs.Count == 0 ? false : true;
		surpriseBonusMode = BonusData.instance.SurpriseRewardRecordIDs.Count == 0 ? false : true;
		if (loginBonusMode || surpriseBonusMode) {
			// Frame sprites load only when some popup will appear, and they must be loaded before
			// InitBonusNodes indexes selectedImage.
			InitCommonDatas ();
		}

		if (loginBonusMode) {
			// Only the first login reward ID drives the grid, day text and description.
			int recordId = BonusData.instance.LoginRewardRecordIDs [0];
			DBRecord.mstLoginReward info = WebApiUtility.getMstLoginReward (recordId);
			this.today = info.day;
			loginCount.text = string.Format ("{0:D2}日目", info.day);
			descriptionForLogin.text = info.comment;
			InitBonusNodes ();
			lgoinBonusBasePopup.SetActive (true);
			MonoSingleton<AudioManager>.instance.PlayInterfaceSE(AudioManager.SE_TYPE_IF.LOGIN_BONUS_STAMP,false);
		}

		if (surpriseBonusMode) {
			currentSurpriseBonuseIndex = 0;
			UpdateSurprisePopup ();
			// With a login bonus present, the surprise popup waits until the login popup's button
			// is pressed.
			if (!loginBonusMode) {
				surpriseBonusPopup.SetActive (true);
			}
		}

		InitButtons ();
	}

	void UpdateSurprisePopup () {
		int recordId = BonusData.instance.SurpriseRewardRecordIDs [currentSurpriseBonuseIndex];
		DBRecord.mstLoginReward info = WebApiUtility.getMstLoginReward (recordId);
		descriptionForSurprise.text = info.comment;

		// Collects every mst_login_reward set item, then uses the first whose record_id matches.
		// With no match, the image and name keep their previous values.
		DBRecord.mstSetItem[] tempMstSetItems = WebApi.GI ().masterDataTable.mst_set_item;
		List<DBRecord.mstSetItem> mstSetItemList = new List<DBRecord.mstSetItem> ();
		for (int i = 0; i < tempMstSetItems.Length; i++) {
			if ("mst_login_reward" == tempMstSetItems [i].table) {
				mstSetItemList.Add (tempMstSetItems [i]);
			}
		}

		for (int i = 0; i < mstSetItemList.Count; i++) {
			if ("mst_login_reward" == mstSetItemList [i].table && recordId == mstSetItemList[i].record_id ) {
				SetSurpriseBonusImage (mstSetItemList[i], bonusImageForSurprise, bonusNameAndCountForSurprise);
				break;
			}
		}
		// Advances even when no set item matched, so the button handler's count check still ends
		// the sequence.
		currentSurpriseBonuseIndex++;
	}

	void InitButtons () {
		loginBonusButton.onClick.AddListener (delegate {
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
			// Goes to Home when the surprise popup is already open or there are no surprise
			// rewards; otherwise it opens the surprise popup on top.
			if (surpriseBonusPopup.activeSelf || (!surpriseBonusMode)) {
				MonoSingleton<SceneManager>.instance.moveScene ("Home");
			} else {
				surpriseBonusPopup.SetActive (true);
			}
		});

		surpriseBonusButton.onClick.AddListener (delegate {
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
			// Index equal to count means all rewards were shown. For example, with two IDs the
			// first press (index 1) shows the second reward, and the next press (index 2) leaves
			// for Home.
			if (BonusData.instance.SurpriseRewardRecordIDs.Count == currentSurpriseBonuseIndex) {
				MonoSingleton<SceneManager>.instance.moveScene ("Home");
				surpriseBonusePopupController.ClosePopup ();
			} else {
				surpriseBonusPopup.SetActive (false);
				UpdateSurprisePopup ();
				surpriseBonusPopup.SetActive (true);
			}
		});
	}

	void InitCommonDatas () {
		// Index 0 frames stamped days 1 to 14; index 1 frames day 15.
		selectedImage.Add (Resources.Load<Sprite> ("new/Bonus/bonus_icon_waku1_2"));
		selectedImage.Add (Resources.Load<Sprite> ("new/Bonus/bonus_icon_waku2_2"));
	}

	void InitBonusNodes () {
		DBRecord.mstSetItem[] tempMstSetItems = WebApi.GI ().masterDataTable.mst_set_item;
		List<DBRecord.mstSetItem> mstSetItemList = new List<DBRecord.mstSetItem> ();
		for (int i = 0; i < tempMstSetItems.Length; i++) {
			if ("mst_login_reward" == tempMstSetItems [i].table) {
				mstSetItemList.Add (tempMstSetItems [i]);
			}
		}

		// Fixed at 15 days, so bonusNodes needs at least 15 entries. A day with no matching set
		// item leaves its node untouched.
		for (int j = 0; j < 15; j++) {
			int k = FindLoginSetItemIndex (mstSetItemList, j + 1);
			if (k < 0) {
				continue;
			}
			bonusNodes [j].BonusCount.text = string.Format ("×{0}" ,mstSetItemList [k].data_num);
			// Example: with today = 3, days 1 to 3 get the first frame and later days stay
			// unframed.
			if (j + 1 <= this.today) {
				if (j + 1 != 15) {
					bonusNodes [j].SelectedCircleImage.sprite = selectedImage [0];
				} else {
					bonusNodes [j].SelectedCircleImage.sprite = selectedImage [1];
				}
			}
			SetBonusImage (ref bonusNodes [j], mstSetItemList [k]);
			// The node for today also supplies the login popup's icon and name text.
			if (j + 1 == this.today) {
				SetDatasInLoginPopup (mstSetItemList [k]);
			}
		}
	}

	private int FindLoginSetItemIndex (List<DBRecord.mstSetItem> list, int day) {
		// Matches only set items whose reward shares login_bonus_info_id with the first login
		// reward, so rows for the same day under another id are skipped. Returns -1 when nothing
		// matches.
		int loginBonusInfoId = WebApiUtility.getMstLoginReward (BonusData.instance.LoginRewardRecordIDs [0]).login_bonus_info_id;
		for (int i = 0; i < list.Count; i++) {
			DBRecord.mstLoginReward reward = WebApiUtility.getMstLoginReward (list [i].record_id);
			if (reward.login_bonus_info_id == loginBonusInfoId && reward.day == day) {
				return i;
			}
		}
		return -1;
	}

	void SetDatasInLoginPopup (DBRecord.mstSetItem data) {
		loginCountForLogin.text = string.Format ("ログイン{0}日目!", this.today);
		SetSurpriseBonusImage (data, bonusImageForLogin, bonusNameAndCountForLogin);
	}



	void SetBonusImage (ref BonusNode node, DBRecord.mstSetItem data) {
		// Chooses the grid icon and name by data_type. Gems and coins use fixed Resources sprites;
		// "item" uses a fixed name; equip and still read icon and name from their master rows,
		// with stills prefixed "ic_". Unknown types change nothing.
		switch (data.data_type) {
			case "free_gem":
			case "charge_gem":
				node.BonusImage.sprite = GetSprite ("new/Bonus/bonus_icon_stone1");
	            node.BonusName = "ゆうしゃ石";
	            break;
			case "item":
				AssetBundleUtility.setItemIconImage (node.BonusImage, data.image_id);
				node.BonusName = "すぐ帰るチケット";
				break;
			case "coin":
				node.BonusImage.sprite = GetSprite ("new/Bonus/bonus_icon_coin1");
				node.BonusName = "コイン";
				break;
			case "equip":
				DBRecord.mstEquip mstEquip = WebApiUtility.getMstEquip (data.data_id);
				AssetBundleUtility.setEquipmentIconImage(node.BonusImage, mstEquip.image_id);
				node.BonusName = mstEquip.name;
				break;
			case "still":
				DBRecord.mstStill mstStill = WebApiUtility.getMstStill (data.data_id);
				AssetBundleUtility.setStillIconImage (node.BonusImage, "ic_"+mstStill.image_id);
				node.BonusName = mstStill.name;
				break;
			default:
				break;
		}
	}

	void SetSurpriseBonusImage (DBRecord.mstSetItem data, Image image, Text bonusName) {
		// Popup version that writes "name×count" text. For example, coin with data_num 500 gives
		// "コイン×500". Items take their name from the item master row, and gems and coins use
		// different Resources icons than the grid.
		switch (data.data_type) {
			case "free_gem":
				case "charge_gem":
				bonusName.text = string.Format ("{0}×{1}", "ゆうしゃ石",data.data_num);
				image.sprite = GetSprite ("new/Icon/Item/item_icon_01");
				break;
			case "item":
				DBRecord.mstItem item = WebApiUtility.getMstItem (data.data_id);
				bonusName.text = string.Format ("{0}×{1}", item.name, data.data_num);
				AssetBundleUtility.setItemIconImage (image, data.image_id);
				break;
			case "coin":
				bonusName.text = string.Format ("{0}×{1}", "コイン", data.data_num);
				image.sprite = GetSprite ("new/Icon/Item/item_icon_02");
				break;
			case "equip":
				DBRecord.mstEquip mstEquip = WebApiUtility.getMstEquip (data.data_id);
				AssetBundleUtility.setEquipmentIconImage(image, mstEquip.image_id);
				bonusName.text = string.Format ("{0}×{1}", mstEquip.name, data.data_num);
				break;
			case "still":
				DBRecord.mstStill mstStill = WebApiUtility.getMstStill (data.data_id);
				AssetBundleUtility.setStillIconImage (image, "ic_"+mstStill.image_id);
				bonusName.text = string.Format ("{0}×{1}", mstStill.name, data.data_num);
				break;
			default:
				break;
		}
	}

	Sprite GetSprite (string path) {
		// Resources.Load returns null for a missing path, which leaves the image with no sprite.
		return Resources.Load<Sprite> (path);
	}
}
