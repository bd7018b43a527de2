using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 吹き出しのセリフを一文字ずつ表示する
/// </summary>
public class BalloonTextController : MonoBehaviour
{
	/* セリフを表示するテキスト */
	[SerializeField] private Text uiText;

	/* 一文字を表示する間隔（秒） */
	[SerializeField][Range(0.001f, 0.3f)] private float intervalForCharacterDisplay = 0.05f;

	/* 一文字ずつ出さずにセリフをまとめて表示する */
	[SerializeField] private bool popSkip = false;

	private string currentText = string.Empty;	// 表示中のセリフ
	private float timeUntilDisplay = 0f;		// セリフを全部表示するまでの時間
	private float timeElapsed = 0f;				// セリフの表示を始めた時刻
	private int lastUpdateCharacter = -1;		// 前回表示した文字数

	/// <summary>
	/// 一文字ずつ出さずにセリフをまとめて表示するか
	/// </summary>
	public bool IsPopSkip
	{
		get { return popSkip; }
	}

	/// <summary>
	/// セリフを全部表示し終わったか
	/// </summary>
	public bool IsCompleteDisplayText
	{
		get { return Time.time >= timeElapsed + timeUntilDisplay; }
	}

	void Update()
	{
		int displayCharacterCount = currentText.Length;
		if (0f < timeUntilDisplay)
		{
			displayCharacterCount = (int)(Mathf.Clamp01((Time.time - timeElapsed) / timeUntilDisplay) * currentText.Length);
		}

		if (displayCharacterCount != lastUpdateCharacter)
		{
			uiText.text = currentText.Substring(0, displayCharacterCount);
			lastUpdateCharacter = displayCharacterCount;
		}
	}

	/// <summary>
	/// 次のセリフの表示を始める
	/// </summary>
	public void SetNextLine(string text)
	{
		currentText = text;
		timeUntilDisplay = popSkip ? 0f : currentText.Length * intervalForCharacterDisplay;
		timeElapsed = Time.time;
		lastUpdateCharacter = -1;
	}

	/// <summary>
	/// 表示中のセリフを最後まで表示する
	/// </summary>
	public void showAllText()
	{
		timeUntilDisplay = 0f;
	}
}
