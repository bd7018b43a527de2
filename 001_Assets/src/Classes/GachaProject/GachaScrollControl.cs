/*
 * Drives the gacha selection screen. Start collects every gacha whose start/end window contains
 * the server time. resourcesChange then rebuilds a list of banner buttons for every gacha except
 * the selected one, while the large panels show the selected gacha and its id is pushed to the
 * popup control. Clicking a banner calls selectGachaChange, which rebuilds everything for that
 * index. OnPressScroolButton slides the banners with iTween, and CompleteHandler moves the end
 * item to the opposite end and re-sorts CloneList by height. isMove blocks a new scroll until the
 * last item's tween completes.
 */
using System;
using System.Collections.Generic;
using DBRecord;
using UnityEngine;
using UnityEngine.UI;

public class GachaScrollControl : MonoBehaviour
{
    [SerializeField]
    private GameObject _Content;

    [SerializeField]
    private GachaPopupControl _popupControl;

    [SerializeField]
    private Image _SelectGacha;

    [SerializeField]
    private GameObject _GachaImages;

    [SerializeField]
    private Image _GachaStand;

    [SerializeField]
    private Image _OnceIcon;

    [SerializeField]
    private Image _MultipleIcon;

    [SerializeField]
    private Text _OncePrice;

    [SerializeField]
    private Text _MultiplePrice;

    private List<GachaBannerParam> gachaBannerParam;

    private ResetContentPosition resetContent;

    private List<GameObject> CloneList = new List<GameObject>();

    private bool isMove;

    void Start()
    {
        // 期間内のガチャをリストに追加
        gachaBannerParam = new List<GachaBannerParam>();
        DateTime nowTime = WebApi.GI().nowSyncTimeServer;
        foreach (mstGacha mstGacha in WebApi.GI().masterDataTable.mst_gacha)
        {
            // Both dates must match this exact format or ParseExact throws, and both bounds are
            // exclusive.
            DateTime startTime = DateTime.ParseExact(mstGacha.start_datetime, "yyyy-MM-dd HH:mm:ss", null);
            DateTime endTime = DateTime.ParseExact(mstGacha.end_datetime, "yyyy-MM-dd HH:mm:ss", null);
            if (startTime < nowTime && nowTime < endTime)
            {
                mstGachaType type = WebApiUtility.getMstGachaType(mstGacha.mst_gacha_type_id);
                GachaBannerParam param = new GachaBannerParam(mstGacha.id, mstGacha.image_id, type.cost_type);
                this.gachaBannerParam.Add(param);
            }
        }

        this.resetContent = this._Content.GetComponent<ResetContentPosition>();

        Init();
    }

    private void Init()
    {
        this.resourcesChange(0);
    }

    private void resourcesChange(int index)
    {
        foreach (Transform child in this._Content.transform)
        {
            Destroy(child.gameObject);
        }

        // The list is replaced, so the tween and sort code only see the newly built banners even
        // though Destroy is deferred.
        this.CloneList = new List<GameObject>();

        // BG生成
        var generateLoopCount = this.gachaBannerParam.Count <= 3 ? 2 : 1;
        for (var loop = 0; loop < generateLoopCount; loop++)
        {
            this.generateBannerObject(index);
        }

        this.updateSelectedImages(index);
        this.resetContent.ResetPosition();

        this._popupControl.selectGachaId = this.gachaBannerParam[index].mstGachaId;
    }

    private void generateBannerObject(int selectIndex)
    {
        // selectしているバナー以外を生成
        for (int i = 0; i < this.gachaBannerParam.Count; i++)
        {
            if (i == selectIndex)
                continue;

            // オブジェクト生成
            var instance = Instantiate(_GachaImages) as GameObject;

            // 画像貼る
            var img = instance.GetComponent<Image>();
            // The image stays hidden until the bundle callback assigns its sprite.
            img.enabled = false;
            // Copies the loop variable for the closure, which runs later when the bundle loads;
            // changeIndex below serves the click handler the same way.
            var index = i;
            AssetBundleManager.instance.loadAssetBundle(
                (ab) =>
                {
                    img.sprite = ab.Load(this.gachaBannerParam[index].subImagePath, typeof(Sprite)) as Sprite;
                    img.enabled = true;
                    return true;
                },
                AssetBundleManager.ResourceType.GACHA,
                0,
                this.gachaBannerParam[i].mstGachaId,
                0);

            // 設定
            instance.transform.SetParent(this._Content.transform);

            // scale 設定
            instance.transform.localScale = this._Content.transform.localScale;

            // クリックイベント追加
            var changeIndex = i;
            var button = instance.GetComponent<Button>();
            button.onClick.AddListener(() => this.selectGachaChange(changeIndex));

            this.CloneList.Add(instance);
        }
    }

    private void updateSelectedImages(int index)
    {
        var gachaInfo = WebApiUtility.getMstGacha(this.gachaBannerParam[index].mstGachaId);
        // Shows the single-draw cost and the multi-draw cost, each followed by the counter suffix.
        this._OncePrice.text = string.Format("{0}個", gachaInfo.cost);
        this._MultiplePrice.text = string.Format("{0}個", gachaInfo.continuity_cost);

        AssetBundleManager.instance.loadAssetBundle(
            (ab) =>
            {
                var type = typeof(Sprite);
                // The title, stand, detail and cost images of the selected gacha all come from
                // that gacha's bundle, and both cost icons share costImagePath.
                this._SelectGacha.sprite = ab.Load(this.gachaBannerParam[index].bannerImagePath, type) as Sprite;
                this._GachaStand.sprite = ab.Load(this.gachaBannerParam[index].standImagePath, type) as Sprite;
                this._GachaStand.transform.FindChild("Detail").GetComponent<Image>().sprite = ab.Load(this.gachaBannerParam[index].detailImagePath, type) as Sprite;
                this._OnceIcon.sprite = ab.Load(this.gachaBannerParam[index].costImagePath, type) as Sprite;
                this._MultipleIcon.sprite = ab.Load(this.gachaBannerParam[index].costImagePath, type) as Sprite;
                return true;
            },
            AssetBundleManager.ResourceType.GACHA,
            0,
            this.gachaBannerParam[index].mstGachaId,
            0);
    }

    public void selectGachaChange(int index)
    {
        // Clears isMove so a scroll can start right away on the rebuilt banners.
        this.isMove = false;
        this.resourcesChange(index);
    }

    public void OnPressScroolButton(int index)
    { 
        if (isMove) return;

        // Target local y values 114 apart; direction -1 uses the same spacing shifted up by 228.
        var pos = new float[] { 57f, -57f, -171f, -285f };

        this.isMove = true;

        if (index == -1)
        {
            pos[0] = 285;
            pos[1] = 171;
            pos[2] = 57;
            pos[3] = -57;
        }

        for (int i = 0; i < this.CloneList.Count; i++)
        {
            // Items beyond the table keep the spacing: with the default table, item i = 4 goes to
            // -285 - 114 = -399.
            var y = i < pos.Length ? pos[i] : pos[pos.Length - 1] - 114f * (i - pos.Length + 1);
            if (i == this.CloneList.Count - 1)
            {
                // Only the last item's tween reports completion; it calls CompleteHandler on this
                // object with the direction index.
                iTween.MoveTo(this.CloneList[i].gameObject, iTween.Hash("y", y, "time", 0.5, "islocal", true, "oncomplete", "CompleteHandler", "oncompleteparams", index, "oncompletetarget", this.gameObject));
            }
            else
            {
                iTween.MoveTo(this.CloneList[i].gameObject, iTween.Hash("y", y, "time", 0.5, "islocal", true));
            }
        }
    }

    private void CompleteHandler(int index)
    {
        if (index == -1)
        {
            // For direction -1 the first item moves below the rest to 171 - 114 × (count - 1);
            // with 4 items that is -171.
            this.CloneList[0].transform.localPosition = new Vector2(this.CloneList[0].transform.localPosition.x, 171 - 114 * (this.CloneList.Count - 1));
        }
        else
        {
            var last = this.CloneList[this.CloneList.Count - 1];
            // Any other direction moves the last item up to 171.
            last.transform.localPosition = new Vector2(last.transform.localPosition.x, 171);
        }
        // Sorts by y, highest first, so CloneList[0] is the top item again; the int casts drop
        // fractional positions.
        this.CloneList.Sort((a, b) => (int)b.transform.localPosition.y - (int)a.transform.localPosition.y);

        this.isMove = false;
    }

    private class GachaBannerParam
    {
        public int mstGachaId;

        public string bannerImagePath;

        public string subImagePath;

        public string standImagePath;

        public string detailImagePath;

        public string costImagePath;

        /// <summary>
        /// Every asset name is derived from the image id by suffix, and the cost icon from the cost
        /// type; image id "a" with cost type "gem" gives "a_title", "a_mini", "a_stand", "a_detail"
        /// and "icon_gem".
        /// </summary>
        public GachaBannerParam(int id, string imageId, string costType)
        {
            this.mstGachaId = id;
            this.bannerImagePath = imageId + "_title";
            this.subImagePath = imageId + "_mini";
            this.standImagePath = imageId + "_stand";
            this.detailImagePath = imageId + "_detail";
            this.costImagePath = "icon_" + costType;
        }
    }
}
