using UnityEngine;
using UnityEngine.UI;

/**
 *	@brief ふれあいレベルアップ時のポップアップ(Canvas_Touch/Panel/Popup_Lvup)
 *	- 表示とOKボタンは ControlTouch が扱う
 */
public class InitLevelupPopup : MonoBehaviour
{
	[SerializeField]
	private Text beforeLevelText;	//!< レベルアップ前のふれあいレベル名
	[SerializeField]
	private Text afterLevelText;	//!< レベルアップ後のふれあいレベル名
	[SerializeField]
	private Text presentText;		//!< 報酬(1行に1つ)

	/**
	 * @brief ポップアップの文言を設定する
	 * @param presentTexts 報酬の文言
	 * @param levelUpTexts [0]:レベルアップ前のレベル名 [1]:レベルアップ後のレベル名
	 */
	public void InitLvUpPopup(string[] presentTexts, string[] levelUpTexts)
	{
		beforeLevelText.text = levelUpTexts[0];
		afterLevelText.text = levelUpTexts[1];
		presentText.text = string.Join("\n", presentTexts);
	}
}
