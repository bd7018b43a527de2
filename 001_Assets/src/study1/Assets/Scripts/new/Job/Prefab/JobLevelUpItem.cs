/*
 * One cell in the needed-items popup. It shows the item icon and the held count over the required
 * count. When the player holds too few, it also shows a mask and a balloon with how many are
 * missing. setNeedItemData returns true when the player is short, and the popup uses that to
 * disable its OK button.
 */
using UnityEngine;
using UnityEngine.UI;
using DBRecord;

public class JobLevelUpItem : MonoBehaviour
{
    [SerializeField]
    Image m_itemIcon;

    [SerializeField]
    Image m_iconMask;

    [SerializeField]
    Image m_balloon;

    [SerializeField]
    Text m_progressText;

    [SerializeField]
    Text m_needText;

    /// <summary>
    /// Set on each setNeedItemData call and read through mstItemId.
    /// </summary>
    int m_mstItemId;

    public int mstItemId { get { return m_mstItemId;} }

    public bool setNeedItemData(mstJobNeedItem needItem)
    {
        m_mstItemId = needItem.mst_item_id;

        trnUserItem trnItem = WebApiUtility.getTrnUserItem_InfoId(needItem.mst_item_id);
        DBRecord.mstItem item = WebApiUtility.getMstItem(needItem.mst_item_id);

        // A missing user item record counts as holding zero.
        int have = 0;

        if (trnItem != null)
        {
            have = trnItem.num;
        }

        AssetBundleUtility.setItemIconImage(m_itemIcon, item.image_id);

        bool isNeed = true;
        // For example, needing 5 while holding 2 puts 3 into the balloon's "Text" child.
        if (have < needItem.item_num)
        {
            isNeed = false;
            Text needText = m_balloon.transform.FindChild("Text").GetComponent<Text>();
            needText.text = string.Format("あと{0}個", needItem.item_num - have);
            m_iconMask.gameObject.SetActive(true);
        }
        else
        {
            m_iconMask.gameObject.SetActive(false);
        }

        m_progressText.text = have.ToString();
        m_needText.text = string.Format("/{0} 個", needItem.item_num);

        // isNeed is true when enough is held. The balloon shows, and true is returned, only when
        // the player is short.
        m_balloon.gameObject.SetActive(!isNeed);
        return !isNeed;
    }
}
