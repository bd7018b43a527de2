/*
 * Keeps a bool and shows it on the child named SortBtn by swapping its sprite. SetValue does not
 * redraw, so UpdadeImage must be called after it.
 */
using UnityEngine;

public class ToggleStatus : MonoBehaviour
{
	public bool value;

	[SerializeField]
	Sprite afterImage;

	[SerializeField]
	Sprite beforeImage;

	public bool GetValue ()
	{
		return value;
	}

	public void SetValue (bool value)
	{
		this.value = value;
	}

	/// <summary>
	/// 画像状態のアップデート
	/// </summary>
	public void UpdadeImage ()
	{
		if (value == true) {
			var image = transform.gameObject.transform.FindChild ("SortBtn").GetComponent<UnityEngine.UI.Image> ();
			image.sprite = afterImage;
		} 
		else {
			var image = transform.gameObject.transform.FindChild ("SortBtn").GetComponent<UnityEngine.UI.Image> ();
			image.sprite = beforeImage;
		}
	}
}
