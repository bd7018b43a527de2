/*
 * Maps coach-detail button indices to opening or closing the name and comment input popups and to
 * moving to the Album scene. CANCEL closes whichever popup is open, checking the name popup first.
 */
using UnityEngine;

public class ControlCoachInfoDetail : MonoBehaviour
{
	private enum BTN_COACH_DETAIL
	{
		CALL_INPUT_COACH_NAME,
		CALL_INPUT_COMMENT,
		INPUT_COACH_NAME,
		INPUT_COMMENT,
		CANCEL,
		CONFIRM_COACH_NAME,
		CONFIRM_COMMENT,
		GALLERY,
		/// <summary>
		/// The INPUT_ values and 100 have no case below, so they only play the button sound.
		/// </summary>
		UNKNOWN = 100,
	}

	private const string NAME_SCENE_GALLERY = "Album";

	[SerializeField]
	private PopupController popupCoachName;

	[SerializeField]
	private PopupController popupComment;

	private void Start()
	{
	}

	public void ButtonCallback(int btn)
	{
		ControlCoachInfoDetail.BTN_COACH_DETAIL button = (ControlCoachInfoDetail.BTN_COACH_DETAIL)btn;
		// Cancel skips the normal sound here and plays PlayButtonSE(false) in its own case, so
		// each press plays one sound.
		if (button != ControlCoachInfoDetail.BTN_COACH_DETAIL.CANCEL)
		{
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		}
		switch (button)
		{
		case ControlCoachInfoDetail.BTN_COACH_DETAIL.CALL_INPUT_COACH_NAME:
			this.popupCoachName.gameObject.SetActive(true);
			break;
		case ControlCoachInfoDetail.BTN_COACH_DETAIL.CALL_INPUT_COMMENT:
			this.popupComment.gameObject.SetActive(true);
			break;
		case ControlCoachInfoDetail.BTN_COACH_DETAIL.CANCEL:
			MonoSingleton<AudioManager>.instance.PlayButtonSE(false);
			// If both popups are active, only the name popup closes on this press.
			if (this.popupCoachName.gameObject.activeSelf)
			{
				this.popupCoachName.ClosePopup();
			}
			else if (this.popupComment.gameObject.activeSelf)
			{
				this.popupComment.ClosePopup();
			}
			break;
		case ControlCoachInfoDetail.BTN_COACH_DETAIL.CONFIRM_COACH_NAME:
			this.popupCoachName.ClosePopup();
			break;
		case ControlCoachInfoDetail.BTN_COACH_DETAIL.CONFIRM_COMMENT:
			this.popupComment.ClosePopup();
			break;
		case ControlCoachInfoDetail.BTN_COACH_DETAIL.GALLERY:
			MonoSingleton<SceneManager>.instance.moveScene("Album");
			break;
		}
	}
}
