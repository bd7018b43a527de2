/*
 * Switches between the friend, waiting, request and search tabs of the friend screen. Start
 * selects the child named Tab_Friend. After that, ChangeTabStatus is called with the tapped tab
 * object; it maps the object's name to a TABS value, restyles the old and new tab buttons and
 * rebuilds the content area. currentTab is the shared state: it decides which button is restyled
 * back and whether the search window is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlFriendTab : MonoBehaviour
{
	enum TABS
	{
		TAB_FRIEND,
		TAB_WATING,
		TAB_REQUEST,
		TAB_SEARCH,
		NONE
	}

	[SerializeField]
	Object contentForFriend_pre;
	[SerializeField]
	Object contentForWait_pre;
	[SerializeField]
	Object contentForRequest_pre;
	[SerializeField]
	Object contentForSearch_pre;

	[SerializeField]
	GameObject parentOfContent;
	[SerializeField]
	GameObject searchWindow;
	[SerializeField]
	ControlSubtitle controlSubtitle;

	private Sprite tabDeafultSprite;
	private Sprite tabTappedSprite;

	/// <summary>
	/// NONE until the first tab is chosen, which makes getBeforeObject return null so no previous
	/// button is restyled.
	/// </summary>
	private TABS currentTab = TABS.NONE;
	private ResetContentPosition resetContent;

	const string TAB_NAME_FRIEND = "Tab_Friend";
	const string TAB_NAME_WAIT = "Tab_Wait";
	const string TAB_NAME_REQUEST = "Tab_Request";
	const string TAB_NAME_SEARCH = "Tab_Search";

	//タブのボタンが初期の時(押されていない時の画像)
	const string PATH_TAB_DEAFULT_IMG = "New/Friend/tab2";
	//タブのボタンが押されている時の画像
	const string PATH_TAB_TAPPED_IMG = "New/Friend/tab1";

	void Start ()
	{
		init ();
	}

	public void ChangeTabStatus (Object obj)
	{
		TABS nextTab = getTappedTab (obj.name);
		// Tapping the current tab again does nothing. A name matching no tab yields NONE, which
		// still counts as a change. updateTab must run before currentTab is overwritten, because
		// getBeforeObject reads the old value.
		if (nextTab != currentTab) {		
			//前のやつは初期状態に戻す
			updateTab (getBeforeObject (), (GameObject)obj);
			//タブ情報をアップデイト
			currentTab = nextTab;
			//表示内容を切り替え
			addContent();
		}
	}

	private void init ()
	{
		resetContent = parentOfContent.GetComponent<ResetContentPosition> ();
		//初期化。フレンドタブにあるものを表示する
		string name = TAB_NAME_FRIEND;
		ChangeTabStatus (this.gameObject.transform.FindChild (name).gameObject);
	}

	/// <summary>
	/// リストを空にして表示を切り替える
	/// </summary>
	private void addContent ()
	{
		// Destroy takes effect at the end of the frame, so the old children still exist for the
		// rest of this call.
		foreach(Transform child in parentOfContent.transform)
		{
			//親オブジェクトに子供がいるなら削除
			Destroy(child.gameObject);
		}

		// Every tab except search hides the search window and resets the list position; the search
		// tab only shows the window.
		if (currentTab != TABS.TAB_SEARCH) {
			if (searchWindow.activeSelf) {
				searchWindow.SetActive (false);
			}
			//リストの位置をリセットするのだよ
			resetContent.ResetPosition ();
		} else {
			//検索ウィンドゥ表示するのだよ
			searchWindow.SetActive (true);
		}
	}

	//検索条件指定ウィンドゥにあるボタン押したらコールされるのだよ
	public void addContentForSearch ()
	{
	}

	/// <summary>
	/// タブごとに違うPrefub取り出しに使う
	/// </summary>
	/// <returns>The prefab.</returns>
	private Object getPrefab ()
	{
		switch (currentTab) {
			case TABS.TAB_FRIEND :
					return contentForFriend_pre;
			case TABS.TAB_WATING :
					return contentForWait_pre;
			case TABS.TAB_REQUEST :
					return contentForRequest_pre;
			case TABS.TAB_SEARCH :
					return contentForSearch_pre;
			default :
					return null;
		}
	}

	/// <summary>
	/// 押されたタブを特定する
	/// </summary>
	private TABS getTappedTab (string name)
	{
		if (TAB_NAME_FRIEND == name) {
			return TABS.TAB_FRIEND;
		} else if (TAB_NAME_WAIT == name) {
			return TABS.TAB_WATING;
		} else if (TAB_NAME_REQUEST == name) {
			return TABS.TAB_REQUEST;
		} else if (TAB_NAME_SEARCH == name) {
			return TABS.TAB_SEARCH;
		}
		return TABS.NONE;
	}

	private TABS GetCurrentTabStatus ()
	{
		return currentTab;
	}

	//画像変更処理
	private void updateTab (GameObject beforeGo, GameObject afterGo)
	{
		// beforeGo is null on the first selection, so only the new tab is restyled then.
		if (null != beforeGo) {
			var imageOld = beforeGo.GetComponent<UnityEngine.UI.Image> ();
			// Both sprites are loaded from Resources on first use and kept in the fields
			// afterwards.
			if (null == tabDeafultSprite) {
				tabDeafultSprite = Resources.Load<Sprite> (PATH_TAB_DEAFULT_IMG);
			}
			imageOld.sprite = tabDeafultSprite;

			// The label must be the tab's first child; idle tabs get white text and the selected
			// one dark grey (0.2, 0.2, 0.2).
			var textOld = beforeGo.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ();
			textOld.color = new Color (1f, 1f, 1f);
		}

		var imageNew = afterGo.GetComponent<UnityEngine.UI.Image> ();
		if (null == tabTappedSprite) {
			tabTappedSprite = Resources.Load<Sprite> (PATH_TAB_TAPPED_IMG);
		}
		imageNew.sprite = tabTappedSprite;

		var textNew = afterGo.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ();
		textNew.color = new Color (0.2f, 0.2f, 0.2f);
	}

	private GameObject getBeforeObject ()
	{
		switch (currentTab) {
			case TABS.TAB_FRIEND :
					return this.gameObject.transform.FindChild (TAB_NAME_FRIEND).gameObject;
			case TABS.TAB_WATING :
					return this.gameObject.transform.FindChild (TAB_NAME_WAIT).gameObject;
			case TABS.TAB_REQUEST :
					return this.gameObject.transform.FindChild (TAB_NAME_REQUEST).gameObject;
			case TABS.TAB_SEARCH :
					return this.gameObject.transform.FindChild (TAB_NAME_SEARCH).gameObject;
			default :
					return null;
		}
	}
}
