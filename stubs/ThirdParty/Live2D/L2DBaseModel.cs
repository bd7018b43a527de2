// Stand-in for the Live2D Cubism 2 framework's L2DBaseModel (a renderer, not rebuilt), the base of the game's
// LAppModel: it loads the model (no model file is read), updates and draws it, plays motions (they have no data
// and finish at the next update, see MotionQueueManager) and answers hit tests by the name of a hit area (the
// model setting's areas, "head" and "body"). Nothing is drawn.
using System;
using live2d;

public class L2DBaseModel
{
	private static readonly string[] HIT_AREAS = { "head", "body" };

	private Live2DModelUnity live2DModel;
	private MotionQueueManager mainMotionManager = new MotionQueueManager();

	/// <summary>
	/// モデルを読み込む(モデルファイルは解釈しない)
	/// </summary>
	public void Load(string path)
	{
		live2DModel = Live2DModelUnity.loadModel(path);
		mainMotionManager.stopAllMotions();
	}

	/// <summary>
	/// モーションを進めてモデルを更新する(モデルが読み込まれていなくてもモーションは進める)
	/// </summary>
	public virtual void update()
	{
		mainMotionManager.updateParam(live2DModel);
		if (live2DModel != null)
		{
			live2DModel.update();
		}
	}

	public void draw()
	{
		if (live2DModel != null)
		{
			live2DModel.draw();
		}
	}

	/// <summary>モーションを再生する(前のモーションを置き換える)</summary>
	protected void startMotion(string group, string name)
	{
		mainMotionManager.startMotion(Live2DMotion.loadMotion(group + "/" + name), false);
	}

	protected bool isMotionFinished()
	{
		return mainMotionManager.isFinished();
	}

	protected void stopAllMotions()
	{
		mainMotionManager.stopAllMotions();
	}

	/// <summary>表情を設定する(描かないので持たない)</summary>
	protected void setExpression(string name)
	{
	}

	/// <summary>読み込んだモデルのその名前の当たり判定に当たるか</summary>
	public bool hitTest(string areaName)
	{
		return live2DModel != null && Array.IndexOf(HIT_AREAS, areaName) >= 0;
	}
}
