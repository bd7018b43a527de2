/*
 * Runs a scripted tutorial quest. Start reads a text resource into a list of speaker lines and
 * sets the dungeon background from an asset bundle. NextSerif then adds one chat-log node every
 * five seconds until the list runs out. The count of lines shown so far drives the scripted
 * events: the progress bar, the enemy encounter, two hits, the death animation, a treasure drop
 * and finally a tap guide. LateUpdate scrolls the log container whenever NextSerif sets a
 * velocity, and the CountTime coroutine updates the elapsed-time text every frame. Tapping the
 * return button plays the win effect, reports tutorial progress and moves to the result scene.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using QuaviRex.DataModel.Master;

public class ControlTutorialInQuest : MonoBehaviour
{
    /// <summary>
    /// Folder under Resources that holds the face sprite sheets; NextSerif appends a sheet name
    /// chosen by speaker.
    /// </summary>
    const string PATH_TALK_FACE_IMG = "Sprites/Face/";
    /// <summary>
    /// Script text read by LoadTutorialQuest: first line is the background id, second line is the
    /// time limit in seconds, and every later line is one comma-separated message.
    /// </summary>
    const string PATH_TUTORIAL_QUEST = "new/Tutorial/TutorialQuest";
    const string PATH_LEADER_NODE = "Prefabs/Tutorial/NodeLeaderForTutorial";
    const string PATH_MEMBER_NODE = "Prefabs/Tutorial/NodeForTutorial";

    /// <summary>
    /// A copy of this prefab becomes guide2, which InitGuideButton attaches to returnButton.
    /// </summary>
    const string PATH_GUIDE_ICON = "Prefabs/Tutorial/TapGuideIcon";

    [SerializeField]
    private Transform parent;

    [SerializeField]
    private ControlGlobalNavi navi;

    [SerializeField]
    private RawImage backgroundTop;

    [SerializeField]
    private RawImage backgroundBottom;

    [SerializeField]
    private Image floor;

    [SerializeField]
    private Image bgObj;

    [SerializeField]
    private QuestEffectController newEffectController;

    [SerializeField]
    private GameObject effectParent;

    [SerializeField]
    private MonsterEffect monsterEffect;

    [SerializeField]
    private Transform[] damageEffectRoots;

    [SerializeField]
    private NumberEffect numberEffectPrefab;

    [SerializeField]
    private Image playerLifeBarImage;

    [SerializeField]
    private GameObject enemyLifeGameObject;

    [SerializeField]
    private Image enemyLifeBarImage;

    [SerializeField]
    private Text enemyName;

    [SerializeField]
    private TreasureEffect treasureEffectPrefab;

    [SerializeField]
    private Script_SpriteStudio_DrawManagerView stageEffectView;
    
    [SerializeField]
    private GameObject detailPanel;

    [SerializeField]
    private Button flipButton;

    [SerializeField]
    private Text progressText;

    [SerializeField]
    private Image progressBar;

    [SerializeField]
    private Text detailProgressText;

    [SerializeField]
    private GameObject eventIcon;

    [SerializeField]
    private RawImage progressCharacterImage;

    [SerializeField]
    private Image progressBarImage;

    [SerializeField]
    private Text progressTimeText;

    [SerializeField]
    private Text timeUpText;

    [SerializeField]
    private Text coinText;

    [SerializeField]
    private Text expText;

    [SerializeField]
    private Text treasureUrText;

    [SerializeField]
    private Text treasureSrText;

    [SerializeField]
    private Text treasureRText;

    [SerializeField]
    private Text treasureNText;

    [SerializeField]
    private Button returnButton;
    
    [SerializeField]
    private Text timeLimitText;

    [SerializeField]
    private Button questSuccessPanel;

    [SerializeField]
    private OneShotAnimeEffect questResultEffect;

    [SerializeField]
    private GameObject guide1;

    /// <summary>
    /// Not serialized. InitGuideButton creates it at runtime, so the return handler and step 11 of
    /// NextSerif depend on Start having called InitGuideButton first.
    /// </summary>
    private GameObject guide2;

    [SerializeField]
    private Sprite battleIcon;

    [SerializeField]
    private Sprite treasureBoxIcon;


    /// <summary>
    /// Pixels per frame that LateUpdate moves the log container. NextSerif sets it to 30 after each
    /// line, and LateUpdate clears it once the container reaches its height.
    /// </summary>
    private float velocity = 0;
    /// <summary>
    /// Filled by LoadTutorialQuest in file order; NextSerif shows the entries one by one.
    /// </summary>
    private List<TutorialQuestSerif> tutorialSerif = new List<TutorialQuestSerif>();
    private string dungeonImageId;
    /// <summary>
    /// Seconds taken from the script's second line. InitDetailPanel uses it for the time-up clock,
    /// and CountLimitTime counts it down in place.
    /// </summary>
    private float limitTime;
    /// <summary>
    /// CountTime loops while this is true; the return handler stops that coroutine by name instead
    /// of clearing the flag.
    /// </summary>
    private bool isCountNow = true;

    /// <summary>
    /// Number of parsed lines; NextSerif stops rescheduling itself when currentIndex reaches it.
    /// </summary>
    private int size;
    /// <summary>
    /// Count of lines already shown, which doubles as the scripted step number in NextSerif and
    /// UpdateEnemyLifeBar.
    /// </summary>
    private int currentIndex = 0;
    private float progressTime;
    void Start()
    {
        progressText.text = "0%";
        playerLifeBarImage.fillAmount = 1;

		MonoSingleton<AudioManager>.instance.PlayBGMForQuest( AudioManager.QUEST_BGM_TYPE.SEARCHING_NORMAL );

        // The callback puts a texture from the character bundle onto the progress-bar marker
        // image.
        AssetBundleManager.instance.loadAssetBundle(
            ((AssetBundle ab) => {
                progressCharacterImage.texture = ab.Load("sd_cha_1_2", typeof(Texture)) as Texture;
                return false;
            })
            ,
            AssetBundleManager.ResourceType.CHARACTER,
            1,
            -3,
            0
        );

        // Must run before the return listener can fire and before NextSerif reaches step 11,
        // because both touch guide2.
        InitGuideButton();
        navi.SetFooterStatus(ControlGlobalNavi.FOOTER_BTN.ALL);
        // Hiding the guide, showing the success panel, switching BGM and stopping CountTime all
        // happen at tap time. The bars are set to full and the scene changes only inside the
        // server callback, which itself runs from the win animation's callback.
        returnButton.onClick.AddListener(delegate
        {
            guide2.SetActive(false);
            questSuccessPanel.gameObject.SetActive(true);
            questResultEffect.ShowAnimation("win", delegate ()
            {
                WebApi.GI().UpdateTutorialProgress(delegate
                {
                    progressBar.fillAmount = 1;
                    progressText.text = "100%";
                    detailProgressText.text = "100%";
                    progressBarImage.fillAmount = 1;
                    var rect = progressCharacterImage.GetComponent<RectTransform>();
                    // The marker's anchor x is 1 minus the fill, so a full bar puts it at x 0 and
                    // a 0.27 fill puts it at 0.73.
                    var pos = new Vector2(1 - progressBarImage.fillAmount, 0.5f);
                    rect.anchorMin = pos;
                    rect.anchorMax = pos;
                    MonoSingleton<SceneManager>.instance.moveScene("ResultForTutorial");
                }, 0);

                return true;
            });
            
            MonoSingleton<AudioManager>.instance.PlayBGMForQuest( AudioManager.QUEST_BGM_TYPE.RESULT_VICTORY );
            StopCoroutine("CountTime");
        });

        // LoadTutorialQuest must come before SetBg, which needs dungeonImageId; before NextSerif,
        // which reads tutorialSerif; and before InitDetailPanel, which reads limitTime.
        LoadTutorialQuest();
        newEffectController.InitializeSdCharaForTutorial();

        SetBg();

        NextSerif();
        InitDetailPanel();
        // Started by string name so that StopCoroutine("CountTime") in the return handler can stop
        // it.
        StartCoroutine("CountTime");
    }

    /// <summary>
    /// Turns the line at currentIndex into a chat node and advances the index. It reschedules
    /// itself five seconds later while lines remain, then runs the event tied to the new count.
    /// </summary>
    private void NextSerif()
    {
        GameObject node = null;
        string imgCharacter = string.Empty;
        // A speaker whose name equals the leader literal gets the leader node prefab and face
        // sheet; every other speaker uses the member prefab and sheet.
        if ("まゆ" == tutorialSerif[currentIndex].Name)
        {
            node = (GameObject)Instantiate(Resources.Load(PATH_LEADER_NODE));
            imgCharacter = "may";
        }
        else
        {
            node = (GameObject)Instantiate(Resources.Load(PATH_MEMBER_NODE));
            imgCharacter = "kom";
        }
        // parent is the scrolling log container; copying its scale keeps the new node at the
        // container's size.
        node.transform.SetParent(parent);
        node.transform.localScale = parent.localScale;
        TutorialLogNode log = node.GetComponent<TutorialLogNode>();
        log.name.text = tutorialSerif[currentIndex].Name;
        log.message.text = tutorialSerif[currentIndex].Text;
        // The timestamp comes from the server-synchronized clock, formatted as hours:minutes.
        log.time.text = WebApi.GI().nowSyncTimeServer.ToString("HH:mm");

        // The bubble height follows the measured text height. Between 22 and 45 it becomes 56, and
        // above 45 it becomes 73; 22 or less, or exactly 45, keeps the prefab's height. For
        // example, 30 gives 56 and 60 gives 73.
        if (22 < log.message.preferredHeight && 45 > log.message.preferredHeight)
        {
            log.messageBg.rectTransform.sizeDelta = new Vector2(log.messageBg.rectTransform.rect.width, 56);
        }
        else if(45 < log.message.preferredHeight)
        {
            log.messageBg.rectTransform.sizeDelta = new Vector2(log.messageBg.rectTransform.rect.width, 73);
        }

        log.board.text = tutorialSerif[currentIndex].Status;

        Sprite[] sprites = { };
        // With the leader key, the path becomes Sprites/Face/face_may2, and every sprite sliced
        // from that sheet is returned.
        sprites = Resources.LoadAll<Sprite>(PATH_TALK_FACE_IMG + string.Format("face_{0}2", imgCharacter));
        // Expression is 1-based: expression 1 selects sprites[0].
        log.face.sprite = sprites[tutorialSerif[currentIndex].Expression-1];

        // The increment comes before the scheduling and the switch, so case 4 runs right after the
        // fourth line (index 3) is shown.
        currentIndex++;

        if (this.size != this.currentIndex)
        {
            // Invoke needs a method name, so the name is taken from a delegate. No further call is
            // scheduled once the last line has been shown.
            Invoke(new Action(this.NextSerif).Method.Name, 5f);
        }

        // Scripted steps by lines shown: 4 engages the enemy and moves progress to 0.27, shown as
        // "30%"; 5 and 6 are hits of 150; 7 plays the death animation; 9 drops treasure; 11 shows
        // a tap guide. Any other count only adds the line.
        switch (currentIndex)
        {
            case 4:
                progressText.text = "30%";
                detailProgressText.text = "30%";
                eventIcon.SetActive(true);
                progressBarImage.fillAmount = 0.27f;
                var rect = progressCharacterImage.GetComponent<RectTransform>();
                var pos = new Vector2(1 - progressBarImage.fillAmount, 0.5f);
                rect.anchorMin = pos;
                rect.anchorMax = pos;
                progressBar.fillAmount = (0.27f);
                InitBattleStatuses(true);
                // Looks up the monster instance by its clone name under the stage effect view;
                // step 7 plays the death animation through this reference.
                monsterEffect = stageEffectView.transform.FindChild("mon01_Control(Clone)").GetComponent<MonsterEffect>();
                break;
            case 5:
                // Two hits of 150 against the 300 HP set in InitBattleStatuses. One second after
                // each hit, UpdateEnemyLifeBar shows 0.5 and then 0.
                OnEnemyDamage(0, 150);
                log.boardIcon.sprite = battleIcon;
                break;
            case 6:
                OnEnemyDamage(0, 150);
                log.boardIcon.sprite = battleIcon;
                break;
            case 7:
                // Hides the panel that holds the enemy name before the death animation plays.
                enemyName.transform.parent.gameObject.SetActive(false);

                Script_SpriteStudio_PartsRoot anime = monsterEffect.gameObject.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
                anime.AnimationPlay(
                      (int)Script_SpriteStudio_PartsRoot.AnimeId.DEAD,	//再生を開始するアニメーションの番号
                      1,																				//初期化時点で予め進めておくコマ数
                      0,																				//ループ回数(0==自動ループ,nonzero==指定回数でストップ)
                      1.0f,																			//アニメーション再生速度
                      Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,				   //開始時のステータス遷移スタイル
                      "",																					//アニメの再生終了時点で自動遷移するアニメ名(省略時はループ) + 初期化時の進行コマ数
                      int.MinValue,                                           //ステータス遷移制御用 - 下限コマ
                      "",                                                     //上下限制御用ステータス
                      int.MaxValue                                            //ステータス遷移制御用 - 上限コマ
                  );
                break;
            case 9:
                log.boardIcon.sprite = treasureBoxIcon;
                // The treasure effect is parented under the stage view, and the detail panel then
                // shows 45 coins, 90 exp and one R treasure in place of the zeros set by
                // InitDetailPanel.
                TreasureEffect treasure = (TreasureEffect)Instantiate((UnityEngine.Object)treasureEffectPrefab);
                treasure.transform.SetParent(stageEffectView.transform);
                treasure.InitializeEnemyTreasureAnime(1, null);
                coinText.text = string.Format("×{0}", 45);
                expText.text = 90.ToString();
                treasureRText.text = string.Format("x{0}", 1);
                break;
            case 11:
                // If the detail panel is closed, the guide goes on the flip control; if it is
                // open, the guide goes on the return button. OnClickStatusFlip keeps swapping them
                // after this.
                if (false == detailPanel.activeSelf)
                {
                    guide1.SetActive(true);
                }
                else
                {
                    guide2.SetActive(true);
                }
                break;
        }
        // Restarts the log scroll so the newly added node comes into view.
        velocity = 30;
    }

    /// <summary>
    /// Called by name from OnEnemyDamage one second after the attack call.
    /// </summary>
    private void CallOnEnemyDamage()
    {
        UpdateEnemyLifeBar();
    }

    public void LateUpdate()
    {
        // Raises the container by velocity each frame until its anchored y reaches its own height,
        // then clamps and stops. For example, with height 500, y 480 and velocity 30, y becomes
        // 510, is clamped to 500, and velocity drops to 0.
        if (velocity > 0)
        {
            RectTransform rectNode = parent.GetComponent<RectTransform>();
            if (rectNode.anchoredPosition.y < rectNode.sizeDelta.y)
            {
                Vector2 vec = rectNode.anchoredPosition;
                vec.y += velocity;

                if (vec.y > rectNode.sizeDelta.y)
                {
                    vec.y = rectNode.sizeDelta.y;
                    velocity = 0;
                }
                rectNode.anchoredPosition = vec;
            }
            if (velocity < 0)
            {
                velocity = 0;
            }
        }
    }

    /// <summary>
    /// Toggles the detail panel. From step 11 on, the guide follows the panel: open puts it on the
    /// return button, closed puts it on the flip control.
    /// </summary>
    public void OnClickStatusFlip()
    {
        if (null != detailPanel)
        {
            detailPanel.SetActive(!detailPanel.activeSelf);
        }

        if (11 <= currentIndex)
        {
            if (detailPanel.activeSelf)
            {
                guide1.SetActive(false);
                guide2.SetActive(true);
            }
            else
            {
                guide1.SetActive(true);
                guide2.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Captures the first child Image under floor and bgObj before loading, so the callback can
    /// give those copies the same sprites.
    /// </summary>
    private void SetBg()
    {
        Image stageFloorCloneImage = null;
        if (0 < floor.transform.childCount)
        {
            Transform child = floor.transform.GetChild(0);
            stageFloorCloneImage = child.GetComponent<Image>();
        }

        Image stageBgCloneImage = null;
        if (0 < bgObj.transform.childCount)
        {
            Transform child = bgObj.transform.GetChild(0);
            stageBgCloneImage = child.GetComponent<Image>();
        }

        AssetBundleManager.instance.loadAssetBundle(
            delegate(AssetBundle ab)
            {
                // Texture names derive from dungeonImageId: the id itself for the bottom layer and
                // id plus "s" for the top layer.
                this.backgroundBottom.texture = ab.Load(this.dungeonImageId, typeof(Texture)) as Texture;
                this.backgroundTop.texture = ab.Load(this.dungeonImageId + "s", typeof(Texture)) as Texture;

                // カタのある床背景
                string floorImageId = this.dungeonImageId + "s_yuka";

                Sprite floorImage = ab.Load(floorImageId, typeof(Sprite)) as Sprite;
                // Unity objects test false when missing, so floor and bgObj keep their current
                // sprites when the bundle lacks these names.
                if ( floorImage )
                {
                    floor.sprite = floorImage;

                    if ( null != stageFloorCloneImage )
                    {
                        stageFloorCloneImage.sprite = floorImage;
                    }
                }
                
                string bgObjImageId = this.dungeonImageId + "s_obj";
                
                Sprite bgObjImage = ab.Load( bgObjImageId, typeof( Sprite ) ) as Sprite;
                if ( bgObjImage )
                {
                    bgObj.sprite = bgObjImage;
                    
                    if ( null != stageBgCloneImage )
                    {
                        stageBgCloneImage.sprite = bgObjImage;
                    }
                }
                
                return false;
            },
            AssetBundleManager.ResourceType.BACKGROUND,
            // 背景IDが他の画像IDと異なるため補正する.
            AssetBundleUtility.getBackgroundId( dungeonImageId ),
            0,
            0
        );
    }

    private void LoadTutorialQuest()
    {
        TextAsset textAsset = Resources.Load<TextAsset>(PATH_TUTORIAL_QUEST);
        if (null == textAsset)
        {
            return;
        }
        StringReader reader = new StringReader(textAsset.text);
        int index = 0;
        while (reader.Peek() > -1)
        {
            var line = reader.ReadLine();
            switch(index)
            {
                case 0:
                    this.dungeonImageId = line;
                    break;
                case 1:
                    this.limitTime = float.Parse(line);
                    break;
                default:
                    var text = line.Split(',');
                    this.tutorialSerif.Add(new TutorialQuestSerif(text[0], text[1], GameData.getExpressionId(text[2]), text[3]));
                    break;
            }
            index++;
        }
        currentIndex = 0;
        // NextSerif compares currentIndex against this count to decide whether to schedule another
        // line.
        size = tutorialSerif.Count;
    }

    /// <summary>
    /// The damage value goes only to the effect controller. The life bar ignores it and is set by
    /// step one second later.
    /// </summary>
    private void OnEnemyDamage(int atacker, int damage)
    {
        newEffectController.AttackPartyToMonster(atacker, 0, damage, null, 0, false, 0);
        this.Invoke("CallOnEnemyDamage", 1.0f);
    }

    /// <summary>
    /// Fixed bar values by step: 5 gives half, 6 gives empty, and any other step leaves the bar
    /// alone.
    /// </summary>
    private void UpdateEnemyLifeBar()
    {
        switch (currentIndex)
        {
            case 5:
                enemyLifeBarImage.fillAmount = 0.5f;
                break;
            case 6:
                enemyLifeBarImage.fillAmount = 0;
                break;
        }
    }
    
    /// <summary>
    /// Builds a fixed 300 HP enemy with white color and unit scale, hands it to the effect
    /// controller, and shows its name panel with a full bar.
    /// </summary>
    private void InitBattleStatuses(bool isEngage)
    {
        Enemy enemy = new Enemy();
        enemy.Name = "キメラ";
        enemy.Tribe = 1;
        enemy.Color = new Color(1, 1, 1);
        enemy.Scale = Vector3.one;
        enemy.Hp = 300;
        newEffectController.EncountEnemy(enemy, isEngage);

        enemyName.transform.parent.gameObject.SetActive(true);
        enemyLifeBarImage.fillAmount = 1;
        enemyName.text = enemy.Name;
        enemyLifeGameObject.SetActive(true);
    }

    private void InitDetailPanel()
    {
        progressBarImage.fillAmount = 0;

        // limitTime is cut to whole seconds. With server time 10:00 and a limit of 90.7 seconds,
        // the time-up text reads 10:01.
        var span = new TimeSpan(0, 0, (int)limitTime);
        timeUpText.text = (WebApi.GI().nowSyncTimeServer + span).ToString("HH:mm");

        progressTimeText.text = "00:00";

        // The counters start at "×0" and exp starts blank until step 9 of NextSerif fills them.
        string zero = "×0";
        coinText.text = zero;
        expText.text = string.Empty;
        treasureUrText.text = zero;
        treasureSrText.text = zero;
        treasureRText.text = zero;
        treasureNText.text = zero;
    }

    /// <summary>
    /// Creates guide2 hidden and parents it to the return button at that button's scale.
    /// </summary>
    private void InitGuideButton()
    {
        guide2 = (GameObject)Instantiate(Resources.Load(PATH_GUIDE_ICON));
        guide2.SetActive(false);
        guide2.transform.SetParent(returnButton.transform);
        guide2.transform.localScale = returnButton.transform.localScale;
    }

    /// <summary>
    /// Counts limitTime down each frame. TimeSpan.ToString gives "hh:mm:ss", and Substring(3) drops
    /// the hours, so 125 seconds becomes "00:02:05" and then "02:05".
    /// </summary>
    IEnumerator CountLimitTime()
    {
        while (limitTime > 0)
        {
            limitTime -= Time.deltaTime;
            var timeSpan = new TimeSpan(0, 0, (int)limitTime);
            timeLimitText.text = timeSpan.ToString().Substring(3);
            yield return null;
        }
        timeLimitText.text = "00:00";
        yield break;
    }
    /// <summary>
    /// Uses the same formatting for elapsed time, so hours are dropped: 3725 seconds shows as
    /// "02:05".
    /// </summary>
    IEnumerator CountTime()
    {
        while (isCountNow)
        {
            progressTime += Time.deltaTime;
            var timeSpan = new TimeSpan(0, 0, (int)progressTime);
            progressTimeText.text = timeSpan.ToString().Substring(3);
            yield return null;
        }
        yield break;
    }

    public void OnSuccessPanel()
    {
    }
}

/// <summary>
/// Read-only holder for one script line.
/// </summary>
public class TutorialQuestSerif
{
    public TutorialQuestSerif(string name, string text, int expression, string status)
    {
        this.name = name;
        // Turns a literal backslash-n in the script into a real newline, so a single line of the
        // file can hold a multi-line message.
        text = text.Replace(@"\n", "\n");
        this.text = text;
        this.expression = expression;
        this.status = status;
    }

    public string Name
    {
        get { return name; }
    }

    public string Text
    {
        get { return text; }
    }

    public int Expression
    {
        get { return expression; }
    }

    public string Status
    {
        get { return status; }
    }

    private string name;
    private string text;
    private int expression;
    private string status;
}
