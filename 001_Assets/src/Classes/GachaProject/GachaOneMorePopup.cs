/*
 * Shows one gacha again so the player can draw from it. showPopup stores the id and fills in the
 * buttons, title, description and the player's holding of the cost currency. OnPuhsedRunGacha
 * passes that stored id to the connection, so showPopup must run first, and it also passes a
 * callback that closes this popup through its PopupController.
 */
using UnityEngine;
using UnityEngine.UI;
using DBRecord;

public class GachaOneMorePopup : MonoBehaviour
{
    [SerializeField]
    private GachaConnection m_connection;

    [SerializeField]
    private GachaButtonControl m_buttonControl;

    [SerializeField]
    private Text m_title;
    
    [SerializeField]
    private Text m_possessText;

    [SerializeField]
    private Image m_possessIcon;

    [SerializeField]
    private Text m_description;

    [SerializeField]
    private Text m_notice;

    private int m_currentGachaId;

    public void showPopup(int mstGachaId)
    {
        m_currentGachaId = mstGachaId;

        var gacha = WebApiUtility.getMstGacha(mstGachaId);

        this.m_buttonControl.setGacha(gacha);
        this.setGachaCostPossess(gacha);
        this.m_title.text = gacha.name;
        this.m_description.text = gacha.text;
    }

    private void setGachaCostPossess(mstGacha gacha)
    {
        var num = 0;
        // A nonzero cost item id means the cost is an item. The owned count is shown, or 0 if the
        // user has no such item, and the icon is left as it is.
        if (0 != gacha.cost_mst_item_id)
        {
            var userItem = WebApiUtility.getTrnUserItem_InfoId(gacha.cost_mst_item_id);
            if (null != userItem)
            {
                num = userItem.num;
            }
        }
        else
        {
            var type = WebApiUtility.getMstGachaType(gacha.mst_gacha_type_id);
            Sprite img = null;
            // For a gem cost the holding is paid gems plus free gems, and for a coin cost it is
            // the coin count. Any other cost type shows 0 and keeps the current icon.
            switch (type.cost_type)
            {
                case "gem":
                    img = Resources.Load<Sprite>("new/Gacha/icon_gem");
                    // Reads the first player row of the user table.
                    num = WebApi.GI().trnUserTable.trn_user_player[0].charge_gem + WebApi.GI().trnUserTable.trn_user_player[0].free_gem;
                    break;
                case "coin":
                    img = Resources.Load<Sprite>("new/Gacha/icon_coin");
                    num = WebApi.GI().trnUserTable.trn_user_player[0].coin;
                    break;
            }

            if (null != img)
            {
                this.m_possessIcon.sprite = img;
            }
        }
        
        this.m_possessText.text = num.ToString();
    }

    public void OnPuhsedRunGacha(int continuity)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        m_connection.runConnectionGacha(() => { this.GetComponent<PopupController>().ClosePopup(); }, this.m_currentGachaId, continuity);
    }
}
