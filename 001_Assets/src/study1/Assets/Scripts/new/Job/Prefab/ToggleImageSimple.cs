/*
 * A Button subclass that works as an on/off toggle by tinting its Image. Start sets the sprite,
 * maps on to the selected color and off to the unselected color, applies the starting state, and
 * adds a click listener that flips it. setFlag depends on the fields Start sets, so it cannot be
 * called before Start.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ToggleImageSimple : UnityEngine.UI.Button {

	public Sprite jobImage;

	public Color32 selectedImageColor;
	public Color32 unselectImageColor;

	private Transform parent;
	private Image myImage;

	private Dictionary <bool, Color32> spriteColorList;
	/// <summary>
	/// Starts on, so the image first shows the selected color.
	/// </summary>
	private bool toggleFlag = true;
	public bool isOn { get { return this.toggleFlag; } }

	void Start() {
		base.Start();
		parent = this.transform.parent.parent;

		// スプライトのセット
		GetComponent<Image>().sprite = jobImage;
		myImage = GetComponent<Image>();

		// The bool key picks the tint: true gives the selected color and false the unselected one.
		spriteColorList = new Dictionary<bool, Color32>(){
			{true, selectedImageColor},
			{false, unselectImageColor}
		};

		// スプライト色設定
		setFlag(toggleFlag);

		// ボタンイベント登録
		Button btn = GetComponent<Button>();
		btn.onClick.AddListener(()=>{
			// Each click flips the state and recolors the image through setFlag.
			setFlag(!toggleFlag);
		});
	}
	
	public void setFlag(bool flg) {
		toggleFlag = flg;
		var color = spriteColorList[flg];
		myImage.color = color;
	}
}
