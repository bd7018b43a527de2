/*
 * Drives the item screen's button callbacks and its scroll bar. Inspector buttons pass an integer
 * that is cast to BTN_ITEM to open or close the change and sale popups. The scroll bar is shown
 * only when the item container holds more than MAX_CONTENT children. Start runs Init, which caches
 * the container's ResetContentPosition before the first scroll bar update. AddContent destroys
 * every child and then resets the position through that cached component.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using DBRecord;


public class ControlItem : MonoBehaviour
{
    private const int MAX_CONTENT = 20;

    private enum BTN_ITEM
    {
        DESCRIPTION,
        CHANGE,
        SALE,
        POPUP_SALE,
        CONFIRM,
        CANCEL,
    };

    private enum POPUP_SORT_CONDITION
    {
        NEW,
        GET,
        DEFAULT,
    }

    [SerializeField]
    private UnityEngine.Object contentNodeForItem_pre = null;

    [SerializeField]
    private GameObject parentOfContentForItem;

    [SerializeField]
    private GameObject scrollbar;

    [SerializeField]
    private PopupController popup;

    [SerializeField]
    private PopupController salePopup;

    private ResetContentPosition resetContent;

    private PopupController changeController;

    private PopupController saleController;

    // Use this for initialization
    private void Start (){
        Init();
	}

    private void Init()
    {
        resetContent = parentOfContentForItem.GetComponent<ResetContentPosition>();
        UpdateScrollBar();
    }

    public void ButtonCallback(int btn)
    {
        // The integer follows enum order (DESCRIPTION 0, CHANGE 1, SALE 2, POPUP_SALE 3, CONFIRM
        // 4, CANCEL 5), so reordering the enum changes which button does what.
        var _enum = (BTN_ITEM)btn;
        switch (_enum)
        {
            case BTN_ITEM.DESCRIPTION:

                break;
            case BTN_ITEM.CHANGE:
                popup.gameObject.SetActive(true);
                break;
            case BTN_ITEM.SALE:
                salePopup.gameObject.SetActive(true);
                break;
            case BTN_ITEM.POPUP_SALE:
                salePopup.ClosePopup();

                break;
            case BTN_ITEM.CANCEL:
                salePopup.ClosePopup();
                break;
            case BTN_ITEM.CONFIRM:
                popup.ClosePopup();
                break;
        }
    }

    public void UpdateScrollBar()
    {
        var _childNum = parentOfContentForItem.transform.childCount;
        // Example: 20 children hide the scroll bar and 21 show it.
        if (_childNum <= MAX_CONTENT)
        {
            scrollbar.SetActive(false);
        }
        else
        {
            scrollbar.SetActive(true);
        }
    }

    private void AddContent()
    {
        foreach (var _child in parentOfContentForItem.transform)
        {
            Destroy(((Transform)_child).gameObject);
        }

        resetContent.ResetPosition();
    }
}
