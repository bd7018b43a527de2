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
	/// コインなどが足りないときのポップアップ
	/// </summary>
	[SerializeField]
	private InitPopup m_shortagePopup;

	/// <summary>
	/// ヘッダ + グローバルナビ制御クラス（ゆうしゃ石が足りないときは購入画面へ）
	/// </summary>
	[SerializeField]
	private ControlGlobalNavi m_controlGlobalNavi;

	/// <summary>
	/// 選択中のガチャのマスタID
	/// </summary>
	public int selectGachaId { get; set; }

	/// <summary>
	/// ガチャを引くボタンを押したとき：確認ポップアップを開く（1回分の所持数が足りなければ通信せず不足を知らせる）
	/// </summary>
	public void OnPushedExecuteButton()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		var cost = TrnUserDataUtility.getGachaCostAndCarry(selectGachaId);
		if (cost.carry < cost.gachaCostOnce)
		{
			var gacha = WebApiUtility.getMstGacha(selectGachaId);
			if ("gem" == WebApiUtility.getMstGachaType(gacha.mst_gacha_type_id).cost_type)
			{
				m_controlGlobalNavi.CallHeroStonePurchaseScene();
			}
			else
			{
				m_shortagePopup.SetMessage(InitPopup.POPUP_TYPE.NO_COIN);
				m_shortagePopup.gameObject.SetActive(true);
			}
			return;
		}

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
