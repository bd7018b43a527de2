/*
 * Screen that issues a data-transfer ID. Start requests the ID and writes it to both the input and
 * completion texts. OK sends the checked password and switches to the completion panel when the
 * call returns; Cancel goes back a scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataPortingPublishController : MonoBehaviour
{
	[SerializeField]
	private Text m_serialIdText;

	[SerializeField]
	private Text m_completeSerialIdText;

	[SerializeField]
	private PublishInputFieldManager m_input;

	[SerializeField]
	private GameObject _panel_Complete;

	[SerializeField]
	private GameObject _panel_Input;

	private void Start()
	{
		WebApi.GI().Player_getMoveDataId(delegate(string obj)
		{
			this.m_serialIdText.text = obj;
			this.m_completeSerialIdText.text = obj;
		});
	}

	public void OnPushedOkButton()
	{
		string checkedPassword = this.m_input.getCheckedPassword();
		// A null or empty password sends nothing and plays no sound.
		if (!string.IsNullOrEmpty(checkedPassword))
		{
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
			WebApi.GI().Player_setMoveDataPassword(delegate
			{
				this._panel_Complete.SetActive(true);
				this._panel_Input.SetActive(false);
			}, checkedPassword);
		}
	}

	public void OnPushedCancelButton()
	{
		MonoSingleton<SceneManager>.instance.sceneBack();
	}
}
