using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 引き継ぎコード発行：パスワードの入力欄（パスワードと確認用）
/// </summary>
public class PublishInputFieldManager : MonoBehaviour
{
	private const string MESSAGE_EMPTY = "パスワードを入力してください。";
	private const string MESSAGE_MISMATCH = "パスワードが一致しません。";

	[SerializeField]
	private InputField m_password;

	[SerializeField]
	private InputField m_passwordConfirm;

	[SerializeField]
	private DataPortingPublishErrorPopup m_errorPopup;

	/// <summary>
	/// 確認済みのパスワードを返す。未入力・不一致ならエラーを表示して null
	/// </summary>
	public string getCheckedPassword()
	{
		string password = m_password.text;

		if (string.IsNullOrEmpty(password))
		{
			m_errorPopup.SetErrorPopup(MESSAGE_EMPTY);
			return null;
		}

		if (password != m_passwordConfirm.text)
		{
			m_errorPopup.SetErrorPopup(MESSAGE_MISMATCH);
			return null;
		}

		return password;
	}
}
