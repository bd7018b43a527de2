/*
 * Builds and runs the still card list, which works both as a browse-only album and, outside the
 * album scene, as a formation screen where the player puts up to ten owned stills into
 * heart-numbered slots. Start waits for the STILL_ICON asset bundle and then calls Init, which
 * reads master data, creates one StillNode per card and wires every button. Several pieces of
 * state are shared. indexImageStatus tracks which of the ten slots are taken. stillSetIds holds
 * the user still id for each slot, with -1 meaning empty. nodeList order defines node.index, and
 * stillDetail.currentId and beforeId use that index to reach back into nodeList. Filters and
 * sorting are applied only when the confirm button is pressed; the formation is sent to the server
 * only by the equip and release-all buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class InitStillList : MonoBehaviour {

    /// <summary>
    /// Resources path of the prefab that AddStillNodeToList instantiates once per card under
    /// parent.
    /// </summary>
    const string NODE_PATH = "Prefabs/Still/ContentNode_Still";
    const string STILL_IMAGE_PATH = "";
    /// <summary>
    /// Prefix joined with a master image_id to name an icon sprite in stillIconAssetBundle, e.g.
    /// image_id 12 gives "ic_12".
    /// </summary>
    const string STILL_ICON_PATH = "ic_";
    /// <summary>
    /// Separator placed between character names in the right window's target member text; it is not
    /// added after the last name.
    /// </summary>
    const string COMMA = "、";

    /// <summary>
    /// Values stored in sortType; any other value, including the initial -1, makes SortNodeList
    /// keep the current order.
    /// </summary>
    const int SORT_TYPE_NEW_ARRIVE = 1;
    const int SORT_TYPE_LIMIT_BREAK = 2;

    const int BUTTON_GROUP_DISTANCE = 175;

    /********コンポーネント********/
    [SerializeField]
    Button imageCheckButton;            /// 画像確認
    [SerializeField]
    Button equipButton;                 /// 編成：決定
    [SerializeField]
    Button allDisableButton;            /// 編成：すべて解除
    [SerializeField]
    Transform parent;                   /// StillContentNodeを複製して配置
    [SerializeField]
    ControlStillDetail stillDetail;     /// 右ウィンドウ
    [SerializeField]
    GameObject[] jobIcons;              /// 右ウィンドウ内のジョブアイコン    
    [SerializeField]
    GameObject[] jobIconsInStillCard;   /// 選択したstillカード内のジョブアイコン
    [SerializeField]
    Text limitBreakInStillCard;         /// 選択したstillカード内の限界突破数
    [SerializeField]
    Text targetMemberInStillCard;       /// 選択したstillカード内の対象メンバー
    [SerializeField]
    Text descriptionInStillCard;        /// 選択したstillカード内の効果説明
    [SerializeField]
    GameObject stillCardMask;           /// selectedの際のカードにかかるマスク
    [SerializeField]
    ScrollUiButton changeButton;        /// 様々な切り替えボタン
    [SerializeField]
    ScrollUiButton closeButton;         /// stillカード閉じるボタン
    [SerializeField]
    ToggleStatus[] memberButtons;       /// パーティメンバーのトグルボタン
    [SerializeField]
    JobToggleButton[] jobButtons;       /// パーティメンバーのジョブトグルボタン
    [SerializeField]
    Button[] sortButtons;               /// 新着順・限界突破順 ソートボタン
    [SerializeField]
    Button confirmButton;               /// 確定ボタン
    [SerializeField]
    RawImage stillDetailImage;          /// カード画像全体
    [SerializeField]
    Image stillDetailFrameImage;        /// カード画像のフレーム
    [SerializeField]
    Text stillName;                     /// スチル名
    [SerializeField]
    RectTransform scrollView;           /// スクロール可能エリア
    [SerializeField]
    RectTransform scrollMask;           /// 上部からのカードのマスク
    [SerializeField]
    RectTransform newButtonGroup;       /// FILTER&&SORT格納用オブジェクト
    [SerializeField]
    GridLayoutGroup grid;               /// スクロールビュー内のグリッド
    [SerializeField]
    RectTransform buttonGroup;          /// ヘッダーの再下段ボタン格納オブジェクト
    [SerializeField]
    ControlSubtitle header;             /// ヘッダー

    /********局所変数********/    
    string preOrderPath;
    /// <summary>
    /// Together with preOrderPath, keeps the last card shown in the right window; ShowStillImage
    /// falls back to these when no card is selected (currentId -1).
    /// </summary>
    string preOrderStillName;
    int currentCharaId;
    int currentJobId;
    bool isDescriptionEnable;

    /// <summary>
    /// Scratch list shared by both filter passes in UpdateStillList; it is cleared before each pass
    /// and holds toggle positions, not master ids.
    /// </summary>
    List<int> target = new List<int>();
    /// <summary>
    /// Master chara ids minus one, kept parallel by position with charaNameList; GetCharaName
    /// matches node.charaId values against it.
    /// </summary>
    List<int> charaIdList = new List<int>();
    /// <summary>
    /// Master job ids minus one, kept parallel by position with jobNameList for GetJobName.
    /// </summary>
    List<int> jobIdList = new List<int>();
    List<string> charaNameList = new List<string>();
    List<string> jobNameList = new List<string>();
    /// <summary>
    /// One StillNode per card in display order; after SortNodeList each node's index equals its
    /// position here, and stillDetail.currentId and beforeId depend on that to index back into the
    /// list.
    /// </summary>
    List<StillNode> nodeList = new List<StillNode>();

    /// <summary>
    /// UpdateStillList sorts only when these two differ, so nothing is reordered until a sort
    /// button changes sortType and confirm is pressed.
    /// </summary>
    int sortType = -1;
    int beforeSortType = -1;

    /// <summary>
    /// Master still ids of the saved formation with empty slots dropped, so positions here do not
    /// match slot numbers; AddStillNodeToList uses it only to test membership.
    /// </summary>
    List<int> settingStillIdList = new List<int>();

    /// フレーム
    List<Sprite> frameList = new List<Sprite>();

    /// 心画像リスト
    List<Sprite> indexImageList = new List<Sprite>();

    /// 心画像のセット状況(true:1, false:0)
    List<bool> indexImageStatus = new List<bool>();

    /// 確定ボタンを押すと設定したマスターIDが格納される
    private int[] stillSetIds = new int[10];

    private const int SCROLL_VIEW_MODIFY_HEIGHT_SIZE = 350;

    private const int GRID_MODIFY_HEIGHT_SIZE = 150;

    /// データが足りない時に、全体をフェードイン/アウトさせる真偽値
    private bool isFadeIn = true;

    /// 編成：決定ボタンのアクティブ・非アクティブ画像
    private Sprite equipButtonActiveSprite;
    /// <summary>
    /// Filled on the first SetSettingButton(true) from the button's original sprite, or loaded from
    /// Resources if the inactive look is requested first.
    /// </summary>
    private Sprite equipButtonInactiveSprite;

    /// StillCard利用のアセットバンドル
    AssetBundle stillIconAssetBundle;

    #region フィールドチェック変数

    /// キャラクター設定のシーンからの編成か
    private bool _isMulti = false;

    #endregion

	/// <summary>
	/// Init is deferred to the bundle callback because AddStillNodeToList loads every owned card's
	/// icon from stillIconAssetBundle.
	/// </summary>
	private void Start() {

        var assetBundleManager = AssetBundleManager.instance;
        assetBundleManager.loadAssetBundle(
            (ab) =>
            {
                // Must be assigned before Init runs, since node creation inside Init reads this
                // bundle.
                stillIconAssetBundle = ab;
                Init();

                // Starts the fade cycle 4 seconds after the list exists; FadeEffect then keeps
                // rescheduling itself.
                Invoke("FadeEffect", 4.0f);
                return true;
            },
            AssetBundleManager.ResourceType.STILL_ICON
        );

        // 表示用のスチルIDが保存されているファイルを削除
        string savePath = SaveFileManager.getSavePath(SaveFileManager.FILENAME_NEW_STILL);
        // Runs at once in Start without waiting for the bundle, so the file is gone even if the
        // list is still loading.
        SaveFileManager.removeFile(savePath);
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Init()
    {
        // InitStillSet recomputes this from the scene stack just below, so this reset is
        // overwritten.
        _isMulti = false;

        // All ten slots start empty (-1); AddStillNodeToList later seeds the slots of already
        // equipped cards, and EquipButtonListener sends -1 as 0.
        for (int i = 0; i < this.stillSetIds.Length; i++)
        {
            this.stillSetIds[i] = -1;
        }
        
        // Of these sprites, only position 3 is read in this class, as the icon for cards the
        // player does not own.
        string[] frames = {"new/Still/wa_s0", "new/Still/wa_s4", "new/Item/icon_waku", "new/Still/ic_still_blank" };
        for (int i = 0; i < frames.Length; i++)
        {
            frameList.Add(Resources.Load<Sprite>(frames[i]));
        }

        // Ten heart sprites, one per formation slot; slot i always shows entry i, matching the ten
        // entries of indexImageStatus and stillSetIds.
        string[] indexImageList = { "new/Still/heartNumber/heart_icon01", "new/Still/heartNumber/heart_icon02", "new/Still/heartNumber/heart_icon03",
                                  "new/Still/heartNumber/heart_icon04", "new/Still/heartNumber/heart_icon05",
                                  "new/Still/heartNumber/heart_icon06", "new/Still/heartNumber/heart_icon07",
                                  "new/Still/heartNumber/heart_icon08", "new/Still/heartNumber/heart_icon09",
                                  "new/Still/heartNumber/heart_icon10" };

        for (int i = 0; i < indexImageList.Length; i++)
        {
            this.indexImageList.Add(Resources.Load<Sprite>(indexImageList[i]));            
        }

        //パーティメンバーのキャラIDリストを設定		
        foreach (DBRecord.mstChara mstChara in WebApi.GI().masterDataTable.mst_chara)
        {
            // Stored minus one, so master id 3 is looked up as 2 when GetCharaName compares
            // node.charaId values.
            charaIdList.Add(mstChara.id - 1);
            charaNameList.Add(mstChara.name);
        }

        //ジョブIDリストを設定
        foreach (DBRecord.mstJob mstJob in WebApi.GI().masterDataTable.mst_job)
        {
            jobNameList.Add(mstJob.name_s);
            // Kept parallel with jobNameList; GetJobName relies on both lists growing in step.
            jobIdList.Add(mstJob.id - 1);
        }

        // 編成セットを確認、設定
        InitStillSet();

        //静止画表示
        imageCheckButton.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE();
            ShowStillImage();
        });

        //FILTER＆SORT領域下の領域をスクロールマスクに適応
        scrollMask.sizeDelta = new Vector2(scrollMask.sizeDelta.x, Mathf.Floor(newButtonGroup.localPosition.y / 10) * 10);

        // 編成処理の記述
        if (!MonoSingleton<SceneManager>.instance.IsAlbumScene())
        {
            // Formation mode: the header is retitled and the scroll view shortened by 80 to make
            // room for the equip and release-all buttons.
            header.ChangeTitle("思い出編成");

            scrollView.sizeDelta = new Vector2(scrollView.sizeDelta.x, scrollView.sizeDelta.y - 80);
            grid.padding.bottom = 10;

            equipButton.gameObject.SetActive(true);
            // The equip button is visible but not clickable until a slot is taken or freed, which
            // calls SetSettingButton(true).
            equipButton.enabled = false;

            allDisableButton.gameObject.SetActive(true);

            equipButton.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.instance.PlayButtonSE();
                EquipButtonListener();
            });
            allDisableButton.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.instance.PlayButtonSE();
                AllDisable();
            });

            // アルバムからの遷移ではない
            this.isFromMemoryForm = true;
        }
        else
        {
            equipButton.gameObject.SetActive(false);
            allDisableButton.gameObject.SetActive(false);

            // アルバムからの遷移
            this.isFromMemoryForm = false;
        }

        // カードリストを作成(スチルマスタの画像の数/2=カードの枚数)
        int stillMasterDataLength = WebApi.GI().masterDataTable.mst_still.Length / 2;
        for (int stillNo0Num = 0; stillNo0Num < stillMasterDataLength; stillNo0Num++)
        {
            AddStillNodeToList(stillNo0Num);
        }

        // In formation mode cards the player does not own are hidden; the album keeps them visible
        // with the placeholder icon.
        if (!MonoSingleton<SceneManager>.instance.IsAlbumScene())
        {
            for (int nodeNum = 0; nodeNum < nodeList.Count; nodeNum++)
            {
                if (!nodeList[nodeNum].AlreadyHave)
                {
                    this.nodeList[nodeNum].gameObject.SetActive(false);
                }
            }
        }

        // Applies filters and any pending sort, then restarts the fade cycle so every owned node
        // fades in step again.
        confirmButton.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE();
            UpdateStillList();
            ResetFadeEffect();
        });

        // Sort buttons only record the chosen type; the reorder happens on the next confirm.
        sortButtons[0].onClick.AddListener(() =>
        {
            SetSortType(SORT_TYPE_NEW_ARRIVE);
        });

        sortButtons[1].onClick.AddListener(() =>
        {
            SetSortType(SORT_TYPE_LIMIT_BREAK);
        });

        //右ウィンドウの初期化。
        stillDetail.currentId = -1;

        // Toggles the large card mask; closeButton below can only hide it.
        changeButton.onClick.AddListener(delegate ()
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE();
            if (this.stillCardMask.activeSelf)
            {
                this.stillCardMask.SetActive(false);
            }
            else
            {
                this.stillCardMask.SetActive(true);
            }
        }
       );

        // Only hides the mask; if it is already hidden nothing changes.
        closeButton.onClick.AddListener(delegate ()
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE();
            if (this.stillCardMask.activeSelf)
            {
                this.stillCardMask.SetActive(false);
            }
        }
       ); 
	}

    /// <summary>
    /// もしデータが足りなかったらフェードイン/アウト
    /// </summary>
    private void FadeEffect()
    {
        // Alternates on each call: a call with isFadeIn set starts owned nodes fading in from
        // alpha 0, the next call starts them fading out from 1. Unowned nodes are never touched.
        if (isFadeIn)
        {
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (nodeList[i].AlreadyHave)
                {
                    nodeList[i].IsFadeIn = true;
                    nodeList[i].Alpha = 0.0f;
                }
            }
            this.isFadeIn = false;
        }
        else
        {
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (nodeList[i].AlreadyHave)
                {
                    nodeList[i].IsFadeOut = true;
                    nodeList[i].Alpha = 1.0f;
                }
            }
            this.isFadeIn = true;
        }

        // Reschedules itself every 4 seconds; only CancelInvoke in ResetFadeEffect stops the
        // chain.
        Invoke("FadeEffect", 4.0f);
     }

    /// <summary>
    /// フェードイン/アウトをリセットする
    /// </summary>
    private void ResetFadeEffect()
    {
        // Without the cancel, the pending call and the call at the end of this method would each
        // schedule another one, giving two overlapping chains.
        CancelInvoke("FadeEffect");
        this.isFadeIn = true;
        // Clears every owned node's fade flags and alpha so the restarted cycle begins with a
        // fade-in from 0.
        for (int i = 0; i < nodeList.Count; i++)
        {
            if (nodeList[i].AlreadyHave)
            {
                nodeList[i].Alpha = 0.0f;
                nodeList[i].IsFadeIn = false;
                nodeList[i].IsFadeOut = false;
                nodeList[i].UpdateAlpha(0);
            }
        }
        // Starts the new fade-in immediately, and that call schedules the next toggle 4 seconds
        // later.
        FadeEffect();
    }

    /// <summary>
    /// スチル編成状況の初期化
    /// </summary>
    private void InitStillSet()
    {
        // Chooses the party from the top of the scene stack: "MultiEditSetting" selects the multi
        // set. getTrnUserStillSet uses _isMulti here, in CheckStillSetIndex and in AllDisable.
        _isMulti = false;

        if (MonoSingleton<SceneManager>.instance.getSceneStackPeek().Equals("MultiEditSetting"))
        {
            _isMulti = true;
        }

        // インデックスを初期化する
        this.indexImageStatus.Clear();
        // Seeds ten false entries; the assignments at the end of this method overwrite each one
        // from the saved set.
        bool[] tempBooleanArray = new bool[10];
        for (int i = 0; i < tempBooleanArray.Length; i++ )
        {
            this.indexImageStatus.Add(tempBooleanArray[i]);
        }
        // Cleared because InitStillSet runs again in the AllDisable callbacks; without this, ids
        // would accumulate.
        this.settingStillIdList.Clear();

        // 装備中のスチルデータの配列を作る
        var tmpStillSet = getTrnUserStillSet();
        var tmpStillList = new List<int>();
        tmpStillList.Add(tmpStillSet.trn_user_still_id0);
        tmpStillList.Add(tmpStillSet.trn_user_still_id1);
        tmpStillList.Add(tmpStillSet.trn_user_still_id2);
        tmpStillList.Add(tmpStillSet.trn_user_still_id3);
        tmpStillList.Add(tmpStillSet.trn_user_still_id4);
        tmpStillList.Add(tmpStillSet.trn_user_still_id5);
        tmpStillList.Add(tmpStillSet.trn_user_still_id6);
        tmpStillList.Add(tmpStillSet.trn_user_still_id7);
        tmpStillList.Add(tmpStillSet.trn_user_still_id8);
        tmpStillList.Add(tmpStillSet.trn_user_still_id9);

        // Converts each slot's user still id into a master id; empty slots (0) are skipped, so the
        // list can be shorter than ten.
        for (int i = 0; i < tmpStillList.Count; i++)
        {
            var temp = this.GetValidStillId(tmpStillList[i]);
            if (temp != 0) {
                this.settingStillIdList.Add(temp);
            }
        }
        
        var tmpSet = getTrnUserStillSet();

        // A slot counts as taken when its saved user still id is nonzero; e.g. if only slots 0 and
        // 2 are set, GetIndex next hands out 1.
        this.indexImageStatus[0] = tmpSet.trn_user_still_id0 == 0 ? false : true;
        this.indexImageStatus[1] = tmpSet.trn_user_still_id1 == 0 ? false : true;
        this.indexImageStatus[2] = tmpSet.trn_user_still_id2 == 0 ? false : true;
        this.indexImageStatus[3] = tmpSet.trn_user_still_id3 == 0 ? false : true;
        this.indexImageStatus[4] = tmpSet.trn_user_still_id4 == 0 ? false : true;
        this.indexImageStatus[5] = tmpSet.trn_user_still_id5 == 0 ? false : true;
        this.indexImageStatus[6] = tmpSet.trn_user_still_id6 == 0 ? false : true;
        this.indexImageStatus[7] = tmpSet.trn_user_still_id7 == 0 ? false : true;
        this.indexImageStatus[8] = tmpSet.trn_user_still_id8 == 0 ? false : true;
        this.indexImageStatus[9] = tmpSet.trn_user_still_id9 == 0 ? false : true;
    }

    /// <summary>
    /// 編成対象が「クエスト用」か「マルチ用」かを判断し、編成情報の入った構造体を返す
    /// </summary>
    /// <returns>対象キャラクターの編成情報が入った構造体</returns>
    private DBRecord.trnUserStillSet getTrnUserStillSet()
    {
        // The multi party set is returned only when InitStillSet saw the multi setting scene;
        // otherwise the normal quest set is returned.
        if (this._isMulti)
        {
            return StatusUtility.GetTrnUserStillSet(PartyType.MultiQuest);
        }
        return StatusUtility.GetTrnUserStillSet(PartyType.NormalQuest);
    }

    /// <summary>
    /// 空いている心画像の番地を取得し、使用中にする
    /// </summary>
    /// <returns>空いている番地。空きが無い時は-1</returns>
    private int GetIndex()
    {
        // Returns the lowest free slot, marks it taken and enables the equip button; e.g. with
        // slots 0-1 taken it returns 2. When all ten are taken it returns -1 and changes nothing.
        int index = -1;
        for (int i = 0; i < indexImageStatus.Count; i++)
        {
            if (!indexImageStatus[i])
            {
                index = i;
                indexImageStatus[i] = true;
                SetSettingButton(true);
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// 心画像の番地を空きに戻す
    /// </summary>
    /// <param name="index">空きに戻す番地</param>
    private void ReturnIndex(int index)
    {
        // Precondition: index must be a valid slot (0-9); a -1 would make the list indexer throw.
        // It also re-enables the equip button so the change can be saved.
        indexImageStatus[index] = false;
        SetSettingButton(true);
    }

    /// <summary>
    /// Normally writes id into one slot; a -1 id marks the slot empty. With isReset, index and id
    /// are ignored and all ten slots become -1.
    /// </summary>
    private void UpdateSavedStillId(int index, int id, bool isReset = false)
    {
        if (!isReset)
        {
            this.stillSetIds[index] = id;
        }
        else
        {
            for (int i = 0; i < stillSetIds.Length; i++ )
            {
                this.stillSetIds[i] = -1;
            }
        }
    }

    /// <summary>
    /// 既に設定されている場合に、設定されている番地を返す
    /// </summary>
    /// <param name="mstId"></param>
    private int CheckStillSetIndex(int mstId)
    {
        // Compares the argument with the saved slot fields, which hold user still ids
        // (GetValidStillId turns them into master ids), and AddStillNodeToList passes a user still
        // id. The first matching slot wins, and -1 means the id is not in the set.
        DBRecord.trnUserStillSet tempSet = getTrnUserStillSet();

        if (mstId == tempSet.trn_user_still_id0)
        {
            return 0;
        }

        if (mstId == tempSet.trn_user_still_id1)
        {
            return 1;
        }

        if (mstId == tempSet.trn_user_still_id2)
        {
            return 2;
        }

        if (mstId == tempSet.trn_user_still_id3)
        {
            return 3;
        }

        if (mstId == tempSet.trn_user_still_id4)
        {
            return 4;
        }

        if (mstId == tempSet.trn_user_still_id5)
        {
            return 5;
        }

        if (mstId == tempSet.trn_user_still_id6)
        {
            return 6;
        }

        if (mstId == tempSet.trn_user_still_id7)
        {
            return 7;
        }

        if (mstId == tempSet.trn_user_still_id8)
        {
            return 8;
        }

        if (mstId == tempSet.trn_user_still_id9)
        {
            return 9;
        }

        return -1;
    }

    /// <summary>
    /// 編成：決定ボタンの画像をアクティブ・非アクティブに切り替える
    /// </summary>
    /// <param name="isEnable"></param>
    private void SetSettingButton(bool isEnable)
    { 
        // On the first enable the button's current sprite is kept as the inactive one before the
        // active sprite replaces it, so the two can be swapped later without another load.
        if (isEnable)
        {
            equipButton.enabled = true;
            if (null == equipButtonActiveSprite)
            {
                equipButtonActiveSprite = Resources.Load<Sprite>("new/Still/memory_formation_button1");
                equipButtonInactiveSprite = equipButton.image.sprite;
            }
            equipButton.image.sprite = equipButtonActiveSprite;

        }
        else
        { 
            // Loaded only when disabling happens before any enable has captured the original
            // sprite.
            if (null == equipButtonInactiveSprite)
            {
                equipButtonInactiveSprite = Resources.Load<Sprite>("new/Still/memory_formation_button2");
            }
            equipButton.enabled = false;
            equipButton.image.sprite = equipButtonInactiveSprite;
        }
    }

    /// <summary>
    /// 編成解除時処理
    /// </summary>
    private void AllDisable()
    {
        // Ten zeros mean every slot is empty. The success callbacks re-read the saved set, strip
        // the hearts from equipped nodes, disable the equip button and reset stillSetIds.
        int[] tmpArray = new int[10];

        if (!this._isMulti)
        {
            //パーティメンバー（クエスト用）を更新する
            WebApi.GI().Chara_setStill(() =>
            {
                // indexImageStatusがチラつかなくなります
                this.InitStillSet();

                // ReturnIndex needs each node's indexOfBlackHeart, so it is called before that
                // field is reset to -1.
                for (int i = 0; i < nodeList.Count; i++)
                {
                    if (nodeList[i].isEquipped)
                    {
                        StillNode node = this.nodeList[i];

                        ReturnIndex(node.indexOfBlackHeart);
                        node.equippedImage.sprite = null;
                        node.equippedImage.gameObject.SetActive(false);
                        node.isEquipped = false;
                        node.indexOfBlackHeart = -1;
                    }
                }

                //右ウィンドウの心画像も解除する
                stillDetail.heartImage.sprite = null;
                // Must come after the loop, because each ReturnIndex call re-enables the button.
                SetSettingButton(false);

                bool isReset = true;
                UpdateSavedStillId(0, 0, isReset);
            },
                tmpArray
            );
        }
        else if (this._isMulti)
        {
            // 状態
            int tmpLev = 0;
            // Uses the id of the last character flagged for multi quest, since later matches
            // overwrite earlier ones; it stays 0 if none is flagged.
            foreach (var tmp in WebApi.GI().trnUserTable.trn_user_chara)
            {
                if (tmp.multi_quest_flg == 1)
                {
                    tmpLev = tmp.id;
                }
            }

            WebApi.GI().Multi_OrganizeParty(
                () =>
                {
                    // indexImageStatusがチラつかなくなります
                    this.InitStillSet();

                    // Same clean-up as the quest branch: equipped nodes give their slots back and
                    // lose their hearts.
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        if (nodeList[i].isEquipped)
                        {
                            StillNode node = this.nodeList[i];

                            ReturnIndex(node.indexOfBlackHeart);
                            node.equippedImage.sprite = null;
                            node.equippedImage.gameObject.SetActive(false);
                            node.isEquipped = false;
                            node.indexOfBlackHeart = -1;
                        }
                    }

                    //右ウィンドウの心画像も解除する
                    stillDetail.heartImage.sprite = null;
                    // Placed after the loop for the same reason as in the quest branch:
                    // ReturnIndex turns the button back on.
                    SetSettingButton(false);

                    bool isReset = true;
                    UpdateSavedStillId(0, 0, isReset);

                }, tmpLev, tmpArray);
        }
    }

    /// <summary>
    /// 編成中のユーザースチルIDから、そのスチルのマスターIDを取得する。
    /// 設定されていない場合は0を返却する
    /// </summary>
    /// <param name="settingStillId"></param>
    private int GetValidStillId(int settingStillId)
    {
        // 無い時は0
        if (settingStillId == 0)
        {
            // 0 means an empty slot; callers test for 0 and skip it.
            return 0;
        }

        // Looks up the owned still record by its user id and returns that record's master id.
        return WebApiUtility.getTrnUserStill_DataId(settingStillId).mst_still_id;
    }

    /// <summary>
    /// ノードリストを初期化する
    /// </summary>
    /// <param name="isOn"></param>
    private void ResetList(bool isOn = true)
    {
        // Shows every node by default; passing false hides every node before a filter shows the
        // matching ones again.
        for (int i = 0; i < nodeList.Count; i++)
        {
            nodeList[i].gameObject.SetActive(isOn);
        }
    }

    /// <summary>
    /// stillを絞り込む
    /// </summary>
    private void UpdateStillList()
    {
        // The selection is cleared first because filtering and sorting can hide or move the
        // selected node, and currentId is a list position.
        ChangeStillFrameForSort();

        //キャラクターフィルター処理
        if (memberButtons[memberButtons.Length - 1].GetValue())
        {
            // The last member toggle acts as "all": every node is shown, then in formation mode
            // unowned nodes are hidden again.
            ResetList();            
            if (!MonoSingleton<SceneManager>.instance.IsAlbumScene())
            {
                for (int i = 0; i < nodeList.Count; i++)
                {
                    if (!nodeList[i].AlreadyHave)
                    {
                        nodeList[i].gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // Toggle positions are compared directly with node.charaId, so toggle i matches
            // character id i; e.g. toggles 0 and 2 show nodes whose charaId contains 0 or 2.
            target.Clear();
            for (int i = 0; i < memberButtons.Length - 1; i++)
            {
                if (memberButtons[i].GetValue())
                {
                    target.Add(i);
                }
            }

            if (target.Count != 0)
            {
                // Everything is hidden first, then any node that matches at least one selected
                // character is shown; the break only leaves the innermost loop.
                ResetList(false);

                for (int i = 0; i < nodeList.Count; i++)
                {
                    for (int j = 0; j < target.Count; j++)
                    {
                        for (int k = 0; k < nodeList[i].charaId.Count; k++)
                        {
                            if (nodeList[i].charaId[k] == target[j])
                            {
                                nodeList[i].gameObject.SetActive(true);
                                break;
                            }
                        }                        
                    }
                }
            }
        }

        // With neither "all" nor any single member toggle on, every node is shown as if "all" were
        // chosen.
        if (!memberButtons[memberButtons.Length - 1].GetValue() && target.Count == 0)
        {
            ResetList();
        }

        //ジョブフィルター処理
        if (jobButtons[jobButtons.Length - 1].toggleValue)
        {
            //もし違うタイプのソートの場合にはソートを行う
            if (beforeSortType != sortType) SortNodeList();
        }
        else { 
            // The job pass only hides nodes, never shows them, so it narrows the member result to
            // cards that also match a selected job.
            target.Clear();
            for (int i = 0; i < jobButtons.Length - 1; i++)
            {
                if (jobButtons[i].toggleValue)
                {
                    target.Add(i);
                }
            }

            if (target.Count != 0)
            {
                //選択ジョブ以外を検索する
                List<bool> tempList = new List<bool>();

                //対象のジョブスチルを検索
                for (int i = 0; i < nodeList.Count; i++)
                {
                    // One flag per node, in the same order as nodeList, marking a match with any
                    // selected job.
                    tempList.Add(false);
                }

                for (int i = 0; i < nodeList.Count; i++)
                {
                    for(int j = 0; j < target.Count; j++)
                    {
                        for (int k = 0; k < nodeList[i].jobId.Count; k++)
                        {
                            if (nodeList[i].jobId[k] == target[j])
                            {
                                tempList[i] = true;
                            }
                        }
                    }
                }

                //対象ジョブ以外のスチルをOFFにする
                for (int i = 0; i < tempList.Count; i++)
                {
                    // Nodes without a matching job are hidden; nodes hidden by the member pass
                    // stay hidden.
                    if (!tempList[i])
                    {
                        nodeList[i].gameObject.SetActive(false);
                    }
                }
            }

            //もし違うタイプのソートの場合にはソートを行う
            if (beforeSortType != sortType) SortNodeList();
       }
    }

    /// <summary>
    /// 編成：決定ボタン
    /// </summary>
    private void EquipButtonListener()
    {
        // The target party depends on PlayerPrefs: when the multi key is absent the quest set (0)
        // is used, otherwise the multi set (1); settingPartyType also indexes trn_user_still_set.
        int settingIndex = -1;
        int settingPartyType = -1;

        if (!UnityEngine.PlayerPrefs.HasKey(PlayerPrefsUtility.PLAYER_PREFS_STILL_ORGANIZE_TARGET_INDEX_MULTI))
        {
            settingIndex = UnityEngine.PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_STILL_ORGANIZE_TARGET_INDEX);
            settingPartyType = 0;
        }
        else
        {
            settingIndex = UnityEngine.PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_STILL_ORGANIZE_TARGET_INDEX_MULTI);
            settingPartyType = 1;
        }
        int tempMstId = stillDetail.mstId;

        //指定したマスターIDのスチルデータ
        DBRecord.trnUserStill stillData = WebApiUtility.getTrnUserStill_MstId(tempMstId);
        //更新対象の編成データ
        DBRecord.trnUserStillSet tempStillSet = WebApi.GI().trnUserTable.trn_user_still_set[settingPartyType];

        // Empty slots (-1) are sent as 0. Positions are kept, so heart n on a card is slot n on
        // the server.
        int[] tempArray = { this.stillSetIds[0] == -1 ? 0 : this.stillSetIds[0], 
                              this.stillSetIds[1] == -1 ? 0 : this.stillSetIds[1],
                              this.stillSetIds[2] == -1 ? 0 : this.stillSetIds[2],
                              this.stillSetIds[3] == -1 ? 0 : this.stillSetIds[3],
                              this.stillSetIds[4] == -1 ? 0 : this.stillSetIds[4],
                              this.stillSetIds[5] == -1 ? 0 : this.stillSetIds[5],
                              this.stillSetIds[6] == -1 ? 0 : this.stillSetIds[6],
                              this.stillSetIds[7] == -1 ? 0 : this.stillSetIds[7],
                              this.stillSetIds[8] == -1 ? 0 : this.stillSetIds[8],
                              this.stillSetIds[9] == -1 ? 0 : this.stillSetIds[9]
                            };

        // On success the screen goes back and the key that chose this party is deleted, so the
        // next opening starts from the key check again.
        if (settingPartyType == 0)
        {
            //パーティメンバー（クエスト用）を更新する
            WebApi.GI().Chara_setStill(() =>
            {
                MonoSingleton<SceneManager>.instance.sceneBack();
                UnityEngine.PlayerPrefs.DeleteKey(PlayerPrefsUtility.PLAYER_PREFS_STILL_ORGANIZE_TARGET_INDEX);
            },
                tempArray
            );
        }
        else
        {
            object param = null;

            // The selected multi character id is passed as a boxed int, or null when that key is
            // not stored.
            if (UnityEngine.PlayerPrefs.HasKey(PlayerPrefsUtility.PLAYER_PREFS_MULTI_SELECTED_CHARACTER_ID))
            {
                param = UnityEngine.PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_MULTI_SELECTED_CHARACTER_ID);
            }

            WebApi.GI().Multi_OrganizeParty(() =>
            {
                MonoSingleton<SceneManager>.instance.sceneBack();
                // Deleting the multi key means a later opening picks the quest party unless the
                // key is set again.
                UnityEngine.PlayerPrefs.DeleteKey(PlayerPrefsUtility.PLAYER_PREFS_STILL_ORGANIZE_TARGET_INDEX_MULTI);
            },
                param, tempArray
            );
        }
    }

    private int GetOnNodeCoountInList()
    {
        // Counts nodes whose own active flag is on, which after UpdateStillList means the cards
        // that passed the filters.
        int count = 0;
        for (int i = 0; i < nodeList.Count; i++)
        {
            if (nodeList[i].gameObject.activeSelf)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// スチルを大きく表示させる
    /// </summary>
    private void ShowStillImage()
    {
        // With no selection, the image is loaded from Resources using preOrderPath. Otherwise the
        // STILL_CARD bundle for that still's number and id is loaded, and the texture is set in
        // its callback.
        int index = stillDetail.currentId;
        if (index == -1)
        {
            stillDetailImage.texture = Resources.Load<Texture>(preOrderPath);
            stillName.text = preOrderStillName;
        }
        else
        {
            var mst = WebApiUtility.getMstStill(nodeList[index].MstId);
            // Hidden while the bundle loads so the previous card's texture is not shown under the
            // new name.
            stillDetailImage.enabled = false;
            AssetBundleManager.instance.loadAssetBundle(
                (ab)=>
                {
                    stillDetailImage.enabled = true;
                    stillDetailImage.texture = ab.Load(string.Empty + nodeList[index].stillLargeImagePath, typeof(Texture)) as Texture;
                    stillName.text = nodeList[index].stillName;
                    return true;
                },
                AssetBundleManager.ResourceType.STILL_CARD,
                mst.number,
                mst.id
            );
        }

        // These copies run at once and do not wait for the bundle, so they come from whatever the
        // right window shows now.
        limitBreakInStillCard.text = stillDetail.limitBreak.text;
        targetMemberInStillCard.text = stillDetail.targetMember.text;
        descriptionInStillCard.text = stillDetail.stillDesc.text;

        for (int i = 0; i < jobIcons.Length; i++)
        {
            // Copies visibility by position, so jobIconsInStillCard must have at least as many
            // entries as jobIcons.
            jobIconsInStillCard[i].SetActive(jobIcons[i].activeSelf);
        }
    }
    /// <summary>
    /// True in formation mode; it gates heart display and equip toggling on tap. It must be set
    /// before the first AddStillNodeToList call.
    /// </summary>
    private bool isFromMemoryForm;

    /// <summary>
    /// スチルノードを作成してリストに追加する
    /// </summary>
    /// <param name="index"></param>
    private void AddStillNodeToList(int index)
    {
        /// マスターデータの一枚目が取得される
        var tempStillData = WebApiUtility.getMstStill_Index(index);
        /// ユーザーデータの一枚目が取得される
        DBRecord.trnUserStill tempTrnUserStillData = WebApiUtility.getTrnUserStill_MstId(tempStillData.id);
        // Each card is a new prefab instance under parent, with the parent's scale copied onto it.
        GameObject obj = (GameObject)Instantiate(Resources.Load(NODE_PATH));
        Transform trs = obj.transform;
        trs.SetParent(parent);
        trs.localScale = parent.localScale;
        var node = obj.GetComponent<StillNode>();

        bool isExist = true;
        bool isHoro = false;

        /// 指定した番地で取得したスチルデータが存在しないときは、持っていない状態のスチルノードを作成
        if (tempTrnUserStillData == null)
        {
            isExist = false;
        }

        // ホロ化したスチルデータを持っていればそちらを取得
        DBRecord.trnUserStill tempType0data = WebApiUtility.getTrnUserStill_Type(tempStillData.number, 1);
        // If the player owns the type-1 record for the same still number, both the user and the
        // master data switch to it, and the card counts as owned even when the first row is not.
        if (tempType0data != null)
        {
            isHoro = true;
            isExist = true;
            tempTrnUserStillData = WebApiUtility.getTrnUserStill_MstId(tempType0data.mst_still_id);
            tempStillData = WebApiUtility.getMstStill_Type(tempStillData.number, 1);
        }

        ////実際に持っている場合
        if (isExist)
        {
            node.trnId = tempTrnUserStillData.id;
            node.StillNo = tempStillData.number;
            node.AlreadyHave = true;

            //限界突破数を入力
            int seriousLimitBreak = tempStillData.limit_max;
            // e.g. limit_num 3 with limit_max 5 shows "3/5".
            int limitBreakNum = tempTrnUserStillData.limit_num;

            node.limitBreakNum = limitBreakNum;

            //ホロ化が可能かどうかtrue:false
            bool isHolo = tempStillData.horo_flg == 0 ? false : true;
            node.limitBreak.text = limitBreakNum + "/" + seriousLimitBreak;
            string holoString = "_n";
            if (isHolo)
            {
                holoString = "_h";
                node.isHolo = true;
            }
            else
            {
                node.isHolo = false;
            }

            //現在装備しているスチルかどうか
            bool isEquip = false;
            // The card is equipped when its master id appears in the saved formation.
            for (int i = 0; i < settingStillIdList.Count; i++)
            {
                if (tempStillData.id == settingStillIdList[i])
                {
                    isEquip = true;
                    break;
                }
            }
            
            node.isEquipped = isEquip;
            node.indexOfBlackHeart = -1;

            // Only in formation mode: the heart shows the card's saved slot, and stillSetIds is
            // seeded so slots left unchanged are sent back as they were. E.g. slot 4 holding user
            // still 57 shows heart sprite 4 and sets stillSetIds[4] = 57.
            if (this.isFromMemoryForm && isEquip)
            {
                node.equippedImage.gameObject.SetActive(true);
                int tempIndex = CheckStillSetIndex(tempTrnUserStillData.id);
                node.indexOfBlackHeart = tempIndex;
                node.equippedImage.sprite = this.indexImageList[tempIndex];
                UpdateSavedStillId(tempIndex, tempTrnUserStillData.id);
            }

            // Icon name is the prefix plus the master image_id.
            node.stillImage.sprite = stillIconAssetBundle.Load(
                string.Format("{0}{1}", STILL_ICON_PATH, tempStillData.image_id),
                typeof(Sprite))
                as Sprite;

            // Taken from the user record, so after the type-1 switch it is the type-1 master id.
            node.MstId = tempTrnUserStillData.mst_still_id;

            //限界突破による効果を文字列から置き換える(マスターデータ参照)
            node.description = TrnUserDataUtility.ConvertStillEffectText(tempTrnUserStillData, tempStillData);
            node.charaId = WebApiUtility.getMstStillCharaList(tempTrnUserStillData.mst_still_id);
            node.jobId = WebApiUtility.getMstStillJobList(tempTrnUserStillData.mst_still_id);

            node.stillName = tempStillData.name;
            node.stillLargeImagePath = string.Format("{0}", tempStillData.image_id);

            // A long press also opens the large card view; a plain click only updates the right
            // window.
            node.button.onLongPress.AddListener(() =>
            {
                nodeTapped(node, true);
            });
            node.button.onClick.AddListener(() =>
            {
                nodeTapped(node, false);
            });


        }
        else
        {
            // Unowned cards get the placeholder icon, no limit break or number display, and no
            // listeners, so tapping them does nothing.
            node.AlreadyHave = false;
            node.limitBreak.transform.parent.gameObject.SetActive(false);
            node.stillImage.sprite = frameList[3];  ///持っていないので「？」化
            node.numberImage.SetActive(false);
        }

        // Both start as the creation position; SortNodeList later rewrites index, and originIndex
        // is kept as it was.
        node.index = index;
        node.originIndex = index;
        this.nodeList.Add(node);
    }

    /// <summary>
    /// ノードタップ時イベント
    /// </summary>
    /// <param name="node"></param>
    private void nodeTapped(StillNode node, bool isLongPress)
    {
        // In formation mode a tap toggles the card: an equipped card frees its slot and its
        // stillSetIds entry becomes -1; an unequipped card takes the lowest free slot and stores
        // its trnId there. If all ten slots are taken, nothing changes.
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        // アルバムからの遷移時は編成テキストを表示しない
        if (isFromMemoryForm)
        {
            if (node.selectedImage.gameObject.activeSelf)
            {
                /// 編成中の時
                if (node.isEquipped)
                {
                    ReturnIndex(node.indexOfBlackHeart);
                    // Must run before indexOfBlackHeart is reset to -1 below, because it uses that
                    // value as the slot.
                    UpdateSavedStillId(node.indexOfBlackHeart, -1);
                    node.equippedImage.sprite = null;   //デフォルト心画像へ
                    node.equippedImage.gameObject.SetActive(false);
                    node.isEquipped = false;
                    node.indexOfBlackHeart = -1;
                }
                /// 未編成時
                else
                {
                    int tempIndex = GetIndex();
                    if (-1 != tempIndex)
                    {
                        node.equippedImage.sprite = indexImageList[tempIndex];
                        node.equippedImage.gameObject.SetActive(true);
                        node.indexOfBlackHeart = tempIndex;
                        node.isEquipped = true;
                        // The user still id goes into the slot; EquipButtonListener sends it
                        // unchanged.
                        UpdateSavedStillId(tempIndex, node.trnId);
                    }

                }
            }
            else
            {
                /// 編成中の時
                if (node.isEquipped)
                {
                    ReturnIndex(node.indexOfBlackHeart);
                    UpdateSavedStillId(node.indexOfBlackHeart, -1);
                    node.equippedImage.sprite = null;   //デフォルト心画像へ
                    node.equippedImage.gameObject.SetActive(false);
                    node.isEquipped = false;
                    node.indexOfBlackHeart = -1;
                }
                /// 未編成時
                else
                {
                    int tempIndex = GetIndex();
                    if (-1 != tempIndex)
                    {
                        node.equippedImage.sprite = indexImageList[tempIndex];
                        node.equippedImage.gameObject.SetActive(true);
                        node.indexOfBlackHeart = tempIndex;
                        node.isEquipped = true;
                        UpdateSavedStillId(tempIndex, node.trnId);
                    }
                }
            }
        }

        // The right window updates in both modes; only the equip toggling above depends on the
        // mode.
        ShowStillDetail(node);

        // A long press also shows the close button and opens the large card with the same data.
        if (isLongPress)
        {
            closeButton.gameObject.SetActive(true);
            ShowStillImage();
        }
    }

    /// <summary>
    /// リストをソートする
    /// </summary>
    private void SortNodeList()
    {
        // Clears the selection first, because the selected node's list position is about to
        // change.
        ChangeStillFrameForSort();

        //trnIdで並び替える(新着順)
        switch (sortType)
        {
            case SORT_TYPE_NEW_ARRIVE:
                // Descending by trnId, so newer records come first; e.g. trnIds 5, 9, 2 become 9,
                // 5, 2.
                nodeList.Sort((a, b) =>
                {
                    //IDを使ってスチルを並び替える
                    return b.trnId - a.trnId;
                });
                break;
            case SORT_TYPE_LIMIT_BREAK:
                // Descending by limit break count; List.Sort is not stable, so cards with equal
                // counts may swap places.
                nodeList.Sort((a, b) =>
                {
                    return b.limitBreakNum - a.limitBreakNum;
                });
                break;
            default:
                break;
        }

        // Sibling order mirrors the list so the grid displays the sorted order, and index is
        // refreshed so currentId lookups stay correct.
        for (int i = 0; i < nodeList.Count; i++)
        {
            nodeList[i].transform.parent = parent;
            nodeList[i].transform.SetSiblingIndex(i);
            nodeList[i].index = i;
        }

        // Unowned cards are hidden after every sort, in the album as well as in formation mode.
        for (int i = 0; i < nodeList.Count; i++)
        {
            if (!nodeList[i].AlreadyHave)
            {
                this.nodeList[i].gameObject.SetActive(false);
            }
        }

        // Recording the applied type stops UpdateStillList from sorting again until a different
        // type is chosen.
        beforeSortType = sortType;
    }

    /// <summary>
    /// タイプを選択する
    /// </summary>
    /// <param name="sortType"></param>
    private void SetSortType(int sortType)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE();
        // Only records the choice; UpdateStillList applies it on the next confirm.
        this.sortType = sortType;
    }

    /// <summary>
    /// 右ウィンドウを処理
    /// </summary>
    /// <param name="node"></param>
    private void ShowStillDetail(StillNode node)
    {
        // Opens the right window if it is closed. The heart part below runs even for the card
        // already shown, so re-tapping after a toggle updates the heart.
        if (!stillDetail.body.activeSelf)
        {
            stillDetail.Init(true);
        }

        //心画像埋め込み
        if (node.isEquipped && this.isFromMemoryForm)
        {
            stillDetail.heartImage.sprite = node.equippedImage.sprite;
            stillDetail.equippedImage.SetActive(true);            
        }
        else
        {
            stillDetail.equippedImage.SetActive(false);            
        }

        // Re-tapping the shown card stops here, leaving the texts, icons and selection frame as
        // they are.
        if (stillDetail.currentId == node.index)
        {
            return;
        }

        //離した際のカードの画像
        stillDetail.stillName.text = node.stillName;

        //限界突破数
        stillDetail.limitBreak.text = node.limitBreak.text;

        //カードの画像
        stillDetail.stillImage.sprite = node.stillImage.sprite;

        //説明文
        stillDetail.stillDesc.text = node.description;
        stillDetail.mstId = node.MstId;

        //キャラ名表示
        string charaNames = string.Empty;
        // Names are joined with COMMA; e.g. ids [0, 2] give name0、name2. Unknown ids add an empty
        // string.
        for (int i = 0; i < node.charaId.Count; i++)
        {
            charaNames += GetCharaName(node.charaId[i]);
            if (i != node.charaId.Count - 1)
            {
                charaNames += COMMA;
            }
        }

        stillDetail.targetMember.text = charaNames;

        //ジョブアイコン名表示
        for (int i = 0; i < jobIcons.Length; i++)
        {
            // All icons are turned off, then switched on by job id; node.jobId values index
            // jobIcons directly.
            jobIcons[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < node.jobId.Count; i++)
        {
            jobIcons[node.jobId[i]].SetActive(true);
        }

        // Both are list positions; ChangeStillFrame uses beforeId to remove the old highlight.
        stillDetail.beforeId = stillDetail.currentId;
        stillDetail.currentId = node.index;

        // Saved so ShowStillImage can still show this card after the selection is cleared.
        preOrderPath = string.Empty   + nodeList[node.index].stillLargeImagePath;
        preOrderStillName = node.stillName;
    
        ChangeStillFrame(node);
    }

    /// <summary>
    ///選択したスチルカードにselectedImageをつける
    /// </summary>
    /// <param name="node"></param>
    private void ChangeStillFrame(StillNode node)
    {
        // Highlights the new card and then removes the highlight from the previous one, unless
        // nothing was selected before (-1).
        node.SetActiveOfSelectedImage(true);
        int beforeId = stillDetail.beforeId;

        if (beforeId == -1)
        {
            return;
        }

        nodeList[beforeId].SetActiveOfSelectedImage(false);
    }

    /// <summary>
    /// 選択したスチルカードのselectedImageをリセット
    /// </summary>
    private void ChangeStillFrameForSort()
    {
        // Removes the selected card's highlight, marks the selection empty and calls Init(false)
        // on the right window; nothing happens if no card is selected.
        int beforeId = stillDetail.currentId;

        if (beforeId == -1)
        {
            return;
        }

        nodeList[beforeId].SetActiveOfSelectedImage(false);

        stillDetail.currentId = -1;
        stillDetail.Init(false);
    }

    /// <summary>
    /// キャラIDからキャラ名を取得する
    /// </summary>
    /// <param name="charaId"></param>
    private string GetCharaName(int charaId)
    {
        // Linear search through the parallel lists; it returns an empty string when the id is not
        // found.
        string target = string.Empty;

        for (int i = 0; i < charaNameList.Count; i++)
        {
            if (charaId == charaIdList[i])
            {
                target = charaNameList[i];
                break;
            }
        }

        return target;
    }

    /// <summary>
    /// ジョブIDからジョブ名を取得する
    /// </summary>
    /// <param name="jobId"></param>
    private string GetJobName(int jobId)
    {
        // Same lookup as GetCharaName, over the job lists, and it also returns an empty string on
        // a miss.
        string target = string.Empty;
        for (int i = 0; i < jobNameList.Count; i++)
        {
            if (jobId == jobIdList[i])
            {
                target = jobNameList[i];
                break;
            }
        }

        return target;
    }

    /// <summary>
    /// 指定したスチル番号が既にリストにあれば、その番地を返す
    /// </summary>
    /// <returns>見つからない時は-1</returns>
    private int IsAlreadyEnteredNumber(int stillNumber)
    {
        // Returns the first list position whose StillNo matches, or -1; positions follow the
        // current sort order.
        for (int i = 0; i < nodeList.Count; i++)
        {
            if (stillNumber == nodeList[i].StillNo)
            {
                return i;
            }
        }

        return -1;
    }
}
