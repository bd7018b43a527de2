/*
 * Sets up the home screen's touch characters, backgrounds and idle motions. Awake shows the news
 * webview and a greeting when the tutorial is finished but the greeting is not yet done, creates
 * the Live2D objects if none exist, and starts the idle timer. The first Update sets the
 * background from an active quest, and every Update runs the countdown that plays a random Live2D
 * motion whenever no quest is active. setCharacterBackground is the public hook that swaps the
 * background to a character's costume and restarts the timer.
 */
using UnityEngine;

public class HomeStartManager : MonoBehaviour
{
    #region 定数定義
    //================================================================
    // 定数定義
    //================================================================
    //ふれあいPATH
    private const string LIVE2D_CANVAS_PATH = "Prefabs/Touch/Live2D_Canvas";
    private const string LIVE2D_MANAGER_PATH = "Prefabs/Touch/Live2dManager";
    /// <summary>
    /// Tag given to the plane, plane camera and background canvas created in CreateFureaiObject.
    /// </summary>
    private const string TAG_FUREAI = "Fureai";
    #endregion

    //================================================================
    // 変数定義
    //================================================================
    // 背景
    [SerializeField] private UnityEngine.UI.RawImage m_background;

    // ホームタブ用Webview
    [SerializeField]
    private WebviewManager webview;
    //開始時間
    private System.DateTime _startTime;
    //一回だけ処理のフラグ
    private bool canInitialize = true;
    //繰り返す秒数
    private int _limitTime = 20;

    //================================================================
    // カスタムメソッド定義
    //================================================================
    void Awake()
    {
        //イントロダクションが終わって、最初の挨拶をまだ済ませていない場合
        if (GameData.IsTutorialEnd() && !MonoSingleton<SceneManager>.instance.IsGreetingDone())
        {
            // Passed to the news webview; StartGreeting marks the greeting done, so this branch
            // does not repeat on later Awakes.
            System.Action callback = () =>
            {
                StartGreeting();
            };

            // 必ずニュースWebViewを表示する
            webview.ShowWebview(WebviewManager.WEBVIEW.NEWS, 0, callback);
        }

        // Called on every Awake; IsShouldBeCreate stops a second set of touch objects when an
        // earlier set still exists.
        CreateFureaiObject();

        _startTime = System.DateTime.Now;
    }

    void Update()
    {
        if(canInitialize)
        {
            // The flag is cleared first so setBackground runs only once, on the first frame rather
            // than in Awake.
            canInitialize = false;
            setBackground();
        }

        countDown();
    }

    private void CreateFureaiObject()
    {
        //既に生成されていないかを確認後に生成
        if (IsShouldBeCreate())
        {
            //Live2Dマネージャーを生成
            GameObject instanceManager = (GameObject)Instantiate(
                Resources.Load(LIVE2D_MANAGER_PATH)
                );
            //Live2Dキャンバスを生成
            GameObject instanceCanvas = (GameObject)Instantiate(
                Resources.Load(LIVE2D_CANVAS_PATH)
                );
            //3Dのプレーンを生成
            GameObject instancePlane = (GameObject)Instantiate(
                Resources.Load<GameObject>("Prefabs/Touch/Plane")
                );
            instancePlane.tag = TAG_FUREAI;
            //プレーン映像カメラを生成
            GameObject instancePlaneCamera = (GameObject)Instantiate(
                Resources.Load<GameObject>("Prefabs/Touch/PlaneCamera")
                );
            instancePlaneCamera.tag = TAG_FUREAI;
            //背景キャンバス
            GameObject instanceCanvasBackground = (GameObject)Instantiate(
                Resources.Load<GameObject>("Prefabs/Touch/Canvas_Background_Android")
            );
            // The "(Clone)" suffix is replaced so setBackground and setCharacterBackground can
            // find this canvas by its exact name.
            instanceCanvasBackground.name = "Canvas_Background_Android";
            instanceCanvasBackground.tag = TAG_FUREAI;
        }
        //ふれあいタブ用処理
        else if (!GameData.IsTutorialEnd() && GameData.GetTutorialProgress() == 5)
        {
            // Reached only when the touch objects already exist, the tutorial is unfinished and
            // its progress is 5; both named objects are hidden.
            GameObject.Find("Canvas_Home").gameObject.SetActive(false);
            GameObject.Find("TextControllerSetter").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 生成してよいかどうか
    /// </summary>
    private bool IsShouldBeCreate()
    {
        // A found Live2D canvas clone converts to true, meaning the touch objects were already
        // created.
        if (GameObject.Find("Live2D_Canvas(Clone)"))
        {
            return false;
        }
        return true;
    }

    private void setBackground()
    {
        // Without an active quest nothing changes here, so the background keeps its current
        // texture.
        if (null != QuestManager.ActiveQuest)
        {
            //冒険に戻った時には表示しない
            MonoSingleton<SceneManager>.instance.GreetingDone();

            // クエストの進行状況から背景画像を設定
            DBRecord.mstDungeon record = WebApiUtility.getMstDungeon(QuestManager.ActiveQuest.MstDungeon.id);
            // The same dungeon image goes to this screen's background and to the Android
            // background canvas when that canvas exists.
            AssetBundleUtility.setBackgroundImage(m_background, record.image_id);

            GameObject backGometryQuest = GameObject.Find("Canvas_Background_Android");
            if (null != backGometryQuest)
            {
                UnityEngine.UI.RawImage backGometryQuestRaw = backGometryQuest.transform.FindChild("Image").GetComponent<UnityEngine.UI.RawImage>();
                AssetBundleUtility.setBackgroundImage(backGometryQuestRaw, record.image_id);
            }
        }
    }

    public void setCharacterBackground(int charaInfoId)
    {
        //時間用の変数をリセット
        if (null == QuestManager.ActiveQuest)
        {
            // Resetting the timer restarts the idle motion countdown; it happens before the canvas
            // check, so it also applies when the method returns early.
            _startTime = System.DateTime.Now;
            GameObject backGometryQuest = GameObject.Find("Canvas_Background_Android");
            UnityEngine.UI.RawImage backGometryQuestRaw = null;
            if (null == backGometryQuest)
            {
                return;
            }
            backGometryQuestRaw = backGometryQuest.transform.FindChild("Image").GetComponent<UnityEngine.UI.RawImage>();

            // A nonzero costume id selects the costume background; an empty costume_bg leaves both
            // backgrounds unchanged.
            if (0 != TrnUserDataUtility.getCharaCostumeId(charaInfoId))
            {
                // 選択したキャラクターの衣装IDを取得
                DBRecord.trnUserFureai trnUserFureai = WebApiUtility.getTrnUserFureai(charaInfoId);
                DBRecord.mstCostume mst_costume = WebApiUtility.getMstCostume(trnUserFureai.mst_costume_id);

                string costumeBackGround = mst_costume.costume_bg;
                if (!string.IsNullOrEmpty(costumeBackGround))
                {
                    AssetBundleUtility.setBackgroundImage(m_background, costumeBackGround);
                    AssetBundleUtility.setBackgroundImage(backGometryQuestRaw, costumeBackGround);
                }
            }
            else
            {
                //装備がない場合はデフォルトを設定
                Texture defaultTexture = Resources.Load<Texture>("Textures/Bg/system_000");
                m_background.texture = defaultTexture;
                backGometryQuestRaw.texture = defaultTexture;
            }
        }
    }


    // 起動時のメッセージ再生開始
    private void StartGreeting()
    {
        //Live2Dのインスタンス取得
        if (GameObject.Find("Live2D_Canvas(Clone)"))
        {
            Live2DManager live = GameObject.Find("Live2D_Canvas(Clone)").GetComponent<Live2DManager>();
            live.StartGreeting();
        }
        // Marked done even when no Live2D canvas was found, so the greeting is not retried.
        MonoSingleton<SceneManager>.instance.GreetingDone();
    }

    private void countDown()
    {
        //遠征時は、処理を行わない
        if (null != QuestManager.ActiveQuest)
        {
            return;
        }
        System.TimeSpan elapsedTime = System.DateTime.Now - _startTime;
        // TimeSpan.Seconds is the seconds part (0 to 59), not total seconds; at 20.3 seconds
        // elapsed it is 20, diffValue is 0 and the motion fires.
        int diffValue = _limitTime - elapsedTime.Seconds;
        if (diffValue == 0)
        {
            // Resetting at once keeps the remaining frames of that same second from firing the
            // motion again.
            _startTime = System.DateTime.Now;
            //1から9の間のモーションをランダムで取得する
            int randomNumber = Random.Range(1, 10);
            //モーション番号を2ケタに変更することで、モーション名を作成
            string motionId = string.Format("m{0:00}", randomNumber);

            //Live2Dのインスタンス取得
            Live2DManager live = GameObject.Find("Live2D_Canvas(Clone)").GetComponent<Live2DManager>();
            live.StartRundomMotion(motionId);
        }
    }
}
