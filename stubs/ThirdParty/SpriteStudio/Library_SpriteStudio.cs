// Stand-in for the SpriteStudio 5 player for Unity (a renderer, not rebuilt): the library's shared types that the
// scripts name (color operations, the play-end callback, the play information of an animation).
using UnityEngine;

public static class Library_SpriteStudio
{
	/// <summary>
	/// 再生終了時のコールバック: falseを返すとコントロールオブジェクトが破棄される
	/// </summary>
	public delegate bool FunctionCallBackPlayEnd(GameObject ObjectControl);

	public enum KindColorOperation
	{
		NON = 0,
		MIX,
		ADD,
		SUB,
		MUL,
	}

	/// <summary>
	/// アニメーションの再生情報(アニメーションデータがないので名前だけ)
	/// </summary>
	public class AnimationInformationPlay
	{
		public string Name;
	}
}
