// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): plays motions on a model. A motion has no
// data here, so it finishes at the next updateParam(): isFinished() is true from then on, and flows that wait
// on a motion go on.
using System.Collections.Generic;

namespace live2d
{
	public class MotionQueueManager
	{
		private List<Live2DMotion> motions = new List<Live2DMotion>();

		public int startMotion(Live2DMotion motion, bool autoDelete)
		{
			motions.Clear();	// 新しいモーションが前のモーションを置き換える
			if (motion != null)
			{
				motions.Add(motion);
			}
			return motions.Count;
		}

		/**
		 * モデルのパラメータを更新する: モーションに中身がないので、この時点で再生し終わる
		 */
		public bool updateParam(ALive2DModel model)
		{
			bool updated = motions.Count > 0;
			motions.Clear();
			return updated;
		}

		public bool isFinished()
		{
			return motions.Count == 0;
		}

		public void stopAllMotions()
		{
			motions.Clear();
		}
	}
}
