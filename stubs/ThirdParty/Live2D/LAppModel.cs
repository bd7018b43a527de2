// Stand-in for the Live2D Cubism 2 sample framework's LAppModel as the game extended it (touch scene: serifs,
// greeting, random effects). It holds what the scripts set on it and the Live2D model it loaded; motions have no
// data and finish at the next update (see MotionQueueManager). Nothing is drawn and no touch ever arrives.
// The game's classes it is handed (ControlTouch, ControlTouchRank, Live2DManager, BalloonTextController,
// MstFureaiText) are held as MonoBehaviour / object: the stand-in only keeps them.
using System;
using System.Collections.Generic;
using live2d;
using UnityEngine;
using UnityEngine.EventSystems;

public class LAppModel
{
	private const string MOTION_GROUP_GREETING = "greeting";

	private Live2DModelUnity live2DModel;
	private MotionQueueManager mainMotionManager = new MotionQueueManager();
	private int currentPriority = LAppDefine.PRIORITY_NONE;
	private string modelPath = string.Empty;
	private bool randomEffectBooked = false;

	private int touchCount;
	private int charaID;
	private string charaName = string.Empty;
	private MonoBehaviour controlTouch;
	private MonoBehaviour controlTouchRank;
	private MonoBehaviour mono;
	private MonoBehaviour live2dManager;
	private object textController;
	private EventSystem eventSystem;
	private List<object> textDataList = new List<object>();

	/// <summary>ズームイン/アウトの演出(Live2DManagerが設定する)</summary>
	public Action ZoomIn;
	public Action ZoomOut;

	/// <summary>ランダム演出のイベント登録済みか</summary>
	public bool eventSettingDone = false;

	/// <summary>ランダム演出の予約/取り消し</summary>
	public event Action SetRandomEffect;
	public event Action CancelRandomEffect;

	/// <summary>
	/// モデルを読み込む(モデルファイルは解釈しない)
	/// </summary>
	public void Load(string path)
	{
		modelPath = path;
		live2DModel = Live2DModelUnity.loadModel(path);
		mainMotionManager.stopAllMotions();
		currentPriority = LAppDefine.PRIORITY_NONE;
	}

	public void update()
	{
		// モデルが読み込まれていなくてもモーションは進める(待っている流れが止まらないように)
		bool playing = !mainMotionManager.isFinished();
		mainMotionManager.updateParam(live2DModel);
		if (live2DModel != null)
		{
			live2DModel.update();
		}

		if (playing && mainMotionManager.isFinished())
		{
			// モーションが終わったので待機に戻り、次のランダム演出を予約する
			currentPriority = LAppDefine.PRIORITY_NONE;
			if (!randomEffectBooked && SetRandomEffect != null)
			{
				randomEffectBooked = true;
				SetRandomEffect();
			}
		}
	}

	public void draw()
	{
		if (live2DModel != null)
		{
			live2DModel.draw();
		}
	}

	/// <summary>
	/// モーションを再生する(優先度が今のモーション以上なら)
	/// </summary>
	public void StartMotion(string group, string name, int priority)
	{
		if (priority != LAppDefine.PRIORITY_FORCE && priority <= currentPriority && !mainMotionManager.isFinished())
		{
			return;
		}

		if (CancelRandomEffect != null)
		{
			CancelRandomEffect();
		}

		currentPriority = priority;
		mainMotionManager.startMotion(Live2DMotion.loadMotion(group + "/" + name), false);
	}

	/// <summary>
	/// 挨拶の演出
	/// </summary>
	public void StartGreeting(bool isForce)
	{
		StartMotion(MOTION_GROUP_GREETING, "0", isForce ? LAppDefine.PRIORITY_FORCE : LAppDefine.PRIORITY_NORMAL);
	}

	/// <summary>
	/// ランダム演出の予約を取り消す
	/// </summary>
	public void CancelBooking()
	{
		randomEffectBooked = false;
	}

	/// <summary>
	/// モデル変更時の初期化
	/// </summary>
	public void InitForModelChange()
	{
		mainMotionManager.stopAllMotions();
		currentPriority = LAppDefine.PRIORITY_NONE;
		randomEffectBooked = false;
	}

	public void InitSerifDataList()
	{
		textDataList.Clear();
	}

	public void SetTextData(object mstFureaiText)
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

	public void SetControlTouch(MonoBehaviour control)
	{
		controlTouch = control;
	}

	public void SetControlTouchRank(MonoBehaviour rank)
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

	public void SetLive2dManagerInstance(MonoBehaviour manager)
	{
		live2dManager = manager;
	}

	public void SetTextController(object controller)
	{
		textController = controller;
	}
}
