/*
 * Drives an equipment screen's tab row and its sort-condition popup by recoloring buttons. Button
 * handlers receive the tapped GameObject, and its name is matched against the name constants to
 * get a tab or condition value. The current choice is kept in currentBtn or currentCondition. On a
 * change, the previous button is found again by that name, gets the "before" colors, and the
 * tapped one gets the "after" colors. The Change tab opens the popup instead of becoming selected,
 * and Confirm closes it. addContent rebuilds the scrolling item list with a count set by the
 * selected tab.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装備画面のコントローラ
/// </summary>
public class ControlEquipment : MonoBehaviour
{
    // 装備画面:装備したボタンとそうでないボタンの色
    private const string BEFORE_COLOR = "ce5073";
    /// <summary>
    /// Colors are six-digit RGB hex strings read by getColorFromHex; an unselected tab uses
    /// BEFORE_COLOR with BEFORE_FONT_COLOR text, and the selected tab swaps the pair.
    /// </summary>
    private const string BEFORE_FONT_COLOR = "ffffff";
    private const string AFTER_COLOR = "ffffff";
    private const string AFTER_FONT_COLOR = "ce5073";

    // 並べ替えウィンドウ:条件でカラーを指定するのに使用
    private const string BEFORE_COLOR_FOR_CONDITION = "4d4d4d";
    /// <summary>
    /// Condition buttons only change their background color; their text color is never touched.
    /// </summary>
    private const string AFTER_COLOR_FOR_CONDITION = "ce5073";

    // パッケージタップボタン名
    private const string BTN_NAME_DESCRIPTION = "Description";
    /// <summary>
    /// These strings must equal the tab GameObject names, because getTappedBtn compares against
    /// them and getBeforeBtnObject looks the tabs up by them.
    /// </summary>
    private const string BTN_NAME_CHANGE = "Change";
    private const string BTN_NAME_ALL = "All";
    private const string BTN_NAME_WEAPON = "Weapon";
    private const string BTN_NAME_PROTECTOR = "Protector";

    // 条件ボタン名
    private const string BTN_NAME_RARE = "Rare";
    /// <summary>
    /// Condition buttons are looked up by these names under parentOfConditionGroup; Confirm is only
    /// matched, never looked up.
    /// </summary>
    private const string BTN_NAME_NEW = "New";
    private const string BTN_NAME_GET = "Get";
    private const string BTN_NAME_LIMIT = "Limit";
    private const string BTN_NAME_CONFIRM = "Confirm";

    [SerializeField]
    private Object contentNodeForItem_pre;                      // ScrollUI用のプレファブ
    [SerializeField]
    private GameObject parentOfContentForItem;                  // ScrollUIが所属する親ノードへの参照
    [SerializeField]
    private GameObject parentOfConditionGroup;                  // 条件ボタングループ
    [SerializeField]
    private GameObject scrollbar;                               // スクロールバー
    [SerializeField]
    private PopupController popup;                              // ポップアップ:並べ替え前

    /// <summary>
    /// Starts as NONE, the enum's zero value, so the first tab tap has no previous tab to reset.
    /// </summary>
    private EQUIP_BTN currentBtn;                               // 現在タップしているボタンのタイプ
    private POPUP_SORT_CONDITION currentCondition;              // ポップアップ内の現タップボタン
    /// <summary>
    /// In this class it is only ever set to NONE; ChangeButtonStatus re-highlights the current
    /// condition only when this differs from NONE.
    /// </summary>
    private POPUP_SORT_CONDITION savedCondition;                // ポップアップの開いた際に保存していたボタン
    private ResetContentPosition resetContent;

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        // init must run so that resetContent is set before addContent calls ResetPosition.
        init();
        savedCondition = POPUP_SORT_CONDITION.NONE;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void init()
    {
        resetContent = parentOfContentForItem.GetComponent<ResetContentPosition>();
    }

    /// <summary>
    /// タブを押した際にタブの見た目を変える
    /// </summary>
    /// <param name="obj">押されたゲームオブジェクト</param>
    public void ChangeButtonStatus(Object obj)
    {
        EQUIP_BTN btn = getTappedBtn(obj.name);

        // Tapping the tab that is already selected does nothing, so a tab is never recolored
        // against itself.
        if (btn != currentBtn)
        {
            // Description is recognized but changes nothing, and currentBtn keeps its old value.
            if (btn == EQUIP_BTN.DESCRIPTION)
            {
            }
            else if (btn == EQUIP_BTN.CHANGE)
            {
                // Change opens the popup without becoming the selected tab, so the list tab keeps
                // its highlight; when a saved condition exists, the current condition's button is
                // first colored as chosen, with no previous button to reset.
                if (savedCondition != POPUP_SORT_CONDITION.NONE)
                {
                    updateCondition(null, getBeforeCondition());
                }

                popup.gameObject.SetActive(true);
            }
            else
            {
                // Any other result, including NONE for an unknown name, resets the previous tab's
                // colors, highlights the tapped one and records it as current.
                updateButton(getBeforeBtnObject(), (GameObject)obj);
                currentBtn = btn;
            }
        }
        else
        {
            // 既にタップしているボタンと同じならリターン
            return;
        }
    }

    /// <summary>
    /// ソートの種類を変更する
    /// </summary>
    /// <param name="obj">押されたゲームオブジェクト</param>
    public void ChangeSortTypeStatus(Object obj)
    {
    }

    /// <summary>
    /// ポップアップ内の条件の色を変更していくメソッド
    /// </summary>
    public void ChangeSortConditionStatus(Object obj)
    {
        POPUP_SORT_CONDITION condition = getTappedCondition(obj.name);

        // Tapping the condition that is already chosen is ignored.
        if (condition != currentCondition)
        {
            // Confirm closes the popup but leaves currentCondition as it was, so the choice stays
            // highlighted the next time the popup is shown.
            if (condition == POPUP_SORT_CONDITION.CONFIRM)
            {
                popup.ClosePopup();
            }
            else
            {
                // The previous condition's button returns to the unselected color; on the first
                // pick getBeforeCondition returns null and there is nothing to reset.
                updateCondition(getBeforeCondition(), (GameObject)obj);
                currentCondition = condition;
            }
        }
    }

    /// <summary>
    /// タップしたゲームオブジェクトに対応したEQUIP_BTNを取得する
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private EQUIP_BTN getTappedBtn(string name)
    {
        // Names are matched exactly and case-sensitively, and any name not listed gives NONE.
        if (BTN_NAME_DESCRIPTION == name)
        {
            return EQUIP_BTN.DESCRIPTION;
        }

        if (BTN_NAME_CHANGE == name)
        {
            return EQUIP_BTN.CHANGE;
        }

        if (BTN_NAME_ALL == name)
        {
            return EQUIP_BTN.ALL;
        }

        if (BTN_NAME_WEAPON == name)
        {
            return EQUIP_BTN.WEAPON_ONLY;
        }

        if (BTN_NAME_PROTECTOR == name)
        {
            return EQUIP_BTN.PROTECTOR_ONLY;
        }

        return EQUIP_BTN.NONE;
    }

    /// <summary>
    /// 押したボタンの条件を取る
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private POPUP_SORT_CONDITION getTappedCondition(string name)
    {
        // "Limit" maps to LIMIT_BREAK, and any unmatched name gives NONE.
        if (BTN_NAME_RARE == name)
        {
            return POPUP_SORT_CONDITION.RARE;
        }

        if (BTN_NAME_NEW == name)
        {
            return POPUP_SORT_CONDITION.NEW;
        }

        if (BTN_NAME_GET == name)
        {
            return POPUP_SORT_CONDITION.GET;
        }

        if (BTN_NAME_LIMIT == name)
        {
            return POPUP_SORT_CONDITION.LIMIT_BREAK;
        }

        if (BTN_NAME_CONFIRM == name)
        {
            return POPUP_SORT_CONDITION.CONFIRM;
        }

        return POPUP_SORT_CONDITION.NONE;
    }

    /// <summary>
    /// タブのタップ時の見た目を置き換える
    /// </summary>
    /// <param name="beforeGo"></param>
    /// <param name="afterGo"></param>
    private void updateButton(GameObject beforeGo, GameObject afterGo)
    {
        // beforeGo is null when no tab was selected yet. Both buttons need an Image, and a Text on
        // their first child.
        if (null != beforeGo)
        {
            Image beforeImage = beforeGo.GetComponent<Image>();
            beforeImage.color = getColorFromHex(BEFORE_COLOR);

            Text beforeText = beforeGo.transform.GetChild(0).GetComponent<Text>();
            beforeText.color = getColorFromHex(BEFORE_FONT_COLOR);
        }
        
        Image afterImage = afterGo.GetComponent<Image>();
        afterImage.color = getColorFromHex(AFTER_COLOR);

        Text afterText = afterGo.transform.GetChild(0).GetComponent<Text>();
        afterText.color = getColorFromHex(AFTER_FONT_COLOR);
    }

    /// <summary>
    /// タイプ一覧でボタンを押した時の見た目を置き換える
    /// </summary>
    /// <param name="obj"></param>
    public void updateType(GameObject obj)
    {
        ToggleStatus toggleStatus = obj.GetComponent<ToggleStatus>();
        
        // Both branches invert the stored value and redraw, so each tap flips the type button
        // between its two looks.
        bool toggle = toggleStatus.GetValue();
        
        if (toggle)
        {
            toggleStatus.SetValue(false);
            toggleStatus.UpdadeImage();
        }
        else
        {
            toggleStatus.SetValue(true);
            toggleStatus.UpdadeImage();
        }
    }

    /// <summary>
    /// 条件の見た目を置き換える
    /// </summary>
    /// <param name="beforeGo"></param>
    /// <param name="afterGo"></param>
    private void updateCondition(GameObject beforeGo, GameObject afterGo)
    {
        if(null != beforeGo)
        {
            Image beforeImage = beforeGo.GetComponent<Image>();
            beforeImage.color = getColorFromHex(BEFORE_COLOR_FOR_CONDITION);
        }

        // afterGo is the tapped button or the button of the current condition.
        Image afterImage = afterGo.GetComponent<Image>();
        afterImage.color = getColorFromHex(AFTER_COLOR_FOR_CONDITION);
    }

    /// <summary>
    /// コンテンツを生成する
    /// </summary>
    private void addContent()
    {
        // The old nodes are destroyed before new ones are made, so the list only holds the entries
        // for the current tab.
        foreach (Transform child in parentOfContentForItem.transform)
        {
            Destroy(child.gameObject);
        }

        int count = 0;
        // The count is fixed per tab: All gives 50, Weapon 23 and Protector 6. Any other tab
        // leaves it at 0, and the list stays empty.
        switch (currentBtn)
        {
            case EQUIP_BTN.ALL:
                count = 50;
                break;
            case EQUIP_BTN.WEAPON_ONLY:
                count = 23;
                break;
            case EQUIP_BTN.PROTECTOR_ONLY:
                count = 6;
                break;
        }

        for (int i = 0; i < count; i++)
        {
            GameObject node = (GameObject)Instantiate(contentNodeForItem_pre);
            // Assigning parent this way keeps the node's world position; its scale is then copied
            // from the parent's local scale.
            node.transform.parent = parentOfContentForItem.transform;
            node.transform.localScale = parentOfContentForItem.transform.localScale;
        }
        
        // The scrollbar appears from 15 entries up: Protector's 6 hides it, and Weapon's 23 shows
        // it.
        if(count < 15)
        {
            scrollbar.SetActive(false);
        }
        else
        {
            scrollbar.SetActive(true);
        }
        
        // The content position is reset through the component that init fetched.
        resetContent.ResetPosition();
    }

    /// <summary>
    /// タブのゲームオブジェクト一覧から現在のボタンを探し出し、取得する
    /// </summary>
    /// <returns></returns>
    private GameObject getBeforeBtnObject()
    {
        // The previous tab is found by name among the direct children of this object; NONE returns
        // null, which updateButton treats as nothing to reset.
        switch (currentBtn)
        {
            case EQUIP_BTN.DESCRIPTION:
                return base.gameObject.transform.FindChild(BTN_NAME_DESCRIPTION).gameObject;

            case EQUIP_BTN.CHANGE:
                return base.gameObject.transform.FindChild(BTN_NAME_CHANGE).gameObject;

            case EQUIP_BTN.ALL:
                return base.gameObject.transform.FindChild(BTN_NAME_ALL).gameObject;

            case EQUIP_BTN.WEAPON_ONLY:
                return base.gameObject.transform.FindChild(BTN_NAME_WEAPON).gameObject;

            case EQUIP_BTN.PROTECTOR_ONLY:
                return base.gameObject.transform.FindChild(BTN_NAME_PROTECTOR).gameObject;

            default:
                return null;
        }
    }

    /// <summary>
    /// ポップアップ内の条件のゲームオブジェクトを取得する
    /// </summary>
    /// <returns></returns>
    private GameObject getBeforeCondition()
    {
        // The search runs under parentOfConditionGroup; NONE and CONFIRM fall to default and
        // return null.
        switch (currentCondition)
        {
            case POPUP_SORT_CONDITION.RARE:
                return parentOfConditionGroup.transform.FindChild(BTN_NAME_RARE).gameObject;

            case POPUP_SORT_CONDITION.NEW:
                return parentOfConditionGroup.transform.FindChild(BTN_NAME_NEW).gameObject;

            case POPUP_SORT_CONDITION.GET:
                return parentOfConditionGroup.transform.FindChild(BTN_NAME_GET).gameObject;

            case POPUP_SORT_CONDITION.LIMIT_BREAK:
                return parentOfConditionGroup.transform.FindChild(BTN_NAME_LIMIT).gameObject;

            default:
                return null;
        }
    }

    /// <summary>
    /// 16進数で表記される値をColor32型の色に変換して返す
    /// </summary>
    /// <param name="hex">16進数で表記された文字列</param>
    /// <returns></returns>
    private Color getColorFromHex(string hex)
    {
        // The string is read as three two-character hex pairs, so "ce5073" gives 206, 80 and 115,
        // and alpha is always 255. A string shorter than six characters makes Substring throw, and
        // non-hex characters make Byte.Parse throw.
        byte r = System.Byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = System.Byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = System.Byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        
        return new Color32(r, g, b, 255);
    }

    /// <summary>
    /// ボタンのタイプ
    /// </summary>
    enum EQUIP_BTN
    {
        NONE,
        DESCRIPTION,
        CHANGE,
        ALL,
        WEAPON_ONLY,
        PROTECTOR_ONLY,
    }

    /// <summary>
    /// 条件
    /// </summary>
    enum POPUP_SORT_CONDITION
    {
        NONE,
        RARE,
        NEW,
        GET,
        LIMIT_BREAK,
        CONFIRM,
    }

    enum POPUP_SORT_TYPE
    {
        NONE = 0,
        TYPE_1 = 1,
        TYPE_2 = 2,
        TYPE_3 = 3,
        TYPE_4 = 4,
        TYPE_5 = 5,
        TYPE_6 = 6,
        TYPE_7 = 7,
        TYPE_8 = 8,
        TYPE_9 = 9,
    }
}
