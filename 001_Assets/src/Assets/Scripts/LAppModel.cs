using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Live2Dのモデル（サンプルのLAppModelをふれあい用に拡張したもの）
/// 触れた所とふれあいレベルからセリフ・ボイス・モーションを出し、タッチ数・ハート・ゲージを進める
/// 挨拶と、待機中のランダムなセリフも出す
/// </summary>
public class LAppModel : L2DBaseModel
{
    private const string TYPE_TOUCH = "touch";          //!< ふれあいのセリフ
    private const string TYPE_GREETING = "greeting";    //!< 挨拶のセリフ
    private const string REGION_OTHER = "other";        //!< 当たり判定のない所
    private const string SCENE_TOUCH = "Touch";
    private const float RANDOM_EFFECT_TIME_MIN = 5.0f;  //!< ランダム演出までの秒数
    private const float RANDOM_EFFECT_TIME_MAX = 16.0f;

    /// <summary>ズームイン/アウトの演出(Live2DManagerが設定する)</summary>
    public Action ZoomIn;
    public Action ZoomOut;

    /// <summary>ランダム演出のイベント登録済みか</summary>
    public bool eventSettingDone = false;

    /// <summary>ランダム演出の予約/取り消し</summary>
    public event Action SetRandomEffect;
    public event Action CancelRandomEffect;

    private ControlTouch controlTouch;
    private ControlTouchRank controlTouchRank;
    private MonoBehaviour mono;
    private Live2DManager live2dManager;
    private BalloonTextController textController;
    private EventSystem eventSystem;
    private List<MstFureaiText> textDataList = new List<MstFureaiText>();
    private System.Random rand = new System.Random();

    private int touchCount;
    private int charaID;
    private string charaName = string.Empty;
    private int currentPriority = LAppDefine.PRIORITY_NONE;
    private bool isPlaying = false;
    private bool randomEffectBooked = false;
    private float randomEffectTime;
    private bool isTouching = false;
    private bool isStroke = false;
    private string touchedRegion = REGION_OTHER;

    public override void update()
    {
        base.update();

        if (isPlaying && isMotionFinished())
        {
            // モーションが終わったので待機に戻り、次のランダム演出を予約する
            isPlaying = false;
            currentPriority = LAppDefine.PRIORITY_NONE;
            if (!randomEffectBooked)
            {
                randomEffectBooked = true;
                randomEffectTime = Time.time + RANDOM_EFFECT_TIME_MIN + (float)rand.NextDouble() * (RANDOM_EFFECT_TIME_MAX - RANDOM_EFFECT_TIME_MIN);
                if (SetRandomEffect != null)
                {
                    SetRandomEffect();
                }
            }
        }
        else if (randomEffectBooked && !isTouching && randomEffectTime <= Time.time)
        {
            // 予約したランダム演出: 今のレベルのセリフをどれか
            randomEffectBooked = false;
            ShowSerif(SelectSerif(TYPE_TOUCH, null), LAppDefine.PRIORITY_IDLE);
        }
    }

    #region タッチ
    /// <summary>
    /// 指が触れた
    /// </summary>
    /// <param name="hitArea">当たり判定の名前</param>
    public void TouchesBegan(string hitArea)
    {
        if (eventSystem != null && !eventSystem.enabled)
        {
            // 画面遷移中
            return;
        }
        isTouching = true;
        isStroke = false;
        touchedRegion = hitTest(hitArea) ? hitArea : REGION_OTHER;
        if (CancelRandomEffect != null)
        {
            CancelRandomEffect();
        }
    }

    /// <summary>
    /// 指が動いた(なでる)
    /// </summary>
    public void TouchesMoved(string hitArea)
    {
        if (!isTouching)
        {
            return;
        }
        if (hitTest(hitArea))
        {
            touchedRegion = hitArea;
        }
        if (!isStroke && IsTouchScene())
        {
            // なでている間はUIを外に出して寄る
            isStroke = true;
            live2dManager.TouchState((int)ControlParameters.State.STROKE);
            if (ZoomIn != null)
            {
                ZoomIn();
            }
        }
    }

    /// <summary>
    /// 指が離れた: ふれあい1回
    /// </summary>
    public void TouchesEnded()
    {
        if (!isTouching)
        {
            return;
        }
        isTouching = false;
        if (isStroke)
        {
            isStroke = false;
            live2dManager.TouchState((int)ControlParameters.State.STAY);
            if (ZoomOut != null)
            {
                ZoomOut();
            }
        }
        Touch(touchedRegion);
    }

    /// <summary>
    /// ふれあい: ポイントの確認 → タッチ数 → セリフ → ハート(ゲージ)
    /// </summary>
    private void Touch(string region)
    {
        if (!IsTouchScene())
        {
            return;
        }
        int pointState = controlTouch.IsNoPoint();
        if (pointState == 0)
        {
            // ポイントが足りない
            controlTouch.FrameOutLive2d();
            controlTouch.ShowNoPointPopup();
            return;
        }
        if (pointState == 2)
        {
            // 通知済み
            return;
        }
        controlTouch.UpdateCurrentTouchNum();
        ShowSerif(SelectSerif(TYPE_TOUCH, region), LAppDefine.PRIORITY_NORMAL);
        live2dManager.StartEffect(Input.mousePosition);
        if (!GameData.IsTutorialEnd() && GameData.GetTutorialProgress() == TutorialState.SEE_LIVE2D_TOUCH_BUBBLE)
        {
            // チュートリアル: ふれあいの吹き出しを見たので次の段階(コーチ名)へ
            WebApi.GI().UpdateTutorialProgress(() => { }, 0);
        }
    }

    private bool IsTouchScene()
    {
        return controlTouch != null && controlTouch.ISGaugeInitialized() && SCENE_TOUCH == SceneManager.instance.GetCurrentScene();
    }
    #endregion

    #region セリフ
    /// <summary>
    /// 挨拶の演出
    /// </summary>
    public void StartGreeting(bool isForce)
    {
        ShowSerif(SelectSerif(TYPE_GREETING, null), isForce ? LAppDefine.PRIORITY_FORCE : LAppDefine.PRIORITY_NORMAL);
    }

    /// <summary>
    /// 種類と所(nullならどこでも)に合う、今のふれあいレベル以下で一番高いレベルのセリフから1つ
    /// </summary>
    private MstFureaiText SelectSerif(string type, string region)
    {
        DBRecord.trnUserFureai fureai = WebApiUtility.getTrnUserFureai(charaID);
        int level = (fureai != null) ? Math.Max(fureai.fureai_level, 1) : 1;
        int costumeId = (fureai != null) ? fureai.mst_costume_id : 0;

        List<MstFureaiText> list = textDataList.FindAll(text => type == text.type
            && (region == null || region == text.region)
            && text.level <= level
            && (text.mst_costume_id == 0 || text.mst_costume_id == costumeId));
        if (list.Count == 0)
        {
            return null;
        }
        int maxLevel = 0;
        foreach (MstFureaiText text in list)
        {
            maxLevel = Math.Max(maxLevel, text.level);
        }
        list.RemoveAll(text => text.level != maxLevel);
        return list[rand.Next(list.Count)];
    }

    /// <summary>
    /// セリフを吹き出しに出し、ボイスと表情のモーションを再生する
    /// </summary>
    private void ShowSerif(MstFureaiText text, int priority)
    {
        if (text == null || textController == null)
        {
            return;
        }
        textController.SetNextLine(text.text);
        if (!string.IsNullOrEmpty(text.voice_id))
        {
            MonoSingleton<AudioManager>.instance.PlayVoice(charaID, text.voice_id);
        }
        setExpression(text.expression);
        int expressionNo;
        int.TryParse(text.expression, out expressionNo);
        StartMotion(text.region, string.Format("m{0:00}", expressionNo), priority);
    }
    #endregion

    /// <summary>
    /// モーションを再生する(優先度が今のモーション以上なら)
    /// </summary>
    public void StartMotion(string group, string name, int priority)
    {
        if (priority != LAppDefine.PRIORITY_FORCE && priority < currentPriority && !isMotionFinished())
        {
            return;
        }

        if (CancelRandomEffect != null)
        {
            CancelRandomEffect();
        }

        currentPriority = priority;
        isPlaying = true;
        startMotion(group, name);
    }

    /// <summary>
    /// ランダム演出の予約を取り消す
    /// </summary>
    public void CancelBooking()
    {
        randomEffectBooked = false;
    }

    /// <summary>
    /// モデル変更時の初期化(ふれあい中ならゲージもそのキャラクターに)
    /// </summary>
    public void InitForModelChange()
    {
        stopAllMotions();
        currentPriority = LAppDefine.PRIORITY_NONE;
        isTouching = false;
        if (IsTouchScene())
        {
            controlTouch.InitForCharaChange();
        }
    }

    public void InitSerifDataList()
    {
        textDataList.Clear();
    }

    public void SetTextData(MstFureaiText mstFureaiText)
    {
        textDataList.Add(mstFureaiText);
    }

    public void SetTouchCount(int count)
    {
        touchCount = count;
    }

    public void SetCharaName(string name)
    {
        charaName = name;
    }

    public void SetCharaID(int id)
    {
        charaID = id;
    }

    public void SetControlTouch(ControlTouch control)
    {
        controlTouch = control;
    }

    public void SetControlTouchRank(ControlTouchRank rank)
    {
        controlTouchRank = rank;
    }

    public void SetEventSystem(EventSystem system)
    {
        eventSystem = system;
    }

    public void SetMono(MonoBehaviour mono)
    {
        this.mono = mono;
    }

    public void SetLive2dManagerInstance(Live2DManager manager)
    {
        live2dManager = manager;
    }

    public void SetTextController(BalloonTextController controller)
    {
        textController = controller;
    }
}
