/*
 * Fills an item information popup with the item's icon, name and description, then lists the
 * dungeons whose treasure boxes hold that item. Each slot in m_questList takes the next treasure
 * box whose data type is "item" and whose data_id equals the item id. The search starts just after
 * the previous match. The slot then shows the first dungeon whose treasure box group equals that
 * box's group. Slots with no matching box or dungeon are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DBRecord;

public class JobChangeItemInfoPopup : MonoBehaviour
{
    [SerializeField]
    Text m_itemNameText;

    [SerializeField]
    Text m_itemInfoText;

    [SerializeField]
    Image m_itemIconImage;

    [SerializeField]
    GameObject[] m_questList;

    public void setItem(int mstItemId)
    {
        DBRecord.mstItem item = WebApiUtility.getMstItem(mstItemId);

        // NOTE:アイテム画像
        AssetBundleUtility.setItemIconImage(m_itemIconImage, item.image_id);

        m_itemNameText.text = item.name;
        m_itemInfoText.text = item.text;

        string dataType = "item";
        int debugCount = 0;
        // Start position for the treasure box search; it only moves forward, so no two slots are
        // filled from the same box.
        int searchIndex = 0;

        foreach (GameObject obj in m_questList)
        {
            DBRecord.mstTreasureBox[] treasureBoxes = WebApi.GI().masterDataTable.mst_treasure_box;
            // FindIndex with a start index only scans from searchIndex to the end and returns -1
            // when nothing more matches. Every later slot then gets -1 too.
            int boxIndex = System.Array.FindIndex(treasureBoxes, searchIndex, (DBRecord.mstTreasureBox mst) =>
            {
                debugCount++;
                return mst.data_type.Equals(dataType) && item.id == mst.data_id;
            });
            DBRecord.mstTreasureBox mstTreasureBox = null;
            if (boxIndex >= 0)
            {
                mstTreasureBox = treasureBoxes[boxIndex];
                // The search advances even if no dungeon matches below, so that box is skipped for
                // later slots and this slot is hidden.
                searchIndex = boxIndex + 1;
            }

            if (mstTreasureBox != null)
            {

                // Array.Find returns the first dungeon in table order with this group, or null;
                // only one dungeon name is shown per box.
                DBRecord.mstDungeon mstDungeon = System.Array.Find(WebApi.GI().masterDataTable.mst_dungeon, (DBRecord.mstDungeon mst) =>
                {
                    debugCount++;
                    return (mst.treasure_box_group_id == mstTreasureBox.group_id);
                });

                if (mstDungeon != null)
                {
                    obj.gameObject.SetActive(true);
                    Text qeustText = obj.transform.FindChild("QuestName").GetComponent<Text>();
                    qeustText.text = mstDungeon.name;

                    // Skips the hide step below, so a slot stays visible only when both a box and
                    // a dungeon were found.
                    continue;
                }
            }

            obj.gameObject.SetActive(false);
        }
    }
}
