/*
 * Drives the home-screen Live2D model held by the LAppModelProxy. It configures the model with
 * dialogue rows, callbacks and UI references, reloads it when the character changes, and spawns
 * pooled heart effects on touch. Start calls Init with the JSON in tempData_1: Init loads the
 * character chosen in PlayerPrefs, copies that character's mst_fureai_text rows into the model and
 * registers the model's random-effect events, and Start then hides the object during the tutorial
 * except at one step. SetObject must run later, once the touch UI exists, and only wires
 * ControlTouch, ControlTouchRank, the EventSystem and the effect pool when ControlTouch reports
 * its gauge ready. StartEffect draws from that pool, and each effect's callback reaches
 * ControlTouch through UpdateGauge.
 */
using DBRecord;
using live2d;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Live2Dの制御用クラス
/// </summary>
public class Live2DManager : MonoBehaviour
{
    private const string KEY_DATA = "data"; //!< 再生するデータのJson:キー(ルート)
    private const string KEY_SERIF = "serif"; //!< 再生するセリフのJson:キー
    private const string KEY_EXPRESSION = "expression"; //!< 再生する表情のJson:キー
    private const string KEY_VOICE_NAME = "voice"; //!< 再生するボイス名Json:キー
    private const string KEY_HEAD = "head"; //!< 再生するアニメーションの部位Json:キー
    private const string KEY_UPPER = "upper"; //!< 再生するアニメーションの部位Json:キー
    private const string KEY_LOWER = "lower"; //!< 再生するアニメーションの部位Json:キー
    /// <summary>
    /// Resources path that InitEffect loads for every effect instance the pool creates.
    /// </summary>
    private const string EFFECT_PATH = "Prefabs/Touch/HeartEffect";

    /// <summary>
    /// Supplies the LAppModel and loads a replacement model in ChangeModel.
    /// </summary>
    [SerializeField]
    private LAppModelProxy proxy;
    [SerializeField]
    private BalloonTextController textController;
    [SerializeField]
    private Text fpsCounter;
    /// <summary>
    /// JSON text that Start hands to Init; it must contain "path", "name" and "data" keys, and
    /// "data" must be an array.
    /// </summary>
    [SerializeField]
    private TextAsset tempData_1;
    [SerializeField]
    private TextAsset tempData_2;
    [SerializeField]
    private GameObject panel;

    /// <summary>
    /// Set by SetObject before InitEffect runs, because the pool's factory parents each new effect
    /// under it.
    /// </summary>
    private GameObject parentOfHeartEffect;//Heartエフェクトを出すに当たっての親オブジェクト

    private ControlTouch controlTouch;
    private ControlTouchRank controlTouchRank;
    private System.Random rand = new System.Random();
    private LAppModel model;
    private List<String> charaIdentifierList = new List<string>();
    private string currentData;
    private Live2DMotion motion;
    private MotionQueueManager motionManager;
    /// <summary>
    /// Bounds for the idle delay. rand.Next excludes the upper bound, so delays run from 5 to 15
    /// seconds.
    /// </summary>
    private int IDLE_TIME_MIN = 5;
    private int IDLE_TIME_MAX = 16;
    private int minValue;
    private int maxValue;
    /// <summary>
    /// Set in OnDestroy; once true, CallRandomEffectCancel no longer calls CancelInvoke but still
    /// cancels the model's booking.
    /// </summary>
    private bool isOnDestroy;
    private MonoBehaviour mono;
    /// <summary>
    /// Null until SetObject gets past the gauge check, and both StartEffect and ReturnObject.Start
    /// read it.
    /// </summary>
    private GameObjectPool<GameObject> effectPool;
    private Live2DManager instance;
    /// <summary>
    /// Set only through SetGaugePos and read by GetDestination.
    /// </summary>
    private GameObject gauge;

    /// <summary>
    /// 初期設定
    /// </summary>
    void Start ()
    {
        // Init runs before the tutorial check, so the model is configured even when the object is
        // hidden right after.
        Init(tempData_1.text);
        bool isTutorialEnd;

        isTutorialEnd = GameData.IsTutorialEnd();
        if (isTutorialEnd == false)
        {
            // While the tutorial is unfinished, the object stays active only at the
            // SEE_LIVE2D_TOUCH_BUBBLE step.
            if (GameData.GetTutorialProgress() != TutorialState.SEE_LIVE2D_TOUCH_BUBBLE)
            {
                this.gameObject.SetActive(false);
                return;
            }
        }
    }

    /// <summary>
    /// OnDestroyフラグのON
    /// </summary>
    void OnDestroy()
    {
        isOnDestroy = true;
    }

    /// <summary>
    /// ゲームオブジェクトのセット
    /// </summary>
    public void SetObject()
    {
        //Heartオブジェクトを出すための親オブジェクトのセット
        parentOfHeartEffect = GameObject.Find("SSCamera");
        // The manager clone is found by its object name; if it does not exist, GetComponent is
        // called on null and a NullReferenceException follows.
        controlTouch = GameObject.Find("Live2dManager(Clone)").GetComponent<ControlTouch>();
        controlTouch.SetObjectForUI();

        // If the gauge is not ready yet, nothing below runs and the pool and model wiring stay as
        // they were.
        if (controlTouch.ISGaugeInitialized())
        {
            if (model == null)
            {
                model = proxy.GetModel();
            }

            // The zoom handlers are assigned only when empty, so repeated SetObject calls keep the
            // existing delegates.
            if (model.ZoomIn == null)
            {
                model.ZoomIn = ZoomIn;
            }

            if (model.ZoomOut == null)
            {
                model.ZoomOut = ZoomOut;
            }

            model.SetTouchCount(controlTouch.GetCurrentTouchNum());
            // A new pool of effects is built each time this branch runs, after parentOfHeartEffect
            // has been found.
            InitEffect();
            controlTouchRank = GameObject.Find("Canvas_Touch/Panel/Parameters/BannerGroup/Content").GetComponent<ControlTouchRank>();
            model.SetControlTouchRank(controlTouchRank);
            model.SetControlTouch(controlTouch);
            model.SetEventSystem(GameObject.Find("EventSystem").gameObject.GetComponent<EventSystem>());
            panel = GameObject.Find("Canvas_Touch/Panel");
        }
    }

    /// <summary>
    /// ズーム用
    /// </summary>
    private void ZoomIn()
    {
        // ZoomIn and ZoomOut each start a scale tween and a move tween that run together for 2
        // seconds: scale 50 with local y 88 for ZoomIn, scale 35 with y 208 for ZoomOut.
        Vector3 vec = new Vector3(50.0f, 50.0f, 50.0f);
        iTween.ScaleTo(this.gameObject, vec, 2.0f);
        Vector3 pos = this.gameObject.transform.localPosition;
        pos.y = 88.0f;
        iTween.MoveTo(this.gameObject, pos, 2.0f);
    }
    /// <summary>
    /// ズーム用
    /// </summary>
    private void ZoomOut()
    {
        Vector3 vec = new Vector3(35.0f, 35.0f, 35.0f);
        iTween.ScaleTo(this.gameObject, vec, 2.0f);
        Vector3 pos = this.gameObject.transform.localPosition;
        pos.y = 208.0f;
        iTween.MoveTo(this.gameObject, pos, 2.0f);
    }
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="temp">temp.</param>
    private void Init(string temp)
    {
        minValue = IDLE_TIME_MIN;
        maxValue = IDLE_TIME_MAX;
        // Init depends on the proxy already holding a model, because every later step calls into
        // it.
        model = proxy.GetModel();

        //モデル毎に台詞リストを更新する
        model.InitSerifDataList();

        DBRecord.mstChara[] charaList = WebApi.GI().masterDataTable.mst_chara;
        for (int i = 0; i < charaList.Length; i++)
        {
            charaIdentifierList.Add(charaList[i].identifier);
        }

        //キャラクター名の取得
        string charaName = Json.parseFromString(temp).get("path").toString();
        //モーション名の取得
        string motionName = Json.parseFromString(temp).get("name").toString();
        //セリフの取得
        Value serifData = Json.parseFromString(temp).get(KEY_DATA);
        //セリフ数の上限
        int lines = serifData.getVector(null).Count;

        // The model gets this MonoBehaviour and this manager so it can call back into the scene.
        mono = this;
        model.SetMono(mono);
        instance = this;
        model.SetLive2dManagerInstance(instance);
        model.SetCharaName(charaName);
        model.SetTextController(textController);

        // From here lines is the row count of mst_fureai_text, so the loop below scans every row
        // of that table.
        lines = WebApi.GI().masterDataTable.mst_fureai_text.Length;

        // The character id comes from PlayerPrefs and defaults to 1 when the key is missing.
        int charaID = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER, 1);
        model.SetCharaName(GetCharaNameFromID(charaID));
        model.SetCharaID(charaID);

        for (int i = 0; i < lines; i++)
        {
            DBRecord.mstFureaiText mstFureaiText = WebApi.GI().masterDataTable.mst_fureai_text[i];
            // Only rows for the current character are copied. For example, with charaID 3, only
            // rows whose chara_info_id is 3 reach SetTextData.
            if (charaID == mstFureaiText.chara_info_id)
            {
                model.SetTextData(new MstFureaiText(mstFureaiText.id, mstFureaiText.chara_info_id, mstFureaiText.type, mstFureaiText.region, mstFureaiText.level, mstFureaiText.expression, mstFureaiText.text,
                                                                                    mstFureaiText.voice_id, mstFureaiText.mst_costume_id));
            }
        }
        // The flag lives on the model, so the handlers are added once per model even if Init runs
        // again. Without it, each run would add another delegate and CallInvoke would schedule
        // several timers per event.
        if (!model.eventSettingDone)
        {
            //ランダムセリフのイベント登録
            model.SetRandomEffect += delegate
            {
                // Schedules CallRandomEffect after a random 5 to 15 seconds.
                CallInvoke();
            };
            model.CancelRandomEffect += delegate
            {
                CallRandomEffectCancel();
            };
            model.eventSettingDone = true;
        }
        //idle時間設定
        CallRandomEffectCancel();

        // 画面表示
        if (GameData.IsTutorialEnd() && SceneManager.instance.IsGreetingDone())
        {
            // The greeting starts only when the tutorial is finished and SceneManager reports the
            // greeting as done.
            model.StartGreeting(false);
        }
    }
    /// <summary>
    /// 文字列の取得
    /// </summary>
    /// <param name="charaID">chara I.</param>
    /// <returns>The name from I.</returns>
    private string GetCharaNameFromID(int charaID)
    {
        //mst_chara_info(仮説)idテーブルからidentifierを取得
        DBRecord.mstChara mstChara = WebApiUtility.getMstChara(charaID);
        return mstChara.identifier;
    }

    /// <summary>
    /// 仮
    /// </summary>
    /// <param name="charaID">chara I.</param>
    /// <returns>The chara name from I.</returns>
    private string TempGetCharaNameFromID(int charaID)
    {
        string retString = string.Empty;
        //mst_chara_info(仮説)idテーブルを取得
        retString = WebApiUtility.getMstChara(charaID).identifier;
        return retString;
    }
    private void SetMeshMaterial()
    {
    }
    /// <summary>
    /// モデルの変更
    /// </summary>
    /// <param name="charaID">chara I.</param>
    public void ChangeModel(int charaID, AssetBundle ab = null)
    {
        string charaName = string.Empty;
        //mst_chara_info(仮説)idテーブルからidentifierを取得
        charaName = TrnUserDataUtility.generateLive2DModelPath(WebApiUtility.getMstChara(charaID));
        if (null != ab)
        {
            proxy.loadModelForAssetBundle(charaName, ab);
        }
        else
        {
            proxy.loadModel(charaName);
        }
        
        //モデル毎にセリフリストを更新する
        model.InitSerifDataList();

        //モデル変更時の初期化処理
        model.InitForModelChange();

        model.SetCharaName(GetCharaNameFromID(charaID));
        model.SetCharaID(charaID);
        // Here i holds the table length and index is the counter; the body matches Init's
        // filtering by chara_info_id.
        for (int i = WebApi.GI().masterDataTable.mst_fureai_text.Length, index = 0; index < i; index++)
        {
            DBRecord.mstFureaiText mstFureaiText = WebApi.GI().masterDataTable.mst_fureai_text[index];
            if (charaID == mstFureaiText.chara_info_id)
            {
                model.SetTextData(new MstFureaiText(mstFureaiText.id, mstFureaiText.chara_info_id, mstFureaiText.type, mstFureaiText.region, mstFureaiText.level, mstFureaiText.expression, mstFureaiText.text,
                                                                                    mstFureaiText.voice_id, mstFureaiText.mst_costume_id));
            }
        }
    }

    /// <summary>
    /// Does the same dialogue refresh as ChangeModel, without loading a model or calling
    /// InitForModelChange.
    /// </summary>
    public void InitSerifData(int charaID)
    {
        //モデル毎にセリフリストを更新する
        model.InitSerifDataList();

        model.SetCharaName(GetCharaNameFromID(charaID));
        model.SetCharaID(charaID);
        for (int i = WebApi.GI().masterDataTable.mst_fureai_text.Length, index = 0; index < i; index++)
        {
            DBRecord.mstFureaiText mstFureaiText = WebApi.GI().masterDataTable.mst_fureai_text[index];
            if (charaID == mstFureaiText.chara_info_id)
            {
                model.SetTextData(new MstFureaiText(mstFureaiText.id, mstFureaiText.chara_info_id, mstFureaiText.type, mstFureaiText.region, mstFureaiText.level, mstFureaiText.expression, mstFureaiText.text,
                                                                                    mstFureaiText.voice_id, mstFureaiText.mst_costume_id));
            }
        }
    }

    /// <summary>
    /// エフェクトを出す
    /// </summary>
    /// <param name="vec">Vector.</param>
    public void StartEffect(Vector3 vec)
    {
        // The spawn point is the current mouse position converted to world space.
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Needs effectPool, so SetObject must have passed its gauge check before this is called.
        GameObject effect = effectPool.pop();
        ReturnObject ro = effect.GetComponent<ReturnObject>();
        // Each pop replaces the effect's callback, so a reused effect always reports to this
        // manager.
        ro.UpdateGauge = delegate
        {
            UpdateGauge();
        };

        // The effect is raised 100 world units above the touch point, and its z is fixed at 31.
        pos.y += 100;
        pos.z = 31;
        effect.transform.position = pos;
        // Activation triggers ReturnObject.OnEnable, which schedules the automatic return to the
        // pool and the gauge callback.
        effect.SetActive(true);
    }

    public void UpdateGauge()
    {
        controlTouch.CallUpdateGauge();
    }

    /// <summary>
    /// 移動の位置の取得
    /// </summary>
    /// <returns>The destination.</returns>
    private Vector3 GetDestination()
    {
        Vector3 result = gauge.transform.localPosition;
        result.x = 0;
        // The result sits at x 0 and z 0, with y at minus half the gauge's rect height; a height
        // of 200 gives y = -100.
        result.y = -(gauge.GetComponent<RectTransform>().rect.height / 2);
        result.z = 0;
        return result;
    }
    /// <summary>
    /// Live2Dモデルの取得
    /// </summary>
    /// <returns>The model.</returns>
    public LAppModel GetModel()
    {
        return model;
    }
    /// <summary>
    /// エフェクト用プールの取得
    /// </summary>
    /// <returns>The pool.</returns>
    public GameObjectPool<GameObject> GetPool()
    {
        return effectPool;
    }

    /// <summary>
    /// さわられているとかは気にせずSDKから渡されてくる値をControlParametersの型に変換して使用する
    /// </summary>
    /// <param name="state">State.</param>
    public void TouchState(int state)
    {
        // Any state other than IDLE is paired with STAY, while IDLE is paired with STROKE.
        int movingTouch = (int)ControlParameters.State.STAY;
        int baseTouch = (int)ControlParameters.State.IDLE;
        if (baseTouch == state)
        {
            movingTouch = (int)ControlParameters.State.STROKE;
        }

        controlTouch.ControlParameters(state, movingTouch);
    }
    /// <summary>
    /// セリフ表示用のTextControllerのセット
    /// </summary>
    /// <param name="controller">Controller.</param>
    public void SetTextController(BalloonTextController controller)
    {
        // The controller is also passed to the model only when a model already exists; otherwise
        // Init passes this field later.
        textController = controller;

        if (null != model)
        {
            model.SetTextController(textController);
        }
    }
    /// <summary>
    /// ゲージの位置のセット
    /// </summary>
    /// <param name="go">Go.</param>
    public void SetGaugePos(GameObject go)
    {
        gauge = go;
    }
    /// <summary>
    /// Invokeのコールバック用
    /// </summary>
    private void CallInvoke()
    {
        // Invoke looks the method up by name, and the int delay is taken as seconds.
        Invoke("CallRandomEffect", GetRandomTime());
    }
    /// <summary>
    /// コールバック用
    /// </summary>
    private void CallRandomEffect()
    {
    }
    /// <summary>
    /// Invokeのキャンセル
    /// </summary>
    public void CallRandomEffectCancel()
    {
        if (!isOnDestroy)
        {
            // CancelInvoke with no arguments cancels every pending Invoke on this behaviour,
            // including CallRandomEffect.
            CancelInvoke();
        }

        if (null != model)
        {
            model.CancelBooking();
        }
    }
    /// <summary>
    /// true falseの取得
    /// </summary>
    /// <returns><c>true</c>, if boolean from int was gotten, <c>false</c> otherwise.</returns>
    /// <param name="value">Value.</param>
    private bool GetBooleanFromInt(int value)
    {
        // Returns true only for 0: 0 gives true, and 1 or -1 give false.
        int result = 0;
        if (result == value)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 再描写時間の取得
    /// </summary>
    /// <returns>The random time.</returns>
    private int GetRandomTime()
    {
        int result = rand.Next(minValue, maxValue);
        return result;
    }
    /// <summary>
    /// サンプルのエフェクト用のセット
    /// </summary>
    private void InitEffect()
    {
        // Each instance the factory creates is inactive and parented under parentOfHeartEffect, so
        // StartEffect can position it before showing it.
        effectPool = new GameObjectPool<GameObject>(30, () =>
        {
            GameObject go = (GameObject)Instantiate(Resources.Load(EFFECT_PATH), Vector3.zero, Quaternion.identity);
            go.transform.parent = parentOfHeartEffect.transform;
            go.SetActive(false);
            return go;
        });
    }

    /// <summary>
    /// フレンドポイントがMaxになった時の演出入る
    /// </summary>
    public void StartGreeting()
    {
        if (null != model)
        {
            model.StartGreeting(false);
        }
    }

    /// <summary>
    /// ガチャ引いた時にタッチの振動入る
    /// </summary>
    public void StartRundomMotion(string motion)
    {
        // Passes the literal string "null" as the first argument and forces the motion with
        // PRIORITY_FORCE.
        model.StartMotion("null", motion, LAppDefine.PRIORITY_FORCE);
    }
}
