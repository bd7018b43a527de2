/*
 * Drives the gacha screen from an ordered list of master gacha IDs whose start/end window contains
 * the server time at Start. Index 0 is the centre gacha, index 1 the left neighbour and the last
 * index the right one. The arrow buttons rotate the list, and setup redraws the stand, selector,
 * buttons, popup target and description text from it. The list is built only once, so re-enabling
 * the screen redraws from the same IDs.
 */
using DBRecord;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// gacha画面を管理するマネージャー
/// </summary>
public class GachaControl : MonoBehaviour
{
	/// <summary>
	/// ガチャポップアップを操作するクラス情報
	/// </summary>
	[SerializeField]
	private GachaPopupControl _popupControl;

	/// <summary>
	/// gacha中心立ち絵画像制御クラスを保持した変数
	/// </summary>
	[SerializeField]
	private GachaStandControl m_standControl;

	/// <summary>
	/// gacha自分以外の立ち絵を制御するクラス情報
	/// </summary>
	[SerializeField]
	private GachaSelectControl m_selectControl;

	/// <summary>
	/// gachaのボタンを制御するクラス情報
	/// </summary>
	[SerializeField]
	private GachaButtonControl m_buttonControl;

	/// <summary>
	/// ガチャの詳細情報を表示するText
	/// </summary>
	[SerializeField]
	private Text m_infoText;

	/// <summary>
	/// gachaのmaster情報
	/// </summary>
	private List<int> m_mstGachaIdList = new List<int>();

    /// <summary>
    /// OnDisable sets this so the next OnEnable redraws; it starts false, so the first enable,
    /// which Unity runs before Start, does not draw from the still-empty list.
    /// </summary>
    private bool canUpdate = false;

	/// <summary>
	/// 開始関数
	/// </summary>
	private void Start()
	{
		// マスタIDを取得
		var now = WebApi.GI().nowSyncTimeServer;
		foreach (var item in WebApi.GI().masterDataTable.mst_gacha)
		{
			var start = System.DateTime.Parse(item.start_datetime);
			var end = System.DateTime.Parse(item.end_datetime);
			// Both bounds are exclusive, so a gacha starting or ending exactly at the current time
			// is left out.
			if(start < now && now < end)
			{
				m_mstGachaIdList.Add(item.id);
			}
		}
		setup();
	}

	private void OnEnable()
	{
        if(canUpdate)
        {
            setup();
            canUpdate = false;
        }
	}

    private void OnDisable()
    {
        canUpdate = true;
    }

	public void setup()
	{
		var count = m_mstGachaIdList.Count;

		// With [A, B, C] the centre is A, the left B and the right C; with two entries [A, B] both
		// sides show B.
		if (1 < count)
		{
			// A gacha requested by a screen transition is moved to the front so it becomes the
			// centre.
			if (TransitionData.IsEnable) { replaceIndexForTransitionData(); }

			var mtsGacha_left = WebApiUtility.getMstGacha(m_mstGachaIdList[1]);
			var mtsGacha_right = WebApiUtility.getMstGacha(m_mstGachaIdList[count - 1]);
			var mtsGacha_center = WebApiUtility.getMstGacha(m_mstGachaIdList[0]);
			setParameter(mtsGacha_left, mtsGacha_right, mtsGacha_center);
		}
		else if (count == 1) // ガチャの対象が1つだけの時ページ送りができないため左右ともにログイン時の最初のガチャの値を参照
		{
			// ログイン時の時点のforeachで回して時間帯で表示しきれなかったガチャIDが残っていた時のため現在の時間でのIDを参照。
			var mstGachaId = WebApiUtility.getMstGacha(m_mstGachaIdList[0]);
			setParameter(mstGachaId, mstGachaId, mstGachaId);
		}
		else
		{
			// With no gacha in its window, the stand, selector and button controls are all hidden.
			m_standControl.gameObject.SetActive(false);
			m_selectControl.gameObject.SetActive(false);
			m_buttonControl.gameObject.SetActive(false);
		}
	}

	private void replaceIndexForTransitionData()
	{
		// Every path in this method resets the transition state, so a request is used once even
		// when its gacha is not in the list.
		if (TransitionData.GachaId == -1) { TransitionData.InitTransitionType(); return; }

		var count = m_mstGachaIdList.Count;
		var transitionGachaIndex = -1;
		for (int i = 0; i < count; i++)
		{
			if (TransitionData.GachaId == m_mstGachaIdList[i])
			{
				transitionGachaIndex = i;
				break;
			}
		}

		if (transitionGachaIndex == -1) { TransitionData.InitTransitionType(); return; }

		var transitionId = m_mstGachaIdList[transitionGachaIndex];
		m_mstGachaIdList.RemoveAt(transitionGachaIndex);
		m_mstGachaIdList.Insert(0, transitionId);

		TransitionData.InitTransitionType();
	}

	private void setParameter(mstGacha left, mstGacha right, mstGacha center)
	{
		m_selectControl.setGachaSelect(left, right, center);
		m_standControl.setDetail(center);
		m_buttonControl.setGacha(center);
		_popupControl.selectGachaId = center.id;
		var info = string.Empty;
		// Empty descriptions are skipped, so newlines appear only after present entries, and the
		// third entry gets no trailing newline.
		info += string.IsNullOrEmpty(center.description1) ? string.Empty : center.description1 + "\n";
		info += string.IsNullOrEmpty(center.description2) ? string.Empty : center.description2 + "\n";
		info += string.IsNullOrEmpty(center.description3) ? string.Empty : center.description3;
		m_infoText.text = info;
	}

	/// <summary>
	/// ガチャの左にあるスライダー用ボタンを叩いたときのボタン
	/// </summary>
	public void OnPushedLeftArrowButton()
	{
		if (0 != m_mstGachaIdList.Count)
		{
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

			// The left arrow moves the front ID to the end: [A, B, C] becomes [B, C, A], so B
			// becomes the centre.
			var id = m_mstGachaIdList[0];
			m_mstGachaIdList.RemoveAt(0);
			m_mstGachaIdList.Add(id);

			setup();
		}
	}

	/// <summary>
	/// ガチャの右にあるスライダー用ボタンを叩いたときのボタン
	/// </summary>
	public void OnPushedRightArrowButton()
	{
		if (0 != m_mstGachaIdList.Count)
		{
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

			// The right arrow moves the last ID to the front: [A, B, C] becomes [C, A, B], so C
			// becomes the centre.
			var lastIndex = m_mstGachaIdList.Count - 1;
			var id = m_mstGachaIdList[lastIndex];
			m_mstGachaIdList.RemoveAt(lastIndex);
			m_mstGachaIdList.Insert(0, id);

			setup();
		}
	}
}
