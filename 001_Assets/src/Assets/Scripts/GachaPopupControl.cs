using DBRecord;
using UnityEngine;

/// <summary>
/// gacha画面のポップアップ（ガチャを引く確認・ラインナップ詳細）を開くクラス
/// 選択中のガチャIDは GachaControl / GachaScrollControl が設定する
/// </summary>
public class GachaPopupControl : MonoBehaviour
{
	/// <summary>
	/// ガチャを引く確認ポップアップ
	/// </summary>
	[SerializeField]
	private GachaOneMorePopup m_executePopup;

	/// <summary>
	/// ラインナップ詳細ポップアップ
	/// </summary>
	[SerializeField]
	private GachaDetailPopupControl m_detailPopup;

	/// <summary>
	/// gachaの通信管理クラス
	/// </summary>
	[SerializeField]
	private GachaConnection m_connection;

	/// <summary>
	/// 選択中のガチャのマスタID
	/// </summary>
	public int selectGachaId { get; set; }

	/// <summary>
	/// ガチャを引くボタンを押したとき：確認ポップアップを開く
	/// </summary>
	public void OnPushedExecuteButton()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		m_executePopup.showPopup(selectGachaId);
		m_executePopup.gameObject.SetActive(true);
	}

	/// <summary>
	/// ラインナップ詳細ボタンを押したとき：一覧を取得して詳細ポップアップを開く
	/// </summary>
	public void OnPushedDetailButton()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		var mstGachaId = selectGachaId;
		m_connection.runConnectGetList((GachaDetailParam list) =>
		{
			m_detailPopup.gameObject.SetActive(true);
			m_detailPopup.showDetail(mstGachaId, list);
		}, mstGachaId);
	}
}
