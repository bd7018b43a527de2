/*
 * Builds the equipment list screen from master and user equipment data, then lets the player
 * filter, sort, inspect and equip or detach items. Start loads the icon asset bundle, and its
 * callback runs Init to create one node per non-"other" master row and wire the buttons. It then
 * runs SetInitCondition to pick the starting tab and type toggles, and begins a self-rescheduling
 * fade loop. Tab, confirm and sort buttons change shared state (currentCategory, sortType,
 * beforeSortType). The detail panel tracks the selection through equipmentDetail.currentId and
 * beforeId, which are positions in nodeList. Equip and detach send the new weapon/protector pair
 * to the server and update the UI in the success callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InitEquipmentList : MonoBehaviour
{
    /// <summary>
    /// Stat value that maps to a full gauge; GetPercentOfGauge divides by it.
    /// </summary>
    private const int EQUIPMENT_GAUGE_MAX = 9999;
    private const string NODE_PATH = "Prefabs/Equipment/ContentNode_item";
    private const string SPECIAL_ATTACK = "有";
    private const string NO_SPECIAL_ATTACK = "無";
    private const string TYPE_WEAPON = "weapon";
    private const string TYPE_PROTECT = "protect";
    private const string TYPE_ACCESSORY = "accessory";

    private const int SORT_TYPE_RARE = 1;
    private const int SORT_TYPE_NEW_ARRIVE = 2;
    private const int SORT_TYPE_LIMIT_BREAK = 3;
    private const int SORT_TYPE_LEVEL = 4;

    private const int EQUIP_TYPE_SWORD = 1;
    private const int EQUIP_TYPE_SPEAR = 2;
    private const int EQUIP_TYPE_GUN = 3;
    private const int EQUIP_TYPE_BOW = 4;
    private const int EQUIP_TYPE_STAFF = 5;
    private const int EQUIP_TYPE_HEAVY_ARMOR = 6;
    private const int EQUIP_TYPE_LIGHT_ARMOR = 7;
    private const int EQUIP_TYPE_ROBE = 8;

    private const string IMAGE_PATH_EQUIP_ICON_M = "new/Character/EquipmentIcon/cha_m";

    /// <summary>
    /// Each value is an index into equipmentTypeButtons and equals an equipment family id minus
    /// one, so SWORD (0) matches nodes whose equipmentType is 1. Values up to STAFF belong to the
    /// weapon tab, and HEAVY_ARMOR onward to the armor tab.
    /// </summary>
    public enum CONDITION_TYPE
    {
        SWORD = 0,
        SPEAR = 1,
        GUN = 2,
        BOW = 3,
        STAFF = 4,
        HEAVY_ARMOR = 5,
        LIGHT_ARMOR = 6,
        ROBE = 7
    }

    [SerializeField]
    private Transform parent;

    [SerializeField]
    private ControlEquipmentDetail equipmentDetail;

    [SerializeField]
    private ControlEquipment controlEquipment;

    /// <summary>
    /// Toggle indices collected by UpdateEquipmentListForType; a node stays visible when its
    /// equipmentType - 1 is in this list.
    /// </summary>
    private List<int> target = new List<int>();

    /// <summary>
    /// Index 0 is the placeholder icon for unknown or unowned items, and index 1 is the extra
    /// background used by the unknown detail view; Init fills both in that order.
    /// </summary>
    private List<Sprite> backgroundImageList = new List<Sprite>();

    private List<Sprite> equippedCharaImageListS = new List<Sprite>();

    /// <summary>
    /// Indexed by chara_info_id - 1; Init pads it with nulls so every user character's id has a
    /// slot.
    /// </summary>
    private List<Sprite> equippedCharaImageListL = new List<Sprite>();

    [SerializeField]
    private EquipmentCondition conditions;

    [SerializeField]
    private GameObject messageWindow;

    /// <summary>
    /// All but the last element are type filters in CONDITION_TYPE order. The last one is read only
    /// on tab 0, where it shows the whole list.
    /// </summary>
    [SerializeField]
    private ToggleStatus[] equipmentTypeButtons;

    [SerializeField]
    private Button[] sortButtons;

    [SerializeField]
    private Button confirmButton;

    [SerializeField]
    private Button equipButton;

    [SerializeField]
    private Button equipDetachButton;

    [SerializeField]
    private TabButton[] tabbuttons;

    [SerializeField]
    private ControlSubtitle header;

    /// <summary>
    /// Node order here matches sibling order under parent after SortNodeList, which also sets each
    /// node.index to its position so currentId and beforeId can index this list.
    /// </summary>
    private List<EquipmentNode> nodeList = new List<EquipmentNode>();
    private FriendMessageNode messageNode;

    /// <summary>
    /// sortType is the sort the player picked, and beforeSortType is the last one applied. A sort
    /// runs only when they differ, and the initial -1/-1 means no sort at first.
    /// </summary>
    private int sortType = -1;
    private int beforeSortType = -1;
    private int currentCategory = -1;
    /// <summary>
    /// Tells FadeEffect which phase runs next: true starts a fade-in on owned nodes, and false
    /// starts a fade-out.
    /// </summary>
    private bool isFadeIn = true;
    private int currentType = 0;

    /// <summary>
    /// Set in the load callback before Init runs, because AddEquipmentNodeToList loads owned
    /// equipment sprites from it.
    /// </summary>
    private AssetBundle equipmentIconAssetBundle = null;

    void Start()
    {
        // Each tab gets the other two as its group.
        tabbuttons[0].Init(false, new List<TabButton>() { tabbuttons[1], tabbuttons[2] });
        tabbuttons[1].Init(false, new List<TabButton>() { tabbuttons[0], tabbuttons[2] });
        tabbuttons[2].Init(false, new List<TabButton>() { tabbuttons[0], tabbuttons[1] });

        // Runs when the bundle is loaded. The bundle must be stored before Init builds the nodes,
        // and the node list must exist before SetInitCondition filters it. The first fade is
        // scheduled four seconds later.
        AssetBundleManager.LoadAssetBundleCallback loadCallback = delegate (AssetBundle ab)
        {
            AssetBundleUtility.debugAllNameLog(ab, "equip icon : ");
            this.equipmentIconAssetBundle = ab;

            Init();
            SetInitCondition();
            Invoke("FadeEffect", 4.0f);
            return true;
        };
        AssetBundleManager.instance.loadAssetBundle(loadCallback, AssetBundleManager.ResourceType.EQUIP_ICON);
    }

    /// <summary>
    /// Alternates between starting a fade-in (alpha from 0) and a fade-out (alpha from 1) on nodes
    /// the player owns, then schedules itself again every four seconds, so the loop runs until
    /// CancelInvoke stops it. Unowned nodes are never touched.
    /// </summary>
    private void FadeEffect()
    {
        if (isFadeIn)
        {
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (!nodeList[i].AlreadyHave)
                {
                    continue;
                }
                nodeList[i].IsFadeIn = true;
                nodeList[i].Alpha = 0;
            }
            isFadeIn = false;
        }
        else
        {
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (!nodeList[i].AlreadyHave)
                {
                    continue;
                }
                nodeList[i].IsFadeOut = true;
                nodeList[i].Alpha = 1;
            }
            isFadeIn = true;
        }
        Invoke("FadeEffect", 4.0f);
    }

    /// <summary>
    /// Restarts the fade loop from a clean state. It cancels the pending call first so two loops
    /// never run together, zeroes the alpha of owned nodes, then calls FadeEffect right away, which
    /// starts a fade-in and schedules the next phase.
    /// </summary>
    private void ResetFadeEffect()
    {
        CancelInvoke("FadeEffect");
        this.isFadeIn = true;
        for (int i = 0; i < nodeList.Count; i++)
        {
            if (!nodeList[i].AlreadyHave)
            {
                continue;
            }
            nodeList[i].Alpha = 0.0f;
            nodeList[i].IsFadeIn = false;
            nodeList[i].IsFadeOut = false;
            nodeList[i].UpdateAlpha(0.0f);
        }
        FadeEffect();
    }

    /// <summary>
    /// In the album scene, every tab is shown and the list is unfiltered. Otherwise the saved
    /// organize type chooses the weapon tab (1) or the armor tab (anything else). Only the toggles
    /// whose family the target character's job can wear are switched, and then the type filter is
    /// applied.
    /// </summary>
    private void SetInitCondition()
    {
        if (MonoSingleton<SceneManager>.instance.IsAlbumScene())
        {
            UpdateEquipmentListForCategory(0);
            tabbuttons[0].gameObject.SetActive(true);
            tabbuttons[0].SetButtonStatus(true);
            tabbuttons[1].gameObject.SetActive(true);
            tabbuttons[2].gameObject.SetActive(true);
            return;
        }

        int tagWeapon = 1;
        // PlayerPrefs.GetInt returns 0 when the key is missing, so a missing type falls into the
        // armor branch.
        int type = (int)PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_EQUIP_ORGANIZE_TYPE);
        int targetCharaDataId = (int)PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_EQUIP_ORGANIZE_TARGET_DATA_ID);
        DBRecord.trnUserChara targetUserChara = WebApiUtility.getTrnUserChara_DataId(targetCharaDataId);
        DBRecord.trnUserJob targetUserJob = WebApiUtility.getTrnUserJob_InfoId(targetUserChara.job_info_id, targetCharaDataId);
        DBRecord.mstJob targetMstJob = WebApiUtility.getMstJob(targetUserJob.job_info_id);
        
        if (tagWeapon == type)
        {
            tabbuttons[1].gameObject.SetActive(true);
            // The tab status must be set before UpdateEquipmentListForType, because GetEnableTab
            // reads it to decide which toggles count.
            tabbuttons[1].SetButtonStatus(true);
            UpdateEquipmentListForCategory(1);
            // Walks SWORD through STAFF (0 to 4); i + 1 is the family id passed to isEquipOk.
            for (int i = 0; i < (int)CONDITION_TYPE.HEAVY_ARMOR; i++)
            {
                if (TrnUserDataUtility.isEquipOk(targetMstJob.wear_select, i + 1))
                {
                    controlEquipment.updateType(GetToggleObject((CONDITION_TYPE)i));
                }
            }
            UpdateEquipmentListForType();
        }
        else
        {
            tabbuttons[2].gameObject.SetActive(true);
            tabbuttons[2].SetButtonStatus(true);
            UpdateEquipmentListForCategory(2);
            // Walks HEAVY_ARMOR through ROBE (5 to 7), again passing i + 1 as the family id.
            for (int i = (int)CONDITION_TYPE.HEAVY_ARMOR; i < (int)CONDITION_TYPE.ROBE + 1; i++)
            {
                if (TrnUserDataUtility.isEquipOk(targetMstJob.wear_select, i + 1))
                {
                    controlEquipment.updateType(GetToggleObject((CONDITION_TYPE)i));
                }
            }
            UpdateEquipmentListForType();
        }
    }

    private GameObject GetToggleObject(CONDITION_TYPE type)
    {
        return equipmentTypeButtons[(int)type].gameObject;
    }

    /// <summary>
    /// Fills the detail panel from an owned node. Selecting the same node again returns early, so
    /// the frame highlight is not toggled twice. After filling the panel, it records the previous
    /// and new selection and moves the highlight.
    /// </summary>
    private void ShowEquipmentDetail(EquipmentNode node)
    {
        // Init first
        if (!equipmentDetail.equipmentDesc.gameObject.activeSelf)
        {
            equipmentDetail.Init(true);
        }

        if (equipmentDetail.currentId == node.index)
        {
            return;
        }

        equipmentDetail.equipmentImage.sprite = node.equipmentImage.sprite;
        // The type icon path is built from the node's family id (equipmentType).
        equipmentDetail.equipmentType.sprite = UnityEngine.Resources.Load<Sprite>(TrnUserDataUtility.generateEquipTypeIconPath_SmallBlack(node.equipmentType));
        equipmentDetail.backgroundImage.gameObject.SetActive(false);
        equipmentDetail.equipmentDesc.text = node.description;
        equipmentDetail.limitBreak.text = node.limitBreak.text;
        equipmentDetail.equipmentLevel.text = node.equipmentLv.text;
        equipmentDetail.equipmentName.text = node.equipmentName;
        equipmentDetail.mstId = node.MstId;
        equipmentDetail.skillName.text = node.equipmentSkillName;
        equipmentDetail.specialAttack.text = node.specialAttack;

        // Gauges are filled as a fraction of EQUIPMENT_GAUGE_MAX, while the labels show the raw
        // stat.
        equipmentDetail.normalGauges[0].fillAmount = GetPercentOfGauge(node.attack);
        equipmentDetail.normalGauges[1].fillAmount = GetPercentOfGauge(node.defense);
        equipmentDetail.normalGauges[2].fillAmount = GetPercentOfGauge(node.speed);
        equipmentDetail.normalGauges[3].fillAmount = GetPercentOfGauge(node.search);

        equipmentDetail.gaugeValues[0].text = node.attack.ToString();
        equipmentDetail.gaugeValues[1].text = node.defense.ToString();
        equipmentDetail.gaugeValues[2].text = node.speed.ToString();
        equipmentDetail.gaugeValues[3].text = node.search.ToString();

        //装着チェック
        if (0 != node.equippedCharaId)
        {
            // Looks up the wearer's chara_info_id through its data id and uses it minus one as the
            // portrait index.
            equipmentDetail.equippedCharaImage.sprite = equippedCharaImageListL[WebApiUtility.getTrnUserChara_DataId(node.equippedCharaId).chara_info_id - 1];
            equipmentDetail.equippedCharaImage.transform.parent.gameObject.SetActive(true);
            // Equip and detach buttons are swapped only outside the album scene; in the album the
            // equip button is hidden by Init.
            if (!MonoSingleton<SceneManager>.instance.IsAlbumScene())
            {
                equipButton.gameObject.SetActive(false);
                equipDetachButton.gameObject.SetActive(true);
            }
        }
        else
        {
            equipmentDetail.equippedCharaImage.transform.parent.gameObject.SetActive(false);
            if (!MonoSingleton<SceneManager>.instance.IsAlbumScene())
            {
                equipButton.gameObject.SetActive(true);
                equipDetachButton.gameObject.SetActive(false);
            }
        }

        // The order matters: beforeId must take the old currentId before it is overwritten, so
        // ChangeEquipmentFrame can clear the old highlight.
        equipmentDetail.beforeId = equipmentDetail.currentId;
        equipmentDetail.currentId = node.index;

        ChangeEquipmentFrame(node);
    }

    /// <summary>
    /// Same selection flow as ShowEquipmentDetail, for nodes whose user record has limit_num 0.
    /// Name, text, stats and limit break are masked, and only the level label and master id are
    /// copied, so equip still works on the master id.
    /// </summary>
    private void ShowEquipmentDetaiUnknown(EquipmentNode node)
    {
        // Init first
        if (!equipmentDetail.equipmentDesc.gameObject.activeSelf)
        {
            equipmentDetail.Init(true);
        }

        if (equipmentDetail.currentId == node.index)
        {
            return;
        }

        equipmentDetail.equippedCharaImage.transform.parent.gameObject.SetActive(false);

        equipmentDetail.equipmentImage.sprite = backgroundImageList[0];
        equipmentDetail.backgroundImage.gameObject.SetActive(true);
        equipmentDetail.backgroundImage.sprite = backgroundImageList[1];
        equipmentDetail.equipmentDesc.text = "?????";
        equipmentDetail.limitBreak.text = "??/??";
        equipmentDetail.equipmentLevel.text = node.equipmentLv.text;
        equipmentDetail.equipmentName.text = "?????";
        equipmentDetail.mstId = node.MstId;
        equipmentDetail.skillName.text = "?????";
        equipmentDetail.specialAttack.text = "?????";

        equipmentDetail.normalGauges[0].fillAmount = 0;
        equipmentDetail.normalGauges[1].fillAmount = 0;
        equipmentDetail.normalGauges[2].fillAmount = 0;
        equipmentDetail.normalGauges[3].fillAmount = 0;

        equipmentDetail.gaugeValues[0].text = "???";
        equipmentDetail.gaugeValues[1].text = "???";
        equipmentDetail.gaugeValues[2].text = "???";
        equipmentDetail.gaugeValues[3].text = "???";

        equipmentDetail.beforeId = equipmentDetail.currentId;
        equipmentDetail.currentId = node.index;

        ChangeEquipmentFrame(node);
    }

    /// <summary>
    /// Example: 2500 / 9999 gives about 0.25. Values above 9999 give more than 1, which
    /// Image.fillAmount clamps to 1.
    /// </summary>
    private float GetPercentOfGauge(int value)
    {
        return value / (float)EQUIPMENT_GAUGE_MAX;
    }

    /// <summary>
    /// Highlights the new node and clears the one at beforeId. A beforeId of -1 means nothing was
    /// selected before, for example right after SetInActiveOfSelectedImage.
    /// </summary>
    private void ChangeEquipmentFrame(EquipmentNode node)
    {
        node.SetActiveOfSelectedImage(true);
        var beforeIndex = equipmentDetail.beforeId;
        if (-1 == beforeIndex)
        {
            return;
        }

        nodeList[beforeIndex].SetActiveOfSelectedImage(false);
    }

    /// <summary>
    /// Category 0 shows every node. Other categories show all nodes and then hide those whose
    /// category differs. Calling it again with the current category does nothing, so a repeated tab
    /// press keeps the current visibility.
    /// </summary>
    private void UpdateEquipmentListForCategory(int category = 0)
    {
        if (currentCategory == category)
        {
            return;
        }

        if (0 == category)
        {
            ResetList();
        }
        else
        {
            ResetList();
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (category != nodeList[i].category)
                {
                    nodeList[i].gameObject.SetActive(false);
                }
            }
        }

        currentCategory = category;
    }

    private void ResetList(bool isOn = true)
    {
        for (int i = 0; i < nodeList.Count; i++)
        {
            nodeList[i].gameObject.SetActive(isOn);
        }
    }

    /// <summary>
    /// Returns the index of the first tab whose status is on, or -1 if none is.
    /// </summary>
    private int GetEnableTab()
    {
        for (int i = 0; i < tabbuttons.Length; i++)
        {
            if (tabbuttons[i].GetButtonStatus())
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Applies the type toggles to visibility and runs a pending sort. Toggles outside the active
    /// tab's range are ignored: on tab 1 indices above STAFF are skipped, and on tab 2 indices up
    /// to STAFF are skipped. If no usable toggle is on, visibility is left as it was. Example: on
    /// tab 1 with only the SPEAR toggle on, target is [1] and only nodes with equipmentType 2 stay
    /// visible.
    /// </summary>
    private void UpdateEquipmentListForType()
    {
        int enableTab = GetEnableTab();
        if (0 == enableTab && equipmentTypeButtons[equipmentTypeButtons.Length - 1].GetValue())
        {
            ResetList();
            if (beforeSortType != sortType)
            {
                SortNodeList();
            }
            return;
        }

        target.Clear();

        for (int i = 0; i < equipmentTypeButtons.Length - 1; i++)
        {
            if (equipmentTypeButtons[i].GetValue())
            {
                // 武器型式リスト
                if (1 == enableTab && i > (int)CONDITION_TYPE.STAFF)
                {
                    continue;
                }

                // 防具型式リスト
                if (2 == enableTab && i <= (int)CONDITION_TYPE.STAFF)
                {
                    continue;
                }

                target.Add(i);
            }
        }

        if (0 == target.Count)
        {
            if (beforeSortType != sortType)
            {
                SortNodeList();
            }
            return;
        }

        // Hides everything first so only nodes matching a target type end up visible. The match is
        // on equipment type alone, not on category.
        ResetList(false);
        for (int i = 0; i < nodeList.Count; i++)
        {
            for (int j = 0; j < target.Count; j++)
            {
                if ((nodeList[i].equipmentType - 1) == target[j])
                {
                    nodeList[i].gameObject.SetActive(true);
                    break;
                }
            }
        }

        // Both branches drop the current selection, because SortNodeList also calls
        // SetInActiveOfSelectedImage.
        if (beforeSortType != sortType)
        {
            SortNodeList();
        }
        else
        {
            SetInActiveOfSelectedImage();
        }
    }

    /// <summary>
    /// Clears the highlight and hides the detail panel. The -1 check avoids indexing nodeList when
    /// nothing is selected.
    /// </summary>
    private void SetInActiveOfSelectedImage()
    {
        if (-1 != equipmentDetail.currentId)
        {
            nodeList[equipmentDetail.currentId].SetActiveOfSelectedImage(false);
            equipmentDetail.currentId = -1;
            equipmentDetail.Init(false);
        }
    }

    /// <summary>
    /// The selection is dropped first because sorting changes list positions, and currentId would
    /// then point at another node. Rarity, limit break and level sort descending through b - a.
    /// New-arrival sorts by originIndex ascending and then reverses, so higher master rows come
    /// first. List.Sort is not stable, so equal keys may change order. The loop then aligns sibling
    /// order and node.index with list position.
    /// </summary>
    private void SortNodeList()
    {
        SetInActiveOfSelectedImage();

        switch (sortType)
        {
            case SORT_TYPE_RARE:
                nodeList.Sort(delegate (EquipmentNode a, EquipmentNode b)
                {
                    return b.rarity - a.rarity;
                });
                break;
            case SORT_TYPE_NEW_ARRIVE:
                nodeList.Sort(delegate (EquipmentNode a, EquipmentNode b)
                {
                    return a.originIndex - b.originIndex;
                });
                nodeList.Reverse();
                break;
            case SORT_TYPE_LIMIT_BREAK:
                nodeList.Sort(delegate (EquipmentNode a, EquipmentNode b)
                {
                    return b.limitBreakNum - a.limitBreakNum;
                });
                break;
            case SORT_TYPE_LEVEL:
                nodeList.Sort(delegate (EquipmentNode a, EquipmentNode b)
                {
                    return b.equipmentLevel - a.equipmentLevel;
                });
                break;
        }

        for (int i = 0; i < nodeList.Count; i++)
        {
            nodeList[i].transform.parent = parent;
            nodeList[i].transform.SetSiblingIndex(i);
            nodeList[i].index = i;
        }
        // Marks this sort as applied, so later confirms skip re-sorting until another sort button
        // is pressed.
        beforeSortType = sortType;
    }

    private void Init()
    {
        // Order matters: backgroundImageList[0] and [1] are read by index elsewhere.
        string[] paths = { "new/Still/ic_still_blank", "new/Equipment/icon_6" };

        for (int i = 0; i < paths.Length; i++)
        {
            backgroundImageList.Add(Resources.Load<Sprite>(paths[i]));
        }

        var userCharaList = WebApi.GI().trnUserTable.trn_user_chara;
        foreach (var userChara in userCharaList)
        {
            // Pads with nulls so index chara_info_id - 1 exists. Example: with an empty list and
            // id 3, three nulls are added, and slot 2 then gets the path ending in "03", because
            // {0:00} pads to two digits (12 stays "12").
            while (equippedCharaImageListL.Count < userChara.chara_info_id)
            {
                equippedCharaImageListL.Add(null);
            }
            equippedCharaImageListL[userChara.chara_info_id - 1] = Resources.Load<Sprite>(
                IMAGE_PATH_EQUIP_ICON_M + string.Format("{0:00}", userChara.chara_info_id));
        }

        // One node per master equipment row, in master order; AddEquipmentNodeToList skips "other"
        // rows.
        var listLength = WebApi.GI().masterDataTable.mst_equip.Length;
        for (var index = 0; index < listLength; index++)
        {
            AddEquipmentNodeToList(index);
        }

        // Each tab switches the category filter and restarts the fade, so newly shown nodes start
        // in step.
        tabbuttons[0].SetEvent(delegate ()
        {
            UpdateEquipmentListForCategory(0);
            ResetFadeEffect();
        });

        tabbuttons[1].SetEvent(delegate ()
        {
            UpdateEquipmentListForCategory(1);
            ResetFadeEffect();
        });

        tabbuttons[2].SetEvent(delegate ()
        {
            UpdateEquipmentListForCategory(2);
            ResetFadeEffect();
        });

        // Type toggles and sort choices take effect only here: the sort buttons just store
        // sortType, and confirm applies the filter and any pending sort.
        confirmButton.onClick.AddListener(delegate ()
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            UpdateEquipmentListForType();
            ResetFadeEffect();
        });

        sortButtons[0].onClick.AddListener(delegate ()
        {
            SetSortType(SORT_TYPE_RARE);
        });

        sortButtons[1].onClick.AddListener(delegate ()
        {
            SetSortType(SORT_TYPE_NEW_ARRIVE);
        });

        sortButtons[2].onClick.AddListener(delegate ()
        {
            SetSortType(SORT_TYPE_LIMIT_BREAK);
        });

        sortButtons[3].onClick.AddListener(delegate ()
        {
            SetSortType(SORT_TYPE_LEVEL);
        });

        // Equip and detach are wired only outside the album scene; the album is view-only and
        // hides the equip button.
        if (!MonoSingleton<SceneManager>.instance.IsAlbumScene())
        {
            header.ChangeTitle("装備編成");
            equipButton.onClick.AddListener(delegate ()
            {
                MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                EquipButtonListener();
            });
            equipDetachButton.onClick.AddListener(delegate ()
            {
                MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                DetachButtonListener();
            });
        }
        else
        {
            equipButton.gameObject.SetActive(false);
        }

        // No node selected yet; ShowEquipmentDetail and SetInActiveOfSelectedImage rely on -1
        // meaning this.
        equipmentDetail.currentId = -1;
    }

    /// <summary>
    /// 装着ボタンリスナー
    /// </summary>
    private void EquipButtonListener()
    {
        // Checks again that the selected item's category matches the organize type and returns
        // silently if not. IsCanEquip has already shown the message before the detail could open.
        int category = (int)PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_EQUIP_ORGANIZE_TYPE);
        int equipmentMstId = equipmentDetail.mstId;
        DBRecord.mstEquip selectEquip = WebApiUtility.getMstEquip(equipmentMstId);
        DBRecord.mstEquipFamily selectEquipFamily = WebApiUtility.getMstEquipFamily(selectEquip.equip_family_info_id);
        if (category != selectEquipFamily.equip_category_id)
        {
            return;
        }

        int targetCharaDataId = (int)PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_EQUIP_ORGANIZE_TARGET_DATA_ID);
        DBRecord.trnUserChara targetUserChara = WebApiUtility.getTrnUserChara_DataId(targetCharaDataId);
        DBRecord.trnUserJob targetUserJob = WebApiUtility.getTrnUserJob_InfoId(targetUserChara.job_info_id, targetCharaDataId);
        // Looks up the user's equipment record by the master id; its id is the value sent as the
        // new equip id.
        DBRecord.trnUserEquip selectEquipment = WebApiUtility.getTrnUserEquip_InfoId(equipmentMstId);
        DBRecord.mstJob targetMstJob = WebApiUtility.getMstJob(targetUserJob.job_info_id);

        if (TrnUserDataUtility.isEquipOk(targetMstJob.wear_select, selectEquip.equip_family_info_id))
        {
            // Starts from the job's current pair and replaces only the slot being organized, so
            // the other slot keeps its item. Example: organizing weapons with a current pair (10,
            // 20) and selected record 35 sends (35, 20).
            var equipmentWeaponDataId = targetUserJob.equip_did_wpn;
            var equipmentProtectorDataId = targetUserJob.equip_did_prt;
            if (1 == category)
            {
                // 武器TRN
                equipmentWeaponDataId = selectEquipment.id;
            }
            else
            {
                // 防具TRN
                equipmentProtectorDataId = selectEquipment.id;
            }

            // On success, the organize keys are deleted and the previous scene is restored, so the
            // target selection does not carry over.
            WebApi.GI().Equip_changeEquip(delegate ()
            {
                PlayerPrefs.DeleteKey(PlayerPrefsUtility.PLAYER_PREFS_EQUIP_ORGANIZE_TYPE);
                PlayerPrefs.DeleteKey(PlayerPrefsUtility.PLAYER_PREFS_EQUIP_ORGANIZE_TARGET_DATA_ID);
                MonoSingleton<SceneManager>.instance.sceneBack();
            }, targetUserChara.id, equipmentWeaponDataId, equipmentProtectorDataId);
        }
    }

    /// <summary>
    /// 外すボタンリスナー
    /// </summary>
    private void DetachButtonListener()
    {
        int targetCharaDataId = 0;
        int wpnTrnUserEquipId = 0;      // 武器ID
        int prtTrnUserEquipId = 0;      // 防具ID

        // Acts on the node at currentId and on the character wearing it, which is taken from the
        // node, not from the organize prefs.
        EquipmentNode selected = nodeList[equipmentDetail.currentId];
        targetCharaDataId = selected.equippedCharaId;
        DBRecord.trnUserChara targetUserChara = WebApiUtility.getTrnUserChara_DataId(targetCharaDataId);
        DBRecord.trnUserJob targetUserJob = WebApiUtility.getTrnUserJob_InfoId(targetUserChara.job_info_id, targetUserChara.id);

        // Sends 0 for the detached slot and keeps the other slot's current id. A category other
        // than 1 or 2 leaves both values at 0.
        if (1 == selected.category)
        {
            wpnTrnUserEquipId = 0;              // 武器
            prtTrnUserEquipId = targetUserJob.equip_did_prt; // 防具
        }
        else if (2 == selected.category)
        {
            wpnTrnUserEquipId = targetUserJob.equip_did_wpn; // 武器
            prtTrnUserEquipId = 0;              // 防具
        }

        // UI changes wait for the server success callback. They clear the wearer on the node and
        // panel, and swap back to the equip button.
        WebApi.GI().Equip_changeEquip(delegate 
        {
            selected.equippedCharaId = 0;
            selected.equippedCharaImage.gameObject.SetActive(false);
            selected.equipmentTextImage.gameObject.SetActive(false);
            equipmentDetail.equippedCharaImage.transform.parent.gameObject.SetActive(false);
            equipButton.gameObject.SetActive(true);
            equipDetachButton.gameObject.SetActive(false);
        }, targetCharaDataId, wpnTrnUserEquipId, prtTrnUserEquipId);
    }

    /// <summary>
    /// Only records the choice; UpdateEquipmentListForType applies it when beforeSortType differs.
    /// </summary>
    private void SetSortType(int sortType)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        this.sortType = sortType;
    }

    /// <summary>
    /// Creates one node for a master row in one of three states. A user record with limit_num 0
    /// gets a masked but clickable node. A record with a higher limit_num gets a fully filled node.
    /// No record gets a placeholder with the button disabled. "other" rows get no node, so list
    /// positions can differ from master indices.
    /// </summary>
    private void AddEquipmentNodeToList(int index)
    {
        var mstEquip = WebApi.GI().masterDataTable.mst_equip[index];
        if ("other" == mstEquip.equipment_type)
        {
            return;
        }

        var userEquip = WebApiUtility.getTrnUserEquip_InfoId(mstEquip.id);
        var go = (GameObject)Instantiate(Resources.Load(NODE_PATH));
        var transform = go.transform;
        transform.SetParent(parent);
        // Copies the parent's scale onto the new node.
        transform.localScale = parent.localScale;
        EquipmentNode node = go.GetComponent<EquipmentNode>();

        if (userEquip != null)
        {
            if (0 == userEquip.limit_num)
            {
                node.AlreadyHave = false;
                node.equipmentImage.sprite = backgroundImageList[0];
                    
                node.limitBreak.transform.parent.gameObject.SetActive(false);
                node.button.enabled = true;
                node.MstId = userEquip.equip_info_id;

                var maxLv = mstEquip.max_lv;
                // Shows "MAX" at the master max level, otherwise "+level", for example "+7".
                if (maxLv == userEquip.equipment_lv)
                {
                    node.equipmentLv.text = "MAX";
                }
                else
                {
                    node.equipmentLv.text = "+" + userEquip.equipment_lv;
                }

                // Outside the album, the detail opens only when IsCanEquip allows it, and
                // IsCanEquip shows the reason when it doesn't. In the album it always opens.
                node.button.onClick.AddListener(new UnityEngine.Events.UnityAction(() => {
                    MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                    if (!MonoSingleton<SceneManager>.instance.IsAlbumScene()) {
                        if (IsCanEquip(node)) {
                            ShowEquipmentDetaiUnknown(node);
                        }
                    }
                    else {
                        ShowEquipmentDetaiUnknown(node);
                    }
                }));

                // index and originIndex start as the master row index; originIndex is kept for the
                // new-arrival sort.
                node.index = index;
                node.originIndex = index;
                nodeList.Add(node);
                return;
            }

            node.AlreadyHave = true;
            var rarity = mstEquip.equip_rarity_info_id;
            var equippedChara = userEquip.use_chara_data_id;
            var equipmentLevel = userEquip.equipment_lv;
            var maxMstLv = mstEquip.max_lv;
            var limitBreak = userEquip.limit_num;
            var limitBreakMax = mstEquip.limit_max;
            node.MstId = userEquip.equip_info_id;
            node.equipmentName = mstEquip.name;
            node.description = mstEquip.text;
            var skillId = mstEquip.skill_info_id;

            // A nonzero special effect number marks the node with the special attack text and the
            // attack-up icon.
            if (0 == mstEquip.mst_special_effect_no) {
                node.specialAttack = NO_SPECIAL_ATTACK;
            }
            else {
                node.specialAttack = SPECIAL_ATTACK;
                node.attackUpImage.gameObject.SetActive(true);
            }

            if (0 == skillId) {
                node.equipmentSkillName = "スキル無し";
            }
            else {
                node.equipmentSkillName = TrnUserDataUtility.ConvertEquipmentEffectText(mstEquip.id);
            }

            // Requires equipmentIconAssetBundle to be set, which Start's callback does before
            // Init.
            node.equipmentImage.sprite = this.equipmentIconAssetBundle.Load(mstEquip.image_id, typeof(Sprite)) as Sprite;
            node.equipmentType = mstEquip.equip_family_info_id;
            node.rarity = rarity;
            node.limitBreakNum = limitBreak;
            node.equipmentLevel = equipmentLevel;
            node.index = index;
            node.originIndex = index;

            // A nonzero use_chara_data_id means a character wears this item; its portrait comes
            // from the padded list by chara_info_id - 1.
            if (0 != equippedChara)
            {
                node.equippedCharaImage.sprite = equippedCharaImageListL[
                    WebApiUtility.getTrnUserChara_DataId(equippedChara).chara_info_id - 1];

                node.equippedCharaImage.gameObject.SetActive(true);
                node.equippedCharaId = equippedChara;
                node.equipmentTextImage.gameObject.SetActive(true);
            }
            else
            {
                node.equippedCharaId = 0;
            }

            if (maxMstLv == equipmentLevel)
            {
                node.equipmentLv.text = "MAX";
            }
            else
            {
                node.equipmentLv.text = "+" + equipmentLevel;
            }

            // GetNormalValue returns the user record's current value.
            node.attack = GetNormalValue(mstEquip.attack, userEquip.attack);
            node.defense = GetNormalValue(mstEquip.defense, userEquip.defense);
            node.speed = GetNormalValue(mstEquip.speed, userEquip.speed);
            node.search = GetNormalValue(mstEquip.search, userEquip.search);
            node.button.onClick.AddListener(new UnityEngine.Events.UnityAction(() => {
                MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                if (!MonoSingleton<SceneManager>.instance.IsAlbumScene()) {
                    if (IsCanEquip(node)) {
                        ShowEquipmentDetail(node);
                    }
                }
                else {
                    ShowEquipmentDetail(node);
                }
             }));
            // Shown as current over max, for example "2/5".
            node.limitBreak.text = limitBreak + "/" + limitBreakMax;

            // Only owned nodes get a category from the type string; the other two states leave it
            // unset here.
            node.category = GetCategory(mstEquip.type);
        }
        else
        {
            node.AlreadyHave = false;
            node.equipmentImage.sprite = backgroundImageList[0];
            
            node.equipmentLv.transform.parent.gameObject.SetActive(false);
            node.limitBreak.transform.parent.gameObject.SetActive(false);
            node.button.enabled = false;
        }
        nodeList.Add(node);
    }

    /// <summary>
    /// Allows selection only when the item's family category matches the saved organize type and
    /// the target character's job can wear the family. Each failure shows its message and returns
    /// false. The message component is fetched once and cached in messageNode.
    /// </summary>
    private bool IsCanEquip(EquipmentNode node) {
        int category = (int)PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_EQUIP_ORGANIZE_TYPE);
        int equipmentMstId = node.MstId;
        DBRecord.mstEquip selectEquip = WebApiUtility.getMstEquip(equipmentMstId);
        DBRecord.mstEquipFamily selectEquipFamily = WebApiUtility.getMstEquipFamily(selectEquip.equip_family_info_id);
        if (category != selectEquipFamily.equip_category_id) {
            if (messageNode == null) {
                messageNode = messageWindow.GetComponent<FriendMessageNode>();
            }
            // The mismatch message depends on what is being organized: category 1 gets the weapon
            // message, and anything else gets the protector message.
            if (category == 1) {
                messageNode.SetMessage(FriendMessageNode.TAB_TYPE.INCORRECT_EQUIPMENT_WEAPON);
            }
            else {
                messageNode.SetMessage(FriendMessageNode.TAB_TYPE.INCORRECT_EQUIPMENT_PROTECTOR);
            }
            messageWindow.SetActive(true);
            return false;
        }

        int targetCharaDataId = (int)PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_EQUIP_ORGANIZE_TARGET_DATA_ID);
        DBRecord.trnUserChara targetUserChara = WebApiUtility.getTrnUserChara_DataId(targetCharaDataId);
        DBRecord.trnUserJob targetUserJob = WebApiUtility.getTrnUserJob_InfoId(targetUserChara.job_info_id, targetCharaDataId);
        DBRecord.trnUserEquip selectEquipment = WebApiUtility.getTrnUserEquip_InfoId(node.MstId);
        DBRecord.mstJob targetMstJob = WebApiUtility.getMstJob(targetUserJob.job_info_id);

        if (!TrnUserDataUtility.isEquipOk(targetMstJob.wear_select, selectEquip.equip_family_info_id)) {
            if (messageNode == null) {
                messageNode = messageWindow.GetComponent<FriendMessageNode>();
            }
            messageNode.SetMessage(FriendMessageNode.TAB_TYPE.INCORRECT_EQUIPMENT_JOB);
            messageWindow.SetActive(true);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reduces to currentValue, for example (100, 130) gives 100 + 30 = 130.
    /// </summary>
    private int GetNormalValue(int originValue, int currentValue)
    {
        return originValue + (currentValue - originValue);
    }

    /// <summary>
    /// Maps the master type string to the category used by the tabs: weapon 1, protect 2, accessory
    /// 3, and anything else 0.
    /// </summary>
    private int GetCategory(string type)
    {
        switch (type)
        {
            case TYPE_WEAPON:
                return 1;
            case TYPE_PROTECT:
                return 2;
            case TYPE_ACCESSORY:
                return 3;
        }
        return 0;
    }
}
