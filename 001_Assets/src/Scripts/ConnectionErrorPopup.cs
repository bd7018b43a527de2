using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通信エラーのダイアログ（Prefabs/General/Canvas_ErrorPopup）。押されたボタンのコールバックを呼んで閉じる。
/// </summary>
public class ConnectionErrorPopup : MonoBehaviour
{
	public delegate void ButtonCallback();

	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Text messageText;

	[SerializeField]
	private Button okButton;

	[SerializeField]
	private Button cancelButton;

	/// <summary>
	/// OK ボタンだけのダイアログ
	/// </summary>
	public void setPopupParam(string title, string text, ButtonCallback okCallback, string appendMessage)
	{
		setText(title, text, appendMessage);
		setButton(okButton, okCallback);
		cancelButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// OK・キャンセルを選ぶダイアログ
	/// </summary>
	public void setSelectPupupParam(string title, string text, ButtonCallback okCallback, ButtonCallback cancelCallback, string appendMessage)
	{
		setText(title, text, appendMessage);
		setButton(okButton, okCallback);
		setButton(cancelButton, cancelCallback);
		cancelButton.gameObject.SetActive(true);
	}

	private void setText(string title, string text, string appendMessage)
	{
		titleText.text = title;
		messageText.text = string.IsNullOrEmpty(appendMessage) ? text : text + "\n" + appendMessage;
	}

	private void setButton(Button button, ButtonCallback callback)
	{
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() => {
			Destroy(gameObject);
			if (callback != null)
			{
				callback();
			}
		});
	}
}
