using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ふれあいランクのバナー（Prefabs/Touch/RankBanner）
/// ControlTouch がレベル1から現在のレベルまで並べる
/// </summary>
public class FureaiBanner : MonoBehaviour
{
	[SerializeField]
	private Text levelText;		//!< ふれあいレベル

	[SerializeField]
	private Text nameText;		//!< ふれあいレベルの名前(mst_fureai_level.name)

	[SerializeField]
	private GameObject[] hearts;	//!< レベルの数だけ表示するハート

	/**
	 * @brief バナーの初期化
	 * @param level ふれあいレベル
	 * @param levelName レベルの名前
	 */
	public void InitFureaiBanner(int level, string levelName)
	{
		levelText.text = level.ToString();
		nameText.text = levelName;
	}

	/**
	 * @brief レベルの数だけハートを表示する
	 */
	public void setHeartIcon(int level)
	{
		for (int i = 0; i < hearts.Length; i++)
		{
			hearts[i].SetActive(i < level);
		}
	}
}
