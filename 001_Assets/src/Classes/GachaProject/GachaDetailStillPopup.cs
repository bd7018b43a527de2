/*
 * Fills a still-type lineup panel with two percentage labels, one for rarity 1 and one shared by
 * all other rarities, plus a scrolling grid of still icons. setSelectGachaList first destroys the
 * existing nodes. For each id it instantiates a node prefab loaded lazily from Resources, shows a
 * blank placeholder sprite, and starts a coroutine that loads the real icon after a delay that
 * grows with the node's position. Clicking a node's image passes its id to the detail viewer. On
 * disable the placeholder is unloaded and the prefab reference is cleared, so the next fill loads
 * both again.
 */
using System.Collections;
using System.Collections.Generic;
using DBRecord;
using UnityEngine;
using UnityEngine.UI;

public class GachaDetailStillPopup : MonoBehaviour
{
    [SerializeField]
    private Text m_holoPercent;

    [SerializeField]
    private Text m_normalPercent;

    [SerializeField]
    private GachaDecorateSymbol m_campaignSymbol;

    [SerializeField]
    private GameObject m_scrollContent;

    [SerializeField]
    private StillDetailViewer m_detail;

    [SerializeField]
    private float m_loadDelay = 0.01f;

    static readonly string NODE_PREFAB_PATH = "Prefabs/Still/ContentNode_Still";
    private GameObject m_prefabInstance;

    private Sprite m_noLoadImage;

    private void OnDisable()
    {
        if (null != this.m_prefabInstance)
        {
            Resources.UnloadAsset(this.m_noLoadImage);
        }
        this.m_prefabInstance = null;
    }

    public void setSelectGachaList(GachaDetailParam param, int rate)
    {
        this.removeContentChildAll();

        foreach (var gachaRarity in param.gacha_list)
        {
            foreach (var rarityList in gachaRarity.rarity_list)
            {
                if (1 == rarityList.rarity)
                {
                    // Each entry overwrites its label, so the last rarity-1 entry and the last
                    // entry of any other rarity decide what is shown.
                    this.setRarity(ref this.m_normalPercent, false, rate, rarityList.rate, rarityList.rate2, rarityList.rate3);
                }
                else
                {
                    this.setRarity(ref this.m_holoPercent, true, rate, rarityList.rate, rarityList.rate2, rarityList.rate3);
                }

                if (null == rarityList.id_list)
                    continue;

                foreach (var stillId in rarityList.id_list)
                {
                    this.addContent(stillId);
                }
            }
        }
    }

    private void setRarity(ref Text text, bool isHoro, int rate, int rate1, int rate2, int rate3)
    {
        // The red highlight goes only on the label for rarities other than 1, and only for tier 2
        // or 3.
        var magnification = 1 < rate;

        switch (rate)
        {
            case 1:
                text.text = rate1.ToString();
                break;
            case 2:
                text.text = rate2.ToString();
                break;
            case 3:
                text.text = rate3.ToString();
                break;
        }

        text.text += "%";

        if (isHoro && magnification)
        {
            text.text = "<color=red>" + text.text + "</color>";
        }
    }

    private void addContent(int mstStillId)
    {
        var mstStill = WebApiUtility.getMstStill(mstStillId);
        // An id without a master record produces no node.
        if (null == mstStill)
            return;

        // プレハブインスタンス生成
        if (null == this.m_prefabInstance)
        {
            // The prefab and the placeholder are loaded together once and then reused for every
            // node until OnDisable clears the reference.
            this.m_prefabInstance = Resources.Load<GameObject>(NODE_PREFAB_PATH);
            this.m_noLoadImage = Resources.Load<Sprite>("new/Icon/Still_s_pvr/ic_still_blank");
        }

        var stillObject = Instantiate(this.m_prefabInstance) as GameObject;
        stillObject.transform.SetParent(this.m_scrollContent.transform);
        stillObject.transform.localScale = new Vector3(1, 1, 1); // 親が拡大されている拡縮を無理矢理修正

        StillNode stillNode = stillObject.GetComponent<StillNode>();
        // Hides the parent object of the node's limit-break element.
        stillNode.limitBreak.transform.parent.gameObject.SetActive(false);

        // アイコン画像
        stillNode.stillImage.sprite = this.m_noLoadImage;
        // The button is found by the child name StillImage, and the listener captures this node's
        // still id.
        ScrollUiButton button = stillObject.transform.FindChild("StillImage").GetComponent<ScrollUiButton>();
        button.onClick.AddListener(
            () => {
                this.m_detail.SetStill(mstStillId);
            });

        // childCount already includes the new node, so the n-th node waits n × m_loadDelay; with
        // the default 0.01 s the fifth node starts loading after 0.05 s.
        this.StartCoroutine(this.loadStillIcon(this.m_scrollContent.transform.childCount, stillNode.stillImage, mstStill));
    }

    private IEnumerator loadStillIcon(int count, Image img, mstStill still)
    {
        yield return new WaitForSeconds(this.m_loadDelay * count);
        AssetBundleUtility.setStillIconImage(img, TrnUserDataUtility.generateStillIconPath(still));
    }

    private void removeContentChildAll()
    {
        var childCount = this.m_scrollContent.transform.childCount;
        // Walks the children from the last one down to index 0.
        for (var i = childCount - 1; i >= 0; i--)
        {
            Destroy(this.m_scrollContent.transform.GetChild(i).gameObject);
        }
    }

    private void setDecorateSymbol(mstGacha gacha)
    {
        var isCampaign = false;
        var str = string.Empty;
        this.m_campaignSymbol.gameObject.SetActive(isCampaign);
        this.m_campaignSymbol.setText(str);
    }
}
