/*
 * Builds the scrollable quest list for the world chosen on the area screen, and handles picking
 * and starting a quest. Start finds the world and its dungeons in the master tables. init then
 * creates one row per dungeon, story rows from storyQuestNodePrefab and all others from
 * nomalAreaPrefab, each named by its dungeon id. Clicking a row selects it and updates the title,
 * background and icons. The start button then moves to a scene chosen by quest kind and by whether
 * this is the multi-quest scene.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using DBRecord;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// ダンジョン（クエスト）選択時のコントローラクラス
/// 
/// </summary>
public class DungeonSelectControl : MonoBehaviour
{
    public const int DUNGEON_TYPE_NORMAL = 1;
    public const int DUNGEON_TYPE_STORY = 2;

    private const string SCENE_MULTI_DUNGEON_SELECT = "MultiDungeonSelect";

    [SerializeField]
    private GameObject parentOfContent;
    [SerializeField]
    private UnityEngine.Object nomalAreaPrefab;
    [SerializeField]
    private UnityEngine.Object storyQuestNodePrefab;
    [SerializeField]
    private GameObject popup;
    [SerializeField]
    private RawImage dungeonBg;
    [SerializeField]
    private InitItemPopup itemPopup;
    [SerializeField]
    private MonsterIconControl monsterIconControl;
    [SerializeField]
    private PreconditionIconControl preconditionIconControl;

    private ResetContentPosition resetContent;
    private GameObject _selectedContent = null;
    private bool isMultiQuest = false;
    private bool isInitialized=false;

    private mstWorld _mstWorld;
    private List<mstDungeon> _mstDungeonsInArea;

    private void Start()
    {
        //マルチクエストのときはフラグ設定
        if (SCENE_MULTI_DUNGEON_SELECT == MonoSingleton<SceneManager>.instance.GetCurrentScene())
        {
            isMultiQuest = true;
        }
        // 現在のデータ
        var mstWorldId =SingletonMono<GameDataManager>.Instance.AreaSelectedWorldId;
        // マスターワールドからID検索
        _mstWorld = WebApi.GI().masterDataTable.mst_world
                         .FirstOrDefault(world => mstWorldId == world.id);

        // ダンジョンのリストを抽出
        var mst_dungeons = WebApi.GI().masterDataTable.mst_dungeon;
        // Dungeons keep master-table order here, and that order becomes the row order in the list.
        _mstDungeonsInArea = new List<mstDungeon>();
        foreach (var d in mst_dungeons){
            if (d.world_info_id == mstWorldId)
            {
                _mstDungeonsInArea.Add(d);
            }
        }

        _selectedContent = null;
        this.init();
        // isInitialized turns true only after init has made its automatic click.
        isInitialized = true;
    }

    private void init()
    {
        //スクロールビューの設定
        resetContent = parentOfContent.GetComponent<ResetContentPosition>();

        Text title = GameObject.Find("StartBg/Title").GetComponent<Text>();
        title.text = "クエストを選択してください";


        //リストを更新
        addContent();

        //id
		int ID = SingletonMono<GameDataManager>.Instance.SelectedDungeonId;

        // SelectedDungeonId is written in OnPressDungeonStart, so coming back to this screen
        // reselects the last started quest.
        SelectDungeonNode(ID);
    }

    private void SelectDungeonNode(int mstDungeonId)
    {
        var dungeonNode = GetDungeonNode(parentOfContent, mstDungeonId);

        // When no row carries that id, the first row is used; an empty list leaves nothing
        // selected.
        if (dungeonNode == null)
        {
            if (0 < parentOfContent.transform.childCount)
            {
                dungeonNode = parentOfContent.transform.GetChild(0).gameObject;
            }
            else
            {
                return;
            }
        }

        var scroolUiButton = dungeonNode.GetSafeComponent<ScrollUiButton>();
        if (scroolUiButton != null)
        {
            // This class adds no click listener to rows without a progress record, so for those
            // rows this call does not run OnPressDungeonList.
            scroolUiButton.onClick.Invoke();
        }
    }

    /// <summary>
    /// Gets the dungeon node with that should be selected.
    /// </summary>
    /// <returns>The dungeon node.</returns>
    /// <param name="nodeParent">Node parent.</param>
    /// <param name="mstDungeonId">Mst dungeon identifier.</param>
    private static GameObject GetDungeonNode(GameObject nodeParent, int mstDungeonId)
    {
        // Rows are matched by GameObject name, which addNormalNode and AddStoryQuestNode set to
        // the dungeon id.
        foreach (Transform node in nodeParent.transform)
        {
            var matchedDungeonId = DungeonSelectControl.GetDungeonNodeDungeonId(node.gameObject);
            if (matchedDungeonId == mstDungeonId)
            {
                return node.gameObject;
            }
        }
	
        return null;
    }

    /// <summary>
    /// Gets the dungeon node dungeon identifier.
    /// </summary>
    /// <returns>The dungeon node dungeon identifier.</returns>
    /// <param name="dungeonNode">Dungeon node.</param>
    private static int GetDungeonNodeDungeonId(UnityEngine.Object dungeonNode)
    {
		int res;
		// A name that is not a whole number yields -1 instead of throwing.
		if (!int.TryParse (dungeonNode.name, out res))
			return -1;

		return res;
    }

    /// <summary>
    /// content（ダンジョン）のリストを作る
    /// UI表示用にコンテンツの作成
    /// </summary>
    private void addContent()
    {
        //トレーナーダンジョン情報とマスターのマージ
        var trnDungeons = WebApi.GI().trnUserTable.trn_user_dungeon;

        foreach (var mstDungeon in _mstDungeonsInArea)
        {
            // Progress is looked up per master dungeon. A null result means the user has no record
            // for it, and the row is then built without a select listener.
            var trnDungeon = trnDungeons.FirstOrDefault(v => v.dungeon_info_id == mstDungeon.id);

            if (mstDungeon.type == DUNGEON_TYPE_STORY)
            {
                this.AddStoryQuestNode(mstDungeon, trnDungeon);
            }
            else
            {
                this.addNormalNode(mstDungeon, trnDungeon);
            }
        }

        resetContent.ResetPosition();
    }

    /// <summary>
    /// 通常クエストノードを追加
    /// </summary>
    private void addNormalNode(mstDungeon mstDungeon, trnUserDungeon trnDungeon)
    {
        var go = (GameObject)Instantiate(nomalAreaPrefab);
        //parentを設定してあげる
        go.transform.SetParent(parentOfContent.transform);
        // SetParent keeps the world placement by default, so the scale is copied from the parent
        // and the local position zeroed afterwards.
        go.transform.localScale = parentOfContent.transform.localScale;
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.name = mstDungeon.id.ToString();

        go.GetComponent<DungeonNode>().setNormalNode(mstDungeon, trnDungeon, _mstWorld);

        //クリックイベントを追加
        if (trnDungeon != null)
        {
            var scroolUiButton = go.GetComponent<ScrollUiButton>();
            // The click sound is skipped while isInitialized is false, so the selection made
            // during start-up is silent.
            scroolUiButton.onClick.AddListener(() => {
                if(isInitialized)
                {
                    MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                }
                OnPressDungeonList(go);
            });
        }


        // The StillImage child opens this dungeon's reward popup even when the row itself is not
        // clickable.
        var scroolImageButton = go.transform.FindChild("StillImage").GetComponent<ScrollUiButton>();
        scroolImageButton.onClick.AddListener(() => 
            {
                MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                itemPopup.InitPopup(mstDungeon.id);
            }
        );
    }

    /// <summary>
    /// ストーリークエストノードを追加
    /// </summary>
    private void AddStoryQuestNode(mstDungeon mstDungeon, trnUserDungeon trnDungeon)
    {
        var go = (GameObject)Instantiate(storyQuestNodePrefab);
        // Passing false keeps the prefab's local layout instead of converting its world position.
        go.transform.SetParent(parentOfContent.transform, false);
        go.name = mstDungeon.id.ToString();

        go.GetComponent<StoryQuestNode>().setStoryQuestNode(mstDungeon, trnDungeon ,_mstWorld);

        if (trnDungeon != null)
        {
            var scroolUiButton = go.GetComponent<ScrollUiButton>();
            scroolUiButton.onClick.AddListener(() =>
            {
                if (isInitialized)
                {
                    MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                }
                OnPressDungeonList(go);
            });
        }

        // Story rows open the story variant of the same reward popup.
        var scroolImageButton = go.transform.FindChild("StillImage").GetComponent<ScrollUiButton>();
        scroolImageButton.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            itemPopup.InitPopupStoryQuest(mstDungeon.id);
        }
        );
    }

    //選択してクエスト開始ボタンが押された
    public void OnPressDungeonStart()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        // With nothing selected, the multi-quest scene still moves on to MultiEditSetting, while
        // the single-player scene stays where it is.
        if (_selectedContent == null)
        {
            if (SCENE_MULTI_DUNGEON_SELECT == MonoSingleton<SceneManager>.instance.GetCurrentScene())
            {
                //マルチクエストで
                MonoSingleton<SceneManager>.instance.moveScene("MultiEditSetting");
            }
            return;
        }

        //マスタのダンジョンIDをあげる
        SingletonMono<GameDataManager>.Instance.SelectedDungeonId = int.Parse (_selectedContent.name);



        // A selected row with a DungeonNode component is a normal quest; any other is taken as a
        // story row built from the other prefab.
        if (isMultiQuest == false)
        {
            var dungeonNode = _selectedContent.GetComponent<DungeonNode>();
            if (dungeonNode != null)
            {
                //通常クエスト
                MonoSingleton<SceneManager>.instance.moveScene("QuestStart");
            }
            else
            {
                //ストーリークエストの時Talkシーンへ
                var storyQuestNode = _selectedContent.GetComponent<StoryQuestNode>();
                
                var mstDungeonId = int.Parse(_selectedContent.name);
                var mstDungeon = WebApiUtility.getMstDungeon(mstDungeonId);
                var talkId = mstDungeon.start_text_id;

                // A story quest with no start_text_id leaves the screen unchanged. Otherwise the
                // Talk scene is told which dungeon and story kind to play.
                if (!string.IsNullOrEmpty(talkId))
                {
	                SingletonMono<GameDataManager>.Instance.StoryType = TalkControl.StoryType.QuestStartStory;
	                SingletonMono<GameDataManager>.Instance.StoryQuestDungeonId = mstDungeonId;
                    MonoSingleton<SceneManager>.instance.moveScene("Talk");
                }
            }
        }
        else
        {
            //マルチクエストボタンここまでで制約があったら入れない
            var trnUserCharas = WebApi.GI().trnUserTable.trn_user_chara;
            bool isConstraintCharacterEvent = false;
            var multiQuest_flg = 1;
            // If any owned character has multi_quest_flg equal to 1, the player goes to
            // MultiQuestRoomSelect instead of MultiEditSetting; the loop stops at the first such
            // character.
            for (int i = 0; i < trnUserCharas.Length; i++)
            {
                if (multiQuest_flg == trnUserCharas[i].multi_quest_flg)
                {
                    isConstraintCharacterEvent = true;
                    break;
                }
            }

            if (isConstraintCharacterEvent == false)
            {
                // 制約が無い
                MonoSingleton<SceneManager>.instance.moveScene("MultiEditSetting");
            }
            else
            {
                //制約をもったキャラクタがパーティにいるので退避先へ
                MonoSingleton<SceneManager>.instance.moveScene("MultiQuestRoomSelect");
            }
        }
    }

    /// <summary>
    /// クリックされたものをハンドルする
    /// </summary>
    private void OnPressDungeonList(GameObject obj)
    {
        //前回のは非表示
        if (_selectedContent != obj && _selectedContent != null)
        {
            // Only the previous row's Select marker is hidden, so clicking the same row again
            // keeps its marker on.
            _selectedContent.transform.FindChild("Select").gameObject.SetActive(false);
        }

        //今回のは表示
        _selectedContent = obj;
        obj.transform.FindChild("Select").gameObject.SetActive(true);

        var dungeonId = int.Parse(obj.name);
        var mstDungeon = WebApiUtility.getMstDungeon(dungeonId);
        // The marker and _selectedContent change before this check. A dungeon id missing from the
        // master table therefore still counts as selected, while the title, background and icons
        // keep their old values.
        if (mstDungeon == null)
        {
            return;
        }

        Text title = GameObject.Find("StartBg/Title").GetComponent<Text>();
        // The header copies the row's own Title text, which the node script filled from the
        // dungeon data.
        title.text = obj.transform.FindChild("Title").GetComponent<Text>().text;

        AssetBundleManager.instance.loadAssetBundle((ab) =>
        {
            // The background texture is the asset named image_id plus "s", loaded from the bundle
            // that AssetBundleUtility.getBackgroundId picks.
            dungeonBg.texture = ab.Load(mstDungeon.image_id + "s", typeof(Texture)) as Texture;
            return false;
        }, AssetBundleManager.ResourceType.BACKGROUND, AssetBundleUtility.getBackgroundId(mstDungeon.image_id));

        //モンスターアイコン設定
        monsterIconControl.setMonsterIconList(mstDungeon);

        //条件アイコン設定
        preconditionIconControl.setPreconditionIconList(mstDungeon);
    }

    //特設　音作成なしのため暫定的に作成
    public void PlayButtonSE()
    {
        // Plays the standard button sound and nothing else.
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
    }
}
