/*
 * Plays the conversation shown after a quest: one speech node per line, alternating right and left
 * prefabs, scrolling the list and voicing each line before the next one appears. Start uses the
 * dungeon's end story for endType 1 when the dungeon has an end_text_id, and otherwise builds a
 * review from mstReview rows. It then starts loading voice asset bundles into _voiceAssetBundles,
 * keyed by chara info id, and checkVoiceFile waits until the first line's bundle has arrived. From
 * there the chain runs like this: addContent builds a node and gives its BaloonControl the line
 * index, the balloon's tween end calls OnBalloonEffectEnd to play the clip, and Update adds the
 * next node once the voice stops. touchScreen can add nodes early, and the skip button ends the
 * talk and picks the next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ReviewControl : MonoBehaviour
{
    private const string TALK_FACE_IMG_PATH = "Sprites/Face/";
    private const string NEXT_IMG_PATH = "new/Talk/area_next_button";

    [SerializeField]
    private UnityEngine.Object talk_R;

    [SerializeField]
    private UnityEngine.Object talk_L;

    [SerializeField]
    private GameObject parentOfContent;

    [SerializeField]
    private Image _skipButton;

    [SerializeField]
    private AudioSource _characterVoice;

    /// <summary>
    /// Set by playVoice once a clip starts, or after a one-second wait when there is none. Update
    /// clears it when it adds the next node.
    /// </summary>
    private bool _beginPlayVoice = false;

    [SerializeField]
    private RawImage _bgImage;

    /// <summary>
    /// Filled by the asset bundle load callbacks, which may arrive after Start has returned.
    /// checkVoiceFile and OnBalloonEffectEnd look up the speaker's id here.
    /// </summary>
    private readonly Dictionary<int, AssetBundle> _voiceAssetBundles = new Dictionary<int, AssetBundle>();

    private int _mstDungeonId;

    /// <summary>
    /// Fixed to 143 in addContent just before each scroll.
    /// </summary>
    private float _nodeHeight = 0f;
    private int _talkCount;
    /// <summary>
    /// Replaced with the line count in Start. Reaching it marks the talk as finished.
    /// </summary>
    private int _talkMax = 20;

    /// <summary>
    /// Side of the next node. getPrefab reads it and flips it every time a node is built.
    /// </summary>
    TURN _talkState = TURN.LEFT;


    private List<TalkControl.StoryTextElement> _textList;
    private QuestResultData _questResultData;
    /// <summary>
    /// Once true, taps and Update add no more nodes.
    /// </summary>
    private bool _talkFinished;

    private void Start()
    {
        var gameData = SingletonMono<GameDataManager>.Instance;

        // クエストの結果データを取得する
        _questResultData = gameData.QuestResultData;

        // マスタからダンジョンデータを取得する
        DBRecord.mstDungeon dungeon = WebApiUtility.getMstDungeon(_questResultData.DungeonId);

        // With no dungeon record, Start returns before building any lines or loading voices, so
        // nothing is ever shown.
        if (dungeon == null)
        {
            return;
        }
        _mstDungeonId = dungeon.id;

        Initialize();


        //何かしら登録してあったら
        if (_questResultData.endType == 1 && !string.IsNullOrEmpty(dungeon.end_text_id))
        {
            _textList = TalkControl.CreateStoryTextList(dungeon.end_text_id);

            SetupVoiceResource(TalkControl.StoryType.QuestEndStory);
        }
        else
        {
            // The end story is used only when it is set. Otherwise the review lines come from
            // master data.
            _textList = CreateReviewTextList();

            SetupVoiceResource(TalkControl.StoryType.Review);
        }

        //ボイスのボリュームを格納
        _characterVoice.volume = PlayerPrefs.GetFloat(PlayerPrefsUtility.PLAYER_PREFS_SETTING_VOICE_VOLUME, 1f);

        _talkMax = _textList.Count;
        // _talkCount is still 0 here, so only the first line's speaker is waited for.
        StartCoroutine(checkVoiceFile(_talkCount));
    }

    /// <summary>
    /// ボイスの読み込みが完了しているかチェック
    /// </summary>
    /// <param name="talkCount"></param>
    /// <returns></returns>
    IEnumerator checkVoiceFile(int talkCount)
    {
        var textElement = _textList[talkCount];

        // The bundle arrives through an asynchronous callback, so this waits one frame and checks
        // again in a nested coroutine until the entry exists.
        if (!_voiceAssetBundles.ContainsKey(textElement.CharaInfoId))
        {
            yield return null;

            yield return StartCoroutine(checkVoiceFile(talkCount));
        }
        else
        {
            // Runs once, for the first node. Later nodes come from Update and touchScreen.
            addContent(_talkState);

            yield break;
        }
    }

    private void Initialize()
    {
        var dungeon = WebApi.GI().masterDataTable.mst_dungeon.FirstOrDefault(d => d.id == _questResultData.DungeonId);

        if (dungeon == null)
        {
            return;
        }

        // Only sets the background image. A missing dungeon leaves it unchanged.
        AssetBundleUtility.setBackgroundImage(_bgImage, dungeon.image_id);
    }


    /// <summary>
    /// Builds review lines from mstReview rows. Each row is selected by chara info id, turn and
    /// situation strings, and every list is sorted by turn.
    /// </summary>
    private List<TalkControl.StoryTextElement> CreateReviewTextList()
    {
        var dungeon = WebApiUtility.getMstDungeon(_questResultData.DungeonId);
        var turnCharaInfoIdList = GetTurnCharaList(_questResultData.Party);

        var reviewInfoListDictionary = new Dictionary<string, List<DBRecord.mstReview>>();
        var reviewInfoList = new List<DBRecord.mstReview>();

        if (_questResultData.endType == 1)
        {
            var eventStatuses = _questResultData.EventStatuses;

            var damagedHp = eventStatuses[0].PartyHp;
            var currentHp = eventStatuses[eventStatuses.Count - 1].PartyHp;
            // The first event's party HP is the base. For example, 200 at the first event and 130
            // at the last give 0.65, which falls in "60-80".
            float hpRatio = (float)currentHp / (float)damagedHp;

            string healthRange;
            if (0.8 <= hpRatio) {
                healthRange = "80-100";
            }
            else if (0.6 <= hpRatio)
            {
                healthRange = "60-80";
            }
            else if (0.4 <= hpRatio)
            {
                healthRange = "40-60";
            }
            else
            {
                healthRange = "0-40";
            }

            // 討伐レビュー
            foreach (var turnCharaInfoIdData in turnCharaInfoIdList)
            {
                // Key is the turn and Value the chara info id, so each turn in GetTurnCharaList
                // yields exactly one row.
                reviewInfoList.Add(GetReview(turnCharaInfoIdData.Value, turnCharaInfoIdData.Key, "clear", healthRange, string.Empty));
            }

            // 順番でソート
            reviewInfoList = reviewInfoList.OrderBy(review => review.turn).ToList();

            reviewInfoListDictionary.Add("progress", reviewInfoList);
        }
        else
        {
            // 敗北レビュー
            var reviewInfoFactorList = new List<DBRecord.mstReview>();
            var reviewInfoFactorType = new List<DBRecord.mstReview>();
            string otherFactorType;
            string failFactorType;
            // Sets the cause string (failFactorType) and its target (otherFactorType) used to pick
            // the "factor" rows.
            CheckFailFactor(this._questResultData.ReviewStatus, out failFactorType, out otherFactorType);

            foreach (var turnCharaInfoIdData in turnCharaInfoIdList)
            {
                reviewInfoFactorList.Add(GetReview(turnCharaInfoIdData.Value, turnCharaInfoIdData.Key, "factor", failFactorType, otherFactorType));
            }

            // 順番でソート
            reviewInfoFactorList = reviewInfoFactorList.OrderBy(x => x.turn).ToList();

            // クエスト進捗レビュー
            int actionCount = this._questResultData.FinishedActionCount;
            int targetCount = dungeon.action_count;
            // For example, 4 of 10 actions gives 0.4 and "overhalf", and 6 of 10 gives 0.6 and
            // "lesshalf".
            float ratio = (float)actionCount / (float)targetCount;
            string ratioString = ratio < 0.5f ? "overhalf" : "lesshalf";

            foreach (var turnCharaInfoIdData in turnCharaInfoIdList)
            {
                reviewInfoFactorType.Add(GetReview(turnCharaInfoIdData.Value, turnCharaInfoIdData.Key, "progress", ratioString, string.Empty));
            }

            // 順番でソート
            reviewInfoFactorType = reviewInfoFactorType.OrderBy(x => x.turn).ToList();

            reviewInfoListDictionary.Add("progress", reviewInfoFactorType);
            reviewInfoListDictionary.Add("factor", reviewInfoFactorList);
        }

        var storyTextElementList = new List<TalkControl.StoryTextElement>();
        foreach (KeyValuePair<string, List<DBRecord.mstReview>> reviewInfoDataDictionary in reviewInfoListDictionary)
        {
            var reviewInfoDataList = reviewInfoDataDictionary.Value;
            foreach (DBRecord.mstReview reviewInfo in reviewInfoDataList)
            {
                // Every selected row becomes one displayed line, taken from the "progress" and
                // "factor" lists.
                storyTextElementList.Add(new TalkControl.StoryTextElement(reviewInfo));
            }
        }

        return storyTextElementList;
    }

    /// <summary>
    /// Checks the flags in a fixed order, and the first one set decides: enemy damage, trap damage,
    /// time up, low attack, low speed. If none is set the result is "level" with no target.
    /// </summary>
    private static void CheckFailFactor(QuestReviewStatus findStatus, out string situation2, out string target)
    {
        if (findStatus.IsEnemyDamage)
        {
            situation2 = "damage";
            target = "enemy";
            return;
        }
        if (findStatus.IsTrapDamage)
        {
            situation2 = "damage";
            target = "trap";
            return;
        }
        if (findStatus.IsTimeUp)
        {
            situation2 = "timeup";
            target = string.Empty;
            return;
        }
        if (findStatus.IsLowAttack)
        {
            situation2 = "attack";
            target = "boss";
            return;
        }
        if (findStatus.IsLowSpeed)
        {
            situation2 = "speed";
            target = "boss";
            return;
        }

        situation2 = "level";
        target = string.Empty;
    }

    /// <summary>
    /// レビューテーブルから対応するレビュー情報を取得
    /// </summary>
    /// <param name="charaInfoId"></param>
    /// <param name="turn"></param>
    /// <param name="situation1"></param>
    /// <param name="situation2"></param>
    /// <param name="targetType"></param>
    /// <returns></returns>
    private static DBRecord.mstReview GetReview(int charaInfoId, int turn, string situation1, string situation2, string targetType)
    {
        // Linear search for the first row whose five fields all match. If none matches it throws,
        // so master data must hold a row for every turn and situation combination the party can
        // produce.
        DBRecord.mstReview[] reviewInfo = WebApi.GI().masterDataTable.mst_review;
        int length = reviewInfo.Length;
        for (int i = 0; i < length; i++)
        {
            if (reviewInfo[i].chara_info_id == charaInfoId && reviewInfo[i].turn == turn && reviewInfo[i].situation1 == situation1 && reviewInfo[i].situation2 == situation2 && reviewInfo[i].targe_type == targetType)
            {
                return reviewInfo[i];
            }
        }

        throw new SystemException("reviewInfoの指定が不正");
    }

    /// <summary>
    /// ターンのキャラリストを取得
    /// ※リーダーは1, 4
    /// </summary>
    /// <param name="party"></param>
    /// <returns></returns>
    private Dictionary<int, int> GetTurnCharaList(DBRecord.trnUserParty party)
    {
        // リーダーが先頭でターンのキャラリスト
        var charaList = new Dictionary<int, int>();

        int turn = 0;
        foreach (var charaId in WebApiUtility.GetCharaDataIds(party))
        {
            if (charaId == 0)
            {
                continue;
            }

            var chara = Array.Find(_questResultData.Characters, chara1 => charaId == chara1.id);
            int charaInfoId = chara.chara_info_id;

            // リーダーは1と4に追加
            if (charaId == party.leader_chara_data_id)
            {
                charaList.Add(1, charaInfoId);
                charaList.Add(4, charaInfoId);
            }
            else
            {
                int j = 2 + turn;
                charaList.Add(j, charaInfoId);

                ++turn;
            }
        }

        return charaList;
    }


    /// <summary>
    /// The Review type loads one VOICE_REVIEW bundle for each party member. QuestEndStory loads a
    /// single VOICE_DUNGEON bundle for the dungeon.
    /// </summary>
    private void SetupVoiceResource(TalkControl.StoryType storyType)
    {
        DBRecord.trnUserParty party = _questResultData.Party;

        //キャラidリスト作成
        List<int> charaInfoIdList = new List<int>();

        foreach (var charaDataId in WebApiUtility.GetCharaDataIds(party))
        {
            if (charaDataId == 0)
            {
                continue;
            }

            //キャラデータ
            var chara = Array.Find(_questResultData.Characters, chara1 => charaDataId == chara1.id);

            // キャラ情報IDを追加
            charaInfoIdList.Add(chara.chara_info_id);
        }

        var charaInfoIdArray = charaInfoIdList.ToArray();

        //アセットバンドルロード
        switch (storyType)
        {
            case TalkControl.StoryType.Review:

                foreach (int charaInfoid in charaInfoIdArray)
                {

                    // A local copy gives each load callback its own id to store the bundle under.
                    int id = charaInfoid;
                    AssetBundleManager.instance.loadAssetBundle(ab =>
                    {
                        _voiceAssetBundles[id] = ab;
                        return true;
                    }, AssetBundleManager.ResourceType.VOICE_REVIEW, 0, charaInfoid, 0);
                }

                break;

            case TalkControl.StoryType.QuestEndStory:


                AssetBundleManager.instance.loadAssetBundle(ab =>
                {
                    foreach (var charaInfo in WebApi.GI().masterDataTable.mst_chara)
                    {
                        // The single dungeon bundle is registered under every mstChara id, so any
                        // speaker in the end story finds it.
                        _voiceAssetBundles[charaInfo.id] = ab;
                    }
                    return true;
                }, AssetBundleManager.ResourceType.VOICE_DUNGEON, 1, _mstDungeonId, 0);

                break;
        }
    }

    public void touchScreen()
    {
        if (_talkFinished)
        {
            return;
        }

        // A tap adds the next node at once, without waiting for the current voice to end.
        switch (_talkState)
        {
            case TURN.RIGHT:
                addContent(TURN.LEFT);
                break;

            case TURN.LEFT:
                addContent(TURN.RIGHT);
                break;
        }
    }

    /// <summary>
    /// スキップ押したとき
    /// </summary>
    public void OnPressSkip()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        // Skip leaves the scene straight away, whether or not all lines have been shown.
        talkEnd();
    }

    private void addContent(TURN turn)
    {
        // _talkCount points at the next unshown line. Callers stop before it reaches _talkMax.
        TalkControl.StoryTextElement textElement = _textList[_talkCount];

        DBRecord.mstChara charaInfo = WebApiUtility.getMstChara(textElement.CharaInfoId);

        //スクロールViewのContent部分にタッチした時、表示されているところに
        //プレハブで用意した会話ファブを追加
        GameObject node = (GameObject)Instantiate(getPrefab(turn));

        //追加したノードのContent部分に設定、スケールの初期化をし、位置調整
        node.transform.SetParent(this.parentOfContent.transform);
        // The node is parented under the scroll content and given the content's scale, then placed
        // at its local origin. Final placement is left to ResetContentPosition.
        node.transform.localScale = this.parentOfContent.transform.localScale;
        node.transform.localPosition = new Vector3(0, 0, 0);

        //Faceに表情を反映
        node.transform.FindChild("Face").GetComponent<Image>().sprite = getFaceSprite(charaInfo.identifier, textElement.Expression);

        //baloonTextに文字列を格納
        node.transform.FindChild("Baloon/Text").GetComponent<Text>().text = textElement.Text;

        //Nameにキャラ名格納
        node.transform.FindChild("Name").GetComponent<Text>().text = charaInfo.name;

        //キャラに声があったら
        node.transform.FindChild("Speaker").gameObject.SetActive(!string.IsNullOrEmpty (textElement.VoiceId));

        //Balloon画像取得
        BaloonControl bc = node.transform.FindChild("Baloon").GetComponent<BaloonControl>();

        //Balloonにコール
        if (bc != null)
        {
            // The balloon returns this index after its pop-in tween, so the voice matches the line
            // even after _talkCount has moved on.
            bc.Initialize(_talkCount, OnBalloonEffectEnd);
        }
        
        _nodeHeight = 143.0f;

        //上にスライド
        scrollToBottom();

        _talkCount++;

        //会話数が最大数を超えたら（最後の会話だったら）
        if (_talkCount == _talkMax) {
            _talkFinished = true;
            _skipButton.sprite = Resources.Load<Sprite>(NEXT_IMG_PATH);
        }
    }

    private UnityEngine.Object getPrefab(TURN turn)
    {
        // Returns the prefab for the current side and flips _talkState, so nodes alternate talk_R,
        // talk_L, talk_R, and so on. The first node uses talk_L, because _talkState starts as
        // LEFT.
        if (_talkState == TURN.RIGHT) {
            _talkState = TURN.LEFT;
            return talk_R;
        }
        else if (_talkState == TURN.LEFT) {
            _talkState = TURN.RIGHT;
            return talk_L;
        }

        return null;
    }

    /// <summary>
    /// Balloonの表示が終わったらボイスを流す
    /// </summary>
    private void OnBalloonEffectEnd(int talkCount)
    {
        TalkControl.StoryTextElement textElement = _textList[talkCount];

        // The clip is loaded by the line's voice id from the speaker's bundle. A missing clip
        // reaches playVoice as null.
        var clip = _voiceAssetBundles[textElement.CharaInfoId].Load(textElement.VoiceId, typeof(AudioClip)) as AudioClip;

        StartCoroutine(playVoice(clip));
    }

    /// <summary>
    /// ボイスを流す
    /// </summary>
    IEnumerator playVoice(AudioClip clip)
    {
        if (clip != null)
        {
            _characterVoice.clip = clip;
            _characterVoice.Play();

            _characterVoice.loop = false;
            // A panLevel of 0 plays the voice without 3D positioning.
            _characterVoice.panLevel = 0;
        }
        else
        {
            // A line with no clip still holds for one second before the next line can be added.
            yield return new WaitForSeconds(1);
        }

        _beginPlayVoice = true;
    }

    private void Update()
    {
        if (_talkFinished)
        {
            return;
        }

        // The next node is added only after the voice has begun and then stopped, and only while
        // lines remain.
        if (_beginPlayVoice && !_characterVoice.isPlaying && _talkCount < _talkMax) {
            _beginPlayVoice = false;

            //ノードの高さを反映させる
            parentOfContent.GetComponent<ResetContentPosition>().FixNodePosition();

            addContent(_talkState);
        }
    }

    /// <summary>
    /// 下にスクロール
    /// </summary>
    private void scrollToBottom()
    {
        //Contentのサイズを取得
        RectTransform scrollContent = parentOfContent.GetComponent<RectTransform>();

        //スクロール限界値に達していなかったら
        if (scrollContent.anchoredPosition.y - _nodeHeight < scrollContent.sizeDelta.y) {

            //カスタム関数でContentの位置を更新させる
            iTween.MoveBy(parentOfContent, iTween.Hash("y", _nodeHeight, "time", 0.1, "delay", 0.1f, "easeType", "linear"));
        }
    }

    private void talkEnd()
    {
        _talkFinished = true;
        DBRecord.mstDungeon dungeon = WebApiUtility.getMstDungeon(_questResultData.DungeonId);
        DBRecord.mstWorld world = WebApiUtility.getMstWorld(dungeon.world_info_id);

        bool isMulti = world.type.Equals("multi");

        // If the player picked a different area during the quest, the flow returns to area
        // selection, whatever the world type.
        if (_questResultData.AreaId != SingletonMono<GameDataManager>.Instance.AreaSelectedWorldId)
        {
            // エリアを選択し直している場合はエリア選択へ戻る
            MonoSingleton<SceneManager>.instance.moveScene("AreaSelect");
        }
        else if (isMulti == true)
        {
            // Multi-player worlds go to area selection when the friend-search flag is set, and to
            // the multi dungeon list otherwise.
            if (MultiRoomController.multiFriendSearch == true) {
                MonoSingleton<SceneManager>.instance.moveScene("AreaSelect");
            } else {
                MonoSingleton<SceneManager>.instance.moveScene("MultiDungeonSelect");
            }
        }
        else
        {
            MonoSingleton<SceneManager>.instance.moveScene("DungeonSelect");
        }
    }

    /// <summary>
    ///  表情のスプライトを引っ張ってくる
    /// </summary>
    private Sprite getFaceSprite(string charaExpression, string expression)
    {
        // This array is replaced by the LoadAll result below.
        UnityEngine.Object[] objects = new UnityEngine.Object[11];

        int id = GameData.getExpressionId(expression);

        //キャラexにはセリフごとにランダムな番号が付与されています為
        //{0}部分には 3020になるようにしている（ CHARA_EX_IDの出しなおし ）
        if (charaExpression.Length > 3) {
            charaExpression = charaExpression.Substring(0, 3);
        }

        objects = Resources.LoadAll(TALK_FACE_IMG_PATH + string.Format ("face_{0}2", charaExpression));

        // The expression id is an index into the objects LoadAll returns, so it depends on their
        // order within that resource.
        return (Sprite)objects[id];
    }

    private enum TURN
    {
        RIGHT,
        LEFT
    }
}
