using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 画面遷移のフェード。暗転の度合い（alpha: 0 = 透明, 1 = 真っ暗）をゲーム時間で変え、終わったらコールバックを呼ぶ。
/// </summary>
public class FadeCamera : SingletonMonoBehaviour<FadeCamera>
{
	[SerializeField]
	private CanvasGroup fadeImage;

	public void FadeOut(float time, Action action)
	{
		StopAllCoroutines();
		StartCoroutine(Fade(0f, 1f, time, action));
	}

	public void FadeIn(float time, Action action)
	{
		StopAllCoroutines();
		StartCoroutine(Fade(1f, 0f, time, action));
	}

	private IEnumerator Fade(float from, float to, float time, Action action)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			fadeImage.alpha = Mathf.Lerp(from, to, elapsed / time);
			yield return null;
			elapsed += Time.deltaTime;
		}
		fadeImage.alpha = to;
		if (action != null)
		{
			action();
		}
	}
}
