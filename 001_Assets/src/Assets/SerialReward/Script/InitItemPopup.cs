/*
 * Fills and shows the dungeon detail popup listing clear rewards and possible drops. InitPopup
 * serves normal dungeons and uses a fixed layout for id -1, while InitPopupStoryQuest fills the
 * story-quest variant with a title and clear rewards only. Each call first empties the containers
 * and finds the dungeon row by id, then instantiates reward or drop node prefabs. setNodeIcon
 * picks each node's icon by data type, either straight from Resources or later inside an asset
 * bundle callback. Drops from the dungeon's treasure box group pass through a per-popup set, so a
 * repeated type and id pair shows once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DBRecord;
using System.Linq;

public class InitItemPopup : MonoBehaviour {
	/// <summary>
	/// Both prefabs carry a DungeonItemNode, through which each node receives its icon and count.
	/// </summary>
	const string PATH_REWARD_PREFAB = "Prefabs/DungeonSelect/RewardNode";
	const string PATH_DROP_PREFAB = "Prefabs/DungeonSelect/DropItemNode";

    [SerializeField]
	Text title;
    [SerializeField]
    Text title_StoryQuest;

    [SerializeField]
    Text[] times;

    [SerializeField]
    GameObject rewardContent;

	[SerializeField]
	GameObject dropContent;

    [SerializeField]
    GameObject rewardContent_StoryQuest;

    [SerializeField]
    GameObject popup;

    [SerializeField]
    GameObject popup_StoryQuest;

    /** ドロップアイテムのチェック用Set DungeonSelectRuinでも使うので、同クラス内に「重複チェック」メソッドがあるのに別クラスに切り出さない*/
    readonly HashSet<string> dropItemCheckSet = new HashSet<string>();

    //ダンジョン報酬に使用する固定背景画像
    List<Sprite> backgroundImages = new List<Sprite>();

    // ポップアップタイプ
    public enum POPUP_TYPE {
        NORMAL,
        STORYQUEST,
    }

    //装備の種類
    const int EQUIP_TYPE_SWORD = 1;
    const int EQUIP_TYPE_SPEAR = 2;
    const int EQUIP_TYPE_GUN = 3;
    const int EQUIP_TYPE_BOW = 4;
    const int EQUIP_TYPE_STAFF = 5;
    const int EQUIP_TYPE_HEAVY_ARMOR = 6;
    const int EQUIP_TYPE_LIGHT_ARMOR = 7;
    const int EQUIP_TYPE_ROBE = 8;

	void Start () {
        Init();
    }

    /// <summary>
    /// The order of adding fixes the indices: the two Still sprites land at 4 and 5, which
    /// GetStillFrame reads.
    /// </summary>
    void Init()
    {
        backgroundImages.Add(Resources.Load<Sprite>("new/Equipment/icon_4n"));
        backgroundImages.Add(Resources.Load<Sprite>("new/Equipment/icon_3r"));
        backgroundImages.Add(Resources.Load<Sprite>("new/Equipment/icon_2sr"));
        backgroundImages.Add(Resources.Load<Sprite>("new/Equipment/icon_1ur"));
        backgroundImages.Add(Resources.Load<Sprite>("new/Still/wa_s0"));
        backgroundImages.Add(Resources.Load<Sprite>("new/Still/wa_s1"));
    }

    public void InitPopupStoryQuest(int dungeonId) {
        // Unity destroys the removed children only at the end of the frame, so old and new nodes
        // coexist until then.
        ClearContent();

        //1.ダンジョンINFOを取得
        mstDungeon[] dungeonInfo = WebApi.GI().masterDataTable.mst_dungeon;
        int mstDungeonId = dungeonId;
        // FirstOrDefault returns null when no row has this id, so the id must exist because its
        // name is read right after.
        mstDungeon mstDungeon
            = dungeonInfo
                    .FirstOrDefault(v => v.id == mstDungeonId);
        title_StoryQuest.text = mstDungeon.name;

        //2.クリア時獲得Item表示
        setClearRewardItem(mstDungeon, POPUP_TYPE.STORYQUEST);

        //3.ポップアップ表示
        popup_StoryQuest.SetActive(true);
    }

    //ポップアップ初期化
    public void InitPopup(int dungeonId)
    {
        ClearContent();
		// Id -1 bypasses the master lookup. It gets a fixed hero stone reward and one equipment
		// drop, sets no clear times and returns early.
		if(dungeonId == -1){
			title.text = "チュートリアルクエスト";
			//クリア報酬
            var heroStoneItemNode = ((GameObject) Instantiate(Resources.Load(PATH_REWARD_PREFAB)) ).transform;
            heroStoneItemNode.SetParent(rewardContent.transform);
            heroStoneItemNode.localScale = rewardContent.transform.localScale;
            var heroStoneNode = heroStoneItemNode.gameObject.GetComponent<DungeonItemNode>();
            heroStoneNode.SetImage(DungeonItemNode.DUNGEON_ITEM_TYPE.HERO_STONE
                          , Resources.Load<Sprite>("new/Icon/Item/item_icon_01"));
			var dropItemNode = ((GameObject) Instantiate(Resources.Load(PATH_DROP_PREFAB)) ).transform;
			dropItemNode.SetParent(dropContent.transform);
			dropItemNode.localScale = dropContent.transform.localScale;
			var dropNode = dropItemNode.gameObject.GetComponent<DungeonItemNode>();
            // The drop icon is set later, once the equipment icon bundle is ready; the callback
            // keeps a reference to dropNode.
            AssetBundleManager.instance.loadAssetBundle( ( ab ) => {
                var equip = WebApiUtility.getMstEquip(9);
                Sprite iconImage = ab.Load( equip.image_id, typeof(Sprite) ) as Sprite;
                dropNode.SetImage(DungeonItemNode.DUNGEON_ITEM_TYPE.EQUIPMENT,iconImage);
                return true;
            }, AssetBundleManager.ResourceType.EQUIP_ICON );
            popup.SetActive(true);
            return;
		}

        //1.ダンジョンINFOを取得
        mstDungeon[] dungeonInfo = WebApi.GI().masterDataTable.mst_dungeon;
        int mstDungeonId = dungeonId;
        mstDungeon mstDungeon 
            = dungeonInfo
                	.FirstOrDefault(v => v.id == mstDungeonId);

        //宝箱
        List<mstTreasureBox> mstTreasureBoxList
            = WebApiUtility.getMstTreasureBoxList(mstDungeon.treasure_box_group_id);

        //2.タイトル表示
        title.text = mstDungeon.name;



		//クリアタイム表示
		times[0].text = GetTimeFromClearTime(mstDungeon.clear_rank_time1);
		// The three rank thresholds are stored in seconds and shown as clock times by
		// GetTimeFromClearTime.
		times[1].text = GetTimeFromClearTime(mstDungeon.clear_rank_time2);
		times[2].text = GetTimeFromClearTime(mstDungeon.clear_rank_time3);

		//クリア報酬Item設定
        setClearRewardItem(mstDungeon, POPUP_TYPE.NORMAL);

        //ドロップItem
        if (mstTreasureBoxList != null)
        {
            //ドロップチェック用リストの初期化
            dropItemCheckSet.Clear();

            // The set is cleared just before this loop, so duplicates are dropped only within one
            // popup. The first box for each data type and id pair wins, and later ones create no
            // node.
            for(int i = 0 ; i < mstTreasureBoxList.Count ; i++){ 
                  	mstTreasureBox mstTreasureBox = mstTreasureBoxList[i];

                //アイテムが重複している場合はスキップ
                if (IsOverlapDropItem(mstTreasureBox.data_type, mstTreasureBox.data_id))
                    continue;

                Transform dropItemNode
                    = ((GameObject) Instantiate(Resources.Load(PATH_DROP_PREFAB)))
                            .transform;
                // Each kept drop becomes a node under dropContent, scaled like the container;
                // setNodeIcon then fills its image.
                dropItemNode.SetParent(dropContent.gameObject.transform);
                dropItemNode.localScale = dropContent.transform.localScale;
                var dropNode = dropItemNode.gameObject.GetComponent<DungeonItemNode>();

                //宝箱の画像設定
                setNodeIcon(
                    mstTreasureBox.data_type, 
                    dropNode, 
                    mstDungeon, 
                    mstTreasureBox.data_id
                );
            }
        }

        //3.ポップアップ表示
        popup.SetActive(true);
    }

    /// <summary>
    /// クリア報酬設定
    /// </summary>
    /// <param name="mstDungeon"></param>
	private void setClearRewardItem(mstDungeon mstDungeon, POPUP_TYPE type){
        // Chooses which popup's reward list receives the nodes; the rest of the method is the same
        // for both.
        Transform rewardContentTransform = null;
        switch(type) {
            case POPUP_TYPE.NORMAL:
                rewardContentTransform = rewardContent.transform;
                break;
            case POPUP_TYPE.STORYQUEST:
                rewardContentTransform = rewardContent_StoryQuest.transform;
                break;
        }

        //クリア報酬 ジョブ解放
        if(mstDungeon.unlock_job_info_id > 0)
        {
            // A job reward node appears only for a positive unlock id. If its icon is missing from
            // Resources, the node stays without an image.
            var clearJobNode = ((GameObject) Instantiate(Resources.Load(PATH_REWARD_PREFAB)) ).transform;
            clearJobNode.SetParent(rewardContentTransform);
            clearJobNode.localScale = rewardContentTransform.localScale;
            var itemNode = clearJobNode.gameObject.GetComponent<DungeonItemNode>();

            string iconName = string.Format("new/Icon/Job/job_icon_{0:0}_b", mstDungeon.unlock_job_info_id);
            Sprite iconImage = Resources.Load<Sprite>(iconName);
            if (iconImage != null )
            {
                itemNode.SetImage(DungeonItemNode.DUNGEON_ITEM_TYPE.JOP, iconImage);
            }
        }

        //クリア報酬 アイテム
        var engageItemNode = ((GameObject) Instantiate(Resources.Load(PATH_REWARD_PREFAB)) ).transform;
        // The item reward node is always added with reward_data_num as its count, even when the
        // dungeon also unlocks a job.
        engageItemNode.SetParent(rewardContentTransform);
        engageItemNode.localScale = rewardContentTransform.localScale;
        var engageItemNodeNode = engageItemNode.gameObject.GetComponent<DungeonItemNode>();

        //報酬数
        int n_coin = mstDungeon.reward_data_num;
        engageItemNodeNode.setRewardNum(n_coin);

        setNodeIcon(
            mstDungeon.reward_data_type,
            engageItemNodeNode,
            mstDungeon,
            mstDungeon.reward_data_id
        );
	}

    /// <summary>
    /// ノードアイコンを設定
    /// </summary>
    /// <param name="type"></param>
    /// <param name="dropNode"></param>
    /// <param name="mstDungeon"></param>
    /// <param name="rewardDataId"></param>
    private void setNodeIcon(
        string type,
        DungeonItemNode dropNode,
        mstDungeon mstDungeon,
        int rewardDataId
    ){

        // Data types not listed here leave the node without an image. The local types load from
        // Resources at once, while item, equip, equip_material and still wait for their asset
        // bundle and set the icon inside the callback.
        switch (type) {
            case "free_gem":    //無料ヒーローストーン
            // Both gem kinds share the hero stone icon.
            case "charge_gem":  //課金ヒーローストーン
                dropNode.SetImage(DungeonItemNode.DUNGEON_ITEM_TYPE.HERO_STONE
                                    , Resources.Load<Sprite>("new/Icon/Item/item_icon_01"));
                break;
            case "item":
                AssetBundleManager.instance.loadAssetBundle( ( ab ) => {
                    var item = WebApiUtility.getMstItem(rewardDataId);
                    Sprite iconImage = ab.Load( item.image_id, typeof(Sprite) ) as Sprite;
                    dropNode.SetImage(DungeonItemNode.DUNGEON_ITEM_TYPE.ITEM, iconImage);
                    return true;
                }, AssetBundleManager.ResourceType.ITEM_ICON );
                break;
            case "equip":
                AssetBundleManager.instance.loadAssetBundle( ( ab ) => {
                    mstEquip mstEquip = WebApiUtility.getMstEquip(rewardDataId);
                    Sprite iconImage = ab.Load( mstEquip.image_id, typeof(Sprite) ) as Sprite;
                    dropNode.SetImage(DungeonItemNode.DUNGEON_ITEM_TYPE.EQUIPMENT, iconImage);
                    return true;
                }, AssetBundleManager.ResourceType.EQUIP_ICON );
                break;
            case "coin":
                dropNode.SetImage(DungeonItemNode.DUNGEON_ITEM_TYPE.COIN
                                    ,Resources.Load<Sprite>("new/Icon/Item/item_icon_02"));
                break;
            case "fureai_point":
                // fureai_point reuses the COIN node type with a different icon.
                dropNode.SetImage(DungeonItemNode.DUNGEON_ITEM_TYPE.COIN
                                    ,Resources.Load<Sprite>("new/Icon/Item/item_icon_00"));
                break;
            case "equip_material":
                AssetBundleManager.instance.loadAssetBundle( ( ab ) => {
                    var equip = WebApiUtility.getMstEquip(rewardDataId);
                    // A missing equipment row skips the image. The material icon is the
                    // equipment's image id with _t appended.
                    if (equip != null) {
                        Sprite iconImage = ab.Load( equip.image_id + "_t", typeof(Sprite) ) as Sprite;
                        dropNode.SetImage(DungeonItemNode.DUNGEON_ITEM_TYPE.EQUIPMENT, iconImage);
                    }
                    return true;
                }, AssetBundleManager.ResourceType.EQUIP_ICON );
                break;
            case "still":
                AssetBundleManager.instance.loadAssetBundle( ( ab ) => {
                    var still = WebApiUtility.getMstStill(rewardDataId);
                    // Still icons are named by putting ic_ before the still's image id.
                    Sprite iconImage = ab.Load( "ic_" + still.image_id, typeof(Sprite) ) as Sprite;
                    dropNode.SetImage(DungeonItemNode.DUNGEON_ITEM_TYPE.STILL,iconImage);
                    return true;
                }, AssetBundleManager.ResourceType.STILL_ICON );
                break;
        }
    }

    /// <summary>
    /// 専用のフレームをisHoloから取得
    /// </summary>
    /// <param name="isHolo"></param>
    /// <returns></returns>
    private Sprite GetStillFrame(bool isHolo)
    {
        // Indices 5 and 4 are the last two sprites Init adds, so Start must have run first.
        if (isHolo)
            return backgroundImages[5];
        return backgroundImages[4];
    }

	private string GetTimeFromClearTime(int clearTime){
		// The seconds are added to the zero DateTime and formatted as a 24-hour clock. For
		// example, 3725 gives 01:02:05, and 90000 wraps to 01:00:00 because days are not shown.
		return new DateTime(0).AddSeconds(clearTime).ToString("HH:mm:ss");
	}


    /// <summary>
    /// ポップアップに表示する子要素のコンテンツを削除
    /// </summary>
	private void ClearContent()
    {
        foreach (Transform child in dropContent.transform)
            GameObject.Destroy(child.gameObject);

        foreach (Transform child in rewardContent.transform)
            GameObject.Destroy(child.gameObject);

        // Only the story-quest container is checked before use, so the other two must be assigned
        // in the inspector.
        if (rewardContent_StoryQuest) {
            foreach (Transform child in rewardContent_StoryQuest.transform) {
                GameObject.Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// ドロップ対象アイテムの重複を弾く
    /// </summary>
    /// <param name="dataType">mst_treasure_box上のdata_type</param>
    /// <param name="dataId">mst_treasure_box上のdata_id</param>
    /// <returns></returns>
    private bool IsOverlapDropItem(string dataType, int dataId)
    {
        // HashSet.Add returns false for a key already present, so the first sighting reports no
        // overlap. The key joins type and id as text, so item and 12 become item12.
        if (dropItemCheckSet.Add(dataType + dataId))
            return false;

        return true;
    }
}
