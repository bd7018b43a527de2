/*
 * Colours a button's Image to show an on/off flag. UpdateToggle flips the flag on a tap,
 * UpdateToggleFromParent sets it directly, and UpdateToggleGroup hands this button to the
 * ControlToggleGroup on the parent object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// トグルボタン
/// ボタンが２つ以上並んでる時、
/// トグルグループモードにして、
/// 親オブジェクトにControlToggleGroupのコンポーネントをアタッチしておくと、
/// どのボタンを押しても、ほかのボタンは押されてない状態にしてくれるよ。
/// </summary>
public class ToggleButton : MonoBehaviour
{
	//どっちの処理で動くかのダイアログ結果状態
	public bool toggleValue {
		get;
		set;
	}

	public bool isToggleGroupMode;

	private Image imageComponent;
	private ControlToggleGroup controlCondition;

	//普段の色
	private Color normalColor = Color.white;
	//タップしたとき用の色
	private Color tappedColor = new Color32 (206, 80, 115, 255);
	//変色後のボタンの色
	private Color normalButtonColor = new Color32 (77, 77, 77, 255);

	/// <summary>
	/// トグル状態になった時の処理
	/// 上記をＯＮにして、他はＯＦＦにしておきたかったらトグルグループモードにしてくれ
	/// </summary>
	public void UpdateToggle ()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE (true);
		// On a tap the flag flips: on becomes off with white, and off becomes on with the tap
		// colour.
		if (toggleValue) {
			if(!imageComponent){
				imageComponent = gameObject.GetComponent<Image>();
			}
			imageComponent.color = normalColor;
			toggleValue = false;
		} else {
			if(!imageComponent){
				imageComponent = gameObject.GetComponent<Image>();
			}
			imageComponent.color = tappedColor;
			toggleValue = true;
		}
	}

	/// <summary>
	/// 親オブジェクトからトグル状態にするメソッド
	/// </summary>
	public void UpdateToggleFromParent(bool toggle){
		if (toggle == true) {
			if(!imageComponent){
				imageComponent = gameObject.GetComponent<Image>();
			}
			imageComponent.color = tappedColor;
			toggleValue = toggle;
		} else if (toggle == false){
			if(!imageComponent){
				imageComponent = gameObject.GetComponent<Image>();
			}
			// Off set from the parent uses the dark grey normalButtonColor, not the white that
			// UpdateToggle uses.
			imageComponent.color = normalButtonColor;
			toggleValue = toggle;
		}
	}

	/// <summary>
	/// トグルグループで管理しているトグルの状態を親からトグルを戻すメソッド
	/// </summary>
	public void UpdateToggleGroup ()
	{
		if(!controlCondition){
			// The parent's ControlToggleGroup is looked up on first use and cached, so the button
			// must sit directly under that object.
			controlCondition = gameObject.transform.parent.GetComponent<ControlToggleGroup>();
		}
		controlCondition.SetToggle (this);
	}
}
