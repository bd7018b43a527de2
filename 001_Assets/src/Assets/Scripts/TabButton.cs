/*
 * Makes a set of tab buttons act as one choice. Tapping a button that is off turns it on, plays
 * the button sound and turns off every button in the list given to Init.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TabButton : MonoBehaviour
{
	Color32 on = new Color32 (77, 77, 77, 255);
	Color32 off = Color.white;

	[SerializeField]
	Button button;
	[SerializeField]
	Image buttonImage;
	[SerializeField]
	Text text;
	[SerializeField]
	Sprite imageOn;
	[SerializeField]
	Sprite imageOff;

	List<TabButton> otherButtons = new List<TabButton>();

	System.Action callback;

	public void Init (bool isEnable, List<TabButton> list)
	{
		SetButtonStatus (isEnable);
		otherButtons = list;

		// Each Init call adds another listener, and UnityEvent runs listeners in the order they
		// were added. Calling Init before SetEvent therefore updates the tab's look before the
		// callback runs.
		button.onClick.AddListener (() => {
			UpdateStatus();
		});

	}

	public void SetEvent (System.Action callback)
	{
		button.onClick.AddListener (() => {
			callback();
		});
	}

	public bool GetButtonStatus ()
	{
		if (buttonImage.sprite == imageOff) {
			return false;
		} else {
			return true;
		}
	}

	public void SetButtonStatus (bool isEnable)
	{
		if (isEnable) {
			//ON
			buttonImage.sprite = imageOn;
			this.text.color = on;
		} else {
			//OFF
			buttonImage.sprite = imageOff;
			this.text.color = off;
		}
	}

	void UpdateStatus ()
	{
		if (buttonImage.sprite == imageOff) {
			SetButtonStatus (true);
			UpdateOtherButtonsStatus ();
		}
	}

	void UpdateOtherButtonsStatus ()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE (true);
		// The list must hold only the other buttons; if it included this one, it would be switched
		// straight back off.
		for (int i = 0; i < otherButtons.Count; i++) {
			TabButton b = otherButtons [i];
			b.SetButtonStatus (false);
		}
	}
}
