/*
 * Builds and runs an item inventory screen with selling and sorting. ControlItemDetail is the
 * detail panel, holding the selected item's data and the current and previous selection indexes.
 * initItemList creates one ItemNode for each listable owned item, shows its details on click, and
 * sorts the nodes when a chosen sort type is confirmed. Selling sends the chosen count to the
 * server, rebuilds every node from the refreshed table, and reports the coins gained from the
 * header totals before and after. The selection index is a position in nodeList, so a rebuild or
 * sort must reset or remap it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DBRecord;

public class ControlItemDetail : MonoBehaviour
{
    public Text defaultMessage;
    public Text name;
    public Text category;
    public Text description;
    public Image frameImage;
    public Image image;
    public GameObject sellButton;
    public GameObject price;
    /// <summary>
    /// Owned count of the selected item, used to cap the sale quantity.
    /// </summary>
    public int num;
    /// <summary>
    /// Position of the selected node in nodeList, or -1 when nothing is selected.
    /// </summary>
    public int currentIndex;
    public int beforeIndex;
    public int id;

    /// <summary>
    /// true shows the item fields and hides the placeholder message; false does the reverse.
    /// </summary>
    public void Init(bool isOn)
    {
        defaultMessage.gameObject.SetActive(!isOn);
        name.gameObject.SetActive(isOn);
        frameImage.gameObject.SetActive(isOn);
        image.gameObject.SetActive(isOn);
        description.gameObject.SetActive(isOn);
        sellButton.SetActive(isOn);
        price.SetActive(isOn);
    }
}

public class initItemList : MonoBehaviour
{
    private const string NODE_PATH = "Prefabs/Item/ContentNode_Item";
    private const string MESSAGE_SELL = "を売却します。";
    /// <summary>
    /// Sort types, bound in this order to the three sort buttons.
    /// </summary>
    private const int SORT_TYPE_NEW_ARRIVE = 1;
    private const int SORT_TYPE_COUNT = 2;
    private const int SORT_TYPE_DEFAULT = 3;
    /// <summary>
    /// Item types from master data: normal items carry a price and can be sold, unsalable ones get
    /// price 0 and no sell button, and NOTLIST items get no node at all.
    /// </summary>
    private const int ITEM_TYPE_NORMAL = 0;
    private const int ITEM_TYPE_UNSALABLE = 1;
    private const int ITEM_TYPE_NOTLIST = 2;

    [SerializeField]
    private ControlHeaderData header;
    [SerializeField]
    private Button sellButton;
    [SerializeField]
    private Transform parent;
    [SerializeField]
    private ControlItem controlItem;
    [SerializeField]
    private ControlItemDetail itemDetail;
    [SerializeField]
    private Button[] sortButtons;
    [SerializeField]
    private Button confirmButton;
    [SerializeField]
    private Button sellButtonInPopup;
    [SerializeField]
    private Text itemNameInPopup;
    [SerializeField]
    private InputField itemNumInPopup;
    [SerializeField]
    private Text itemMessageInPopupAfter;
    [SerializeField]
    private Text coinMessageInPopupAfter;
    [SerializeField]
    private PopupController popup;
    [SerializeField]
    private Button okButtonInPopup;
    [SerializeField]
    private Button cancelButtonInPopup;
    [SerializeField]
    private Text priceText;

    /// <summary>
    /// Coin total before a sale, subtracted from the refreshed total to report the coins gained.
    /// </summary>
    private int beforeCoin;
    /// <summary>
    /// Node count before a sale; if the rebuilt list has a different length, the sold item ran out.
    /// </summary>
    private int beforeNodeCount;
    private int sellnum;
    private bool isDescriptionEnable;
    private bool isSellPopupEnable;
    private List<ItemNode> nodeList = new List<ItemNode>();
    private List<Sprite> frameList = new List<Sprite>();
    /// <summary>
    /// sortType is the pending choice and beforeSortType is the order last applied, so confirm
    /// sorts only on a change. Both start at -1.
    /// </summary>
    private int sortType = -1;
    private int beforeSortType = -1;

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        // Clamps the typed sale quantity to the owned count every frame while the sale popup is
        // open. Example: owning 7 and typing 12 resets the field to 7.
        if (isSellPopupEnable && itemNumInPopup.text != string.Empty)
        {
            int inputNum = int.Parse(itemNumInPopup.text);
            if (itemDetail.num < inputNum)
            {
                itemNumInPopup.text = itemDetail.num.ToString();
            }
        }
    }

    private void Init()
    {
        string[] framePaths = new string[] { "new/Still/wa_s2" };
        for (int i = 0; i < framePaths.Length; i++)
        {
            frameList.Add(Resources.Load<Sprite>(framePaths[i]));
        }

        int itemLength = 0;
        // The owned-item table may be null, which leaves the list empty.
        if (WebApi.GI().trnUserTable.trn_user_item != null)
        {
            itemLength = WebApi.GI().trnUserTable.trn_user_item.Length;
        }
        for (int i = 0; i < itemLength; i++)
        {
            AddItemNodeToList(i);
        }

        sellButton.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            isSellPopupEnable = true;
            SetSellPopupData();
        });
        sortButtons[0].onClick.AddListener(() =>
        {
            SetSortType(SORT_TYPE_NEW_ARRIVE);
        });
        sortButtons[1].onClick.AddListener(() =>
        {
            SetSortType(SORT_TYPE_COUNT);
        });
        sortButtons[2].onClick.AddListener(() =>
        {
            SetSortType(SORT_TYPE_DEFAULT);
        });
        confirmButton.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            UpdateItemList();
        });
        sellButtonInPopup.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            SellItem();
        });
        okButtonInPopup.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            ClosePopup();
        });
        cancelButtonInPopup.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(false);
            isSellPopupEnable = false;
        });

        // Starts with no selection and the default sort. Because beforeSortType is still -1, this
        // first UpdateItemList does sort, and the third sort button's toggle is set to match.
        itemDetail.currentIndex = -1;
        sortType = SORT_TYPE_DEFAULT;
        UpdateItemList();
        sortButtons[2].GetComponent<ToggleButton>().UpdateToggleFromParent(true);
    }

    private void SellItem()
    {
        beforeCoin = header.GetCurrentCoin();
        beforeNodeCount = nodeList.Count;
        // sellnum is the count the result message reports: a typed 0 becomes 1, and a value above
        // the owned count is cut to that count. The request below reads the field again after this
        // clamp.
        sellnum = int.Parse(itemNumInPopup.text) == 0 ? 1 : int.Parse(itemNumInPopup.text);
        if (itemDetail.num < int.Parse(itemNumInPopup.text))
        {
            itemNumInPopup.text = itemDetail.num.ToString();
            sellnum = int.Parse(itemNumInPopup.text);
        }

        // The callback runs on the server reply. It refreshes the header coins, rebuilds the list,
        // clears every highlight and the selection, shows the result popup and rechecks the scroll
        // bar.
        WebApi.GI().sell_item(() =>
        {
            isSellPopupEnable = false;
            header.UpdateHeaderDatas();
            UpdateList();
            for (int i = 0; i < nodeList.Count; i++)
            {
                nodeList[i].SetActiveOfSelectedImage(false);
            }
            itemDetail.currentIndex = -1;
            itemDetail.Init(false);
            AfterSell();
            controlItem.UpdateScrollBar();
        }, itemDetail.id, int.Parse(itemNumInPopup.text));
    }

    private void AfterSell()
    {
        string itemMessage = itemDetail.name.text + "を" + sellnum + "個売却し";
        // Coins gained is the refreshed header total minus beforeCoin. Example: 500 before and 620
        // after report 120.
        string coinMessage = header.GetCurrentCoin() - beforeCoin + "コインを獲得しました。";
        itemMessageInPopupAfter.text = itemMessage;
        coinMessageInPopupAfter.text = coinMessage;
        popup.gameObject.SetActive(true);
    }

    private void ClosePopup()
    {
        isSellPopupEnable = false;
        popup.ClosePopup();
    }

    /// <summary>
    /// Each time the sale popup opens, the quantity resets to 1.
    /// </summary>
    private void SetSellPopupData()
    {
        itemNameInPopup.text = itemDetail.name.text + MESSAGE_SELL;
        itemNumInPopup.text = "1";
    }

    private void AddItemNodeToList(int index)
    {
        // Each node is parented to the list container and given its scale. A NOTLIST item's node
        // is destroyed right after it is created.
        GameObject nodeObject = (GameObject)Instantiate(Resources.Load(NODE_PATH));
        Transform nodeTransform = nodeObject.transform;
        nodeTransform.parent = parent;
        nodeTransform.localScale = parent.localScale;
        ItemNode node = nodeObject.GetComponent<ItemNode>();
        trnUserItem userItem = WebApiUtility.getTrnUserItem_Index(index);
        mstItem mst = WebApiUtility.getMstItem(userItem.item_info_id);
        if (mst.type == ITEM_TYPE_NOTLIST)
        {
            Destroy(nodeObject);
            return;
        }

        node.itemType = mst.type;
        // Only normal items keep their master price; all others are stored as 0.
        if (node.itemType == ITEM_TYPE_NORMAL)
        {
            node.price = mst.price;
        }
        else
        {
            node.price = 0;
        }
        node.itemNum.text = userItem.num.ToString() + "個";
        node.num = userItem.num;
        // The icon sprite is set in the bundle manager's callback, looked up by the master image
        // id.
        AssetBundleManager.instance.loadAssetBundle((AssetBundle ab) =>
        {
            node.itemImage.sprite = ab.Load(mst.image_id, typeof(Sprite)) as Sprite;
            return true;
        }, AssetBundleManager.ResourceType.ITEM_ICON, 0, 0, 0);
        node.itemName = mst.name;
        node.id = userItem.id;
        node.itemDescription = mst.text;
        // index is the node's position in nodeList and serves as the selection key. originIndex
        // keeps the position in the owned-item table for the new-arrival sort. Skipped NOTLIST
        // entries make the two differ; example: if table entry 1 is NOTLIST, entry 2 gets index 1
        // and originIndex 2.
        node.index = nodeList.Count;
        node.originIndex = index;
        node.button.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            ShowItemDetail(node);
        });
        nodeList.Add(node);
    }

    private void UpdateList()
    {
        // Clears the list and recreates every node in owned-table order.
        nodeList.Clear();
        foreach (Transform child in parent.transform)
        {
            Destroy(child.gameObject);
        }

        int itemLength = WebApi.GI().trnUserTable.trn_user_item.Length;
        for (int i = 0; i < itemLength; i++)
        {
            AddItemNodeToList(i);
        }

        // An unchanged node count means the sold item still exists, so its highlight is restored
        // at the same index and the panel count drops by the amount sold. A changed count means it
        // ran out, so the panel and sell button are hidden and the selection is cleared.
        if (beforeNodeCount != nodeList.Count)
        {
            itemDetail.Init(false);
            sellButton.gameObject.SetActive(false);
            itemDetail.currentIndex = -1;
        }
        else
        {
            nodeList[itemDetail.currentIndex].SetActiveOfSelectedImage(true);
            itemDetail.num -= sellnum;
        }
    }

    private void ShowItemDetail(ItemNode node)
    {
        // The first click shows the detail fields; clicking the node that is already selected
        // returns early.
        if (!itemDetail.name.gameObject.activeSelf)
        {
            itemDetail.Init(true);
        }
        if (itemDetail.currentIndex == node.index)
        {
            return;
        }

        // The sell button and price label appear only for normal items.
        if (node.itemType == ITEM_TYPE_NORMAL)
        {
            sellButton.gameObject.SetActive(true);
            priceText.transform.parent.gameObject.SetActive(true);
            priceText.text = node.price.ToString();
        }
        else
        {
            sellButton.gameObject.SetActive(false);
            priceText.transform.parent.gameObject.SetActive(false);
        }

        itemDetail.name.text = node.itemName;
        itemDetail.description.text = node.itemDescription;
        itemDetail.image.sprite = node.itemImage.sprite;
        itemDetail.num = node.num;
        itemDetail.id = node.id;
        // The previous index is saved so that ChangeStillFrame can remove its highlight.
        itemDetail.beforeIndex = itemDetail.currentIndex;
        itemDetail.currentIndex = node.index;
        ChangeStillFrame(node);
    }

    private void ChangeStillFrame(ItemNode node)
    {
        node.SetActiveOfSelectedImage(true);
        int beforeIndex = itemDetail.beforeIndex;
        // -1 means nothing was selected before, so only the new highlight is set.
        if (beforeIndex == -1)
        {
            return;
        }
        nodeList[beforeIndex].SetActiveOfSelectedImage(false);
    }

    private void UpdateItemList()
    {
        // Confirm sorts only when the chosen type differs from the one last applied.
        if (beforeSortType != sortType)
        {
            SortNodeList();
        }
    }

    /// <summary>
    /// Only records the choice; nothing is re-sorted until confirm calls UpdateItemList.
    /// </summary>
    private void SetSortType(int sortType)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        this.sortType = sortType;
    }

    private void SortNodeList()
    {
        // Sorting moves nodes, so the current selection is cleared first, while its index still
        // points at the right node.
        if (itemDetail.currentIndex != -1)
        {
            nodeList[itemDetail.currentIndex].SetActiveOfSelectedImage(false);
            itemDetail.currentIndex = -1;
            itemDetail.Init(false);
        }

        switch (sortType)
        {
            case SORT_TYPE_NEW_ARRIVE:
                // New arrival: descending table position, so later owned entries come first.
                // Example: originIndex 0, 1, 2 come out as 2, 1, 0.
                nodeList.Sort((ItemNode a, ItemNode b) => a.originIndex - b.originIndex);
                nodeList.Reverse();
                break;
            case SORT_TYPE_COUNT:
                // Count: largest stack first. List.Sort is not stable, so equal counts may come
                // out in any order.
                nodeList.Sort((ItemNode a, ItemNode b) => b.num - a.num);
                break;
            case SORT_TYPE_DEFAULT:
                // Default: ascending item master id, found by looking up each node's user-item id.
                nodeList.Sort((ItemNode a, ItemNode b) =>
                    WebApiUtility.getTrnUserItem_Id(a.id).item_info_id - WebApiUtility.getTrnUserItem_Id(b.id).item_info_id);
                break;
        }

        // Reorders the scene children to match the sorted list and rewrites each index, so
        // selection keys match display positions again.
        for (int i = 0; i < nodeList.Count; i++)
        {
            nodeList[i].transform.parent = parent;
            nodeList[i].transform.SetSiblingIndex(i);
            nodeList[i].index = i;
        }
        beforeSortType = sortType;
    }
}
