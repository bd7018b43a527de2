/*
 * Fills the gacha button panel from one gacha master record. setGacha writes the single and
 * multi-draw costs and the multi-draw count, then sets both cost icons and rebinds the information
 * button. The multi button is enabled only when more than one draw is allowed. setGacha can be
 * called again for another gacha, and each step overwrites what the previous call set.
 */
using DBRecord;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャのボタン制御クラス
/// </summary>
public class GachaButtonControl : MonoBehaviour
{
    /// <summary>
    /// Opens the news webview from the listener that setInformationButton binds to the information
    /// button.
    /// </summary>
    [SerializeField]
    private WebviewManager m_webviewManager;
    /// <summary>
	/// gachaを引くための値段を表示するTextUI
	/// </summary>
    [SerializeField]
    private Text m_priceOne;

    /// <summary>
    /// 10連分の値段を表示するText
    /// </summary>
    [SerializeField]
    private Text m_priceMulti;

    /// <summary>
    /// 単発用の値段アイコン
    /// </summary>
    [SerializeField]
    private Image m_costIconOne;

    /// <summary>
    /// 10連用の値段アイコン
    /// </summary>
    [SerializeField]
    private Image m_costIconMulti;

    /// <summary>
    /// 複数回ガチャの回数を表示するText
    /// </summary>
    [SerializeField]
    private Text m_frequencyText1;

    /// <summary>
    /// 複数回ガチャのボタン文言を表示するText
    /// </summary>
    [SerializeField]
    private Text m_frequencyText2;

    [SerializeField]
    private Button m_multiButton;
    [SerializeField]
    private Image m_newInformationImage;
    [SerializeField]
    private Button m_informationButton;

    /// <summary>
	/// gachaを表示する関数
	/// </summary>
	/// <param name="gacha">マスタ情報</param>
    public void setGacha(mstGacha gacha)
    {
        var data = TrnUserDataUtility.getGachaCostAndCarry(gacha);
        m_priceOne.text = data.gachaCostOnce.ToString();
        m_priceMulti.text = data.gachaCostMulti.ToString();
        m_frequencyText1.text = string.Format("{0}回", data.frequency);
        m_frequencyText2.text = string.Format("{0}回ガチャを引く", data.frequency);
        // A frequency of 0 or 1 disables the multi button, e.g. frequency 1 still writes "1回" into
        // both labels but leaves the button non-interactable, while 10 enables it.
        if (1 >= data.frequency)
        {
            m_multiButton.interactable = false;
        }
        else
        {
            m_multiButton.interactable = true;
        }

        // Both icons are set from the same gacha, so single and multi draws always show the same
        // cost icon.
        setGachaCostImage(gacha, m_costIconOne);
        setGachaCostImage(gacha, m_costIconMulti);

		setInformationButton(gacha);
    }

	/// <summary>
	/// ガチャの値段用画像を設定する
	/// </summary>
	/// <param name="gacha"></param>
	/// <param name="img"></param>
	private void setGachaCostImage(mstGacha gacha, Image img)
	{
        // A nonzero cost item ID takes priority and the icon comes from that item's image;
        // otherwise the gacha type's cost_type picks a bundled sprite.
        if (gacha.cost_mst_item_id != 0)
        {
				var mstItemData = WebApiUtility.getMstItem(gacha.cost_mst_item_id);
				AssetBundleUtility.setItemIconImage(img, mstItemData.image_id);
        }
        else
        {
            var mstGachaType = WebApiUtility.getMstGachaType(gacha.mst_gacha_type_id);
            Sprite sprite = null;
            switch (mstGachaType.cost_type)
            {
                case "gem":
                    sprite = Resources.Load<Sprite>("new/Gacha/icon_gem");
                    break;
                case "coin":
                    sprite = Resources.Load<Sprite>("new/Gacha/icon_coin");
                    break;
            }
            // A cost_type other than "gem" or "coin" leaves the image's current sprite untouched.
            if (null != sprite)
            {
                img.sprite = sprite;
            }
        }
    }

    /// <summary>
    /// gachaの詳細情報を設定する
    /// </summary>
	/// <param name="gacha">masterdata データ</param>
    private void setInformationButton(mstGacha gacha)
    {
        if (null != m_newInformationImage)
        {
            // information_flg 2 shows the new badge and any positive value shows the button, so 1
            // shows the button without the badge and 0 hides both.
            m_newInformationImage.gameObject.SetActive((2 == gacha.information_flg));
        }
        if (null != m_informationButton)
        {
            m_informationButton.gameObject.SetActive((0 < gacha.information_flg));
            // Clearing first stops repeated setGacha calls, such as when paging between gachas,
            // from stacking handlers that would open several webviews on one press.
            m_informationButton.onClick.RemoveAllListeners();
            if (0 != gacha.mst_information_id)
            {
                //お知らせIDがある場合はそのお知らせを表示する
                m_informationButton.onClick.AddListener(() => {
                    m_webviewManager.ShowWebview(WebviewManager.WEBVIEW.NEWS, gacha.mst_information_id);
                });
            } else {
                //無い場合はとりあえず更新情報を表示する
                m_informationButton.onClick.AddListener(() => {
                    // ID 0 is passed when the gacha has no linked notice.
                    m_webviewManager.ShowWebview(WebviewManager.WEBVIEW.NEWS, 0);
                });
            }

        }
    }

    /// <summary>
    /// Only plays the button sound; the webview itself is opened by the listener added in
    /// setInformationButton.
    /// </summary>
    public void OnPushedInformationButton()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
    }
}
