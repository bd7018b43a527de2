using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 探索中のポップアップ（全滅・時間切れのコンティニュー、帰宅、即終）
/// </summary>
public class QuestStatusPopupController : MonoBehaviour
{
	/// <summary>
	/// 時の宝珠（コンティニューに使うアイテム）
	/// </summary>
	private const int CONTINUE_ITEM_ID = 1003;

	/// <summary>
	/// 即終に使うアイテム
	/// </summary>
	private const int NOW_END_ITEM_ID = 1004;

	[SerializeField]
	private Text _titleText;

	[SerializeField]
	private Text _messageText;

	[SerializeField]
	private Button _okButton;

	[SerializeField]
	private Button _cancelButton;

	/// <summary>
	/// 帰宅時に表示する成果
	/// </summary>
	[SerializeField]
	private GameObject _resultRoot;
	[SerializeField]
	private Text _expText;
	[SerializeField]
	private Text _coinText;
	[SerializeField]
	private Text _platinumBoxText;
	[SerializeField]
	private Text _goldenBoxText;
	[SerializeField]
	private Text _silverBoxText;
	[SerializeField]
	private Text _normalBoxText;

	/// <summary>
	/// コンティニューに必要なゆうしゃ石
	/// </summary>
	public int ContinueNeedGemCount
	{
		get { return WebApiUtility.GetValueSettingInt(WebApiUtility.ValueSettingKey.UseGemNumContinue); }
	}

	/// <summary>
	/// 即終に必要なゆうしゃ石
	/// </summary>
	public int NowEndNeedGemCount
	{
		get { return WebApiUtility.GetValueSettingInt(WebApiUtility.ValueSettingKey.UseGemNumNowEnd); }
	}

	/// <summary>
	/// 全滅・時間切れ：コンティニューするか、あきらめるか
	/// </summary>
	public void showAnnihilatePopup(Action onContinue, Action onCancel)
	{
		string cost;
		if (TrnUserDataUtility.CanConsumeItem(CONTINUE_ITEM_ID))
		{
			cost = "時の宝珠を1つ使って";
		}
		else
		{
			cost = string.Format("ゆうしゃ石を{0}個使って", ContinueNeedGemCount);
		}
		Show("コンティニュー", cost + "探索を続けますか？", false, onContinue, onCancel);
	}

	/// <summary>
	/// 帰宅：探索をやめるか
	/// </summary>
	public void showEvacuatePopup(Action onOk, int exp, int coin, int platinumBoxNum, int goldenBoxNum, int silverBoxNum, int normalBoxNum)
	{
		Show("帰宅", "探索をやめて帰宅しますか？", true, onOk, ClosePopup);

		_expText.text = exp.ToString();
		_coinText.text = coin.ToString();
		_platinumBoxText.text = platinumBoxNum.ToString();
		_goldenBoxText.text = goldenBoxNum.ToString();
		_silverBoxText.text = silverBoxNum.ToString();
		_normalBoxText.text = normalBoxNum.ToString();
	}

	/// <summary>
	/// 即終：探索をすぐに終わらせるか
	/// 無料回数も即終アイテムもなければ、ゆうしゃ石を使う（useStone = true）
	/// </summary>
	public void showTimeShortenPopup(Action onOk, ref bool useStone)
	{
		string cost;
		if (TrnUserDataUtility.CanUseFreeNowEnd())
		{
			useStone = false;
			cost = "無料で";
		}
		else if (TrnUserDataUtility.CanConsumeItem(NOW_END_ITEM_ID))
		{
			useStone = false;
			cost = "アイテムを1つ使って";
		}
		else
		{
			useStone = true;
			cost = string.Format("ゆうしゃ石を{0}個使って", NowEndNeedGemCount);
		}
		Show("即終", cost + "探索をすぐに終わらせますか？", false, onOk, ClosePopup);
	}

	/// <summary>
	/// 通信中はボタンを押せなくする
	/// </summary>
	public void buttonStateChange(bool interactable)
	{
		_okButton.interactable = interactable;
		_cancelButton.interactable = interactable;
	}

	public void ClosePopup()
	{
		gameObject.SetActive(false);
	}

	private void Show(string title, string message, bool showResult, Action onOk, Action onCancel)
	{
		gameObject.SetActive(true);
		_titleText.text = title;
		_messageText.text = message;
		_resultRoot.SetActive(showResult);
		buttonStateChange(true);

		_okButton.onClick.RemoveAllListeners();
		_okButton.onClick.AddListener(() =>
		{
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
			onOk();
		});
		_cancelButton.onClick.RemoveAllListeners();
		_cancelButton.onClick.AddListener(() =>
		{
			MonoSingleton<AudioManager>.instance.PlayButtonSE(false);
			onCancel();
		});
	}
}
