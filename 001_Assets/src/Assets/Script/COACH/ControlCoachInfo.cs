/*
 * Button handler for the coach info screen. It plays the button sound for any index and moves to
 * the CoachInfoDetail scene only for DETAIL (0).
 */
using UnityEngine;

public class ControlCoachInfo : MonoBehaviour
{
	private enum BTN_COACH
	{
		DETAIL,
	}

	private const string STRING_EXTEND_SCENE_NAME = "CoachInfoDetail";

	private void Start()
	{
	}

	public void ButtonCallback(int btn)
	{
		ControlCoachInfo.BTN_COACH button = (ControlCoachInfo.BTN_COACH)btn;
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		ControlCoachInfo.BTN_COACH pressed = button;
		if (pressed != ControlCoachInfo.BTN_COACH.DETAIL)
		{
		}
		else
		{
			MonoSingleton<SceneManager>.instance.moveScene(STRING_EXTEND_SCENE_NAME);
		}
	}
}
