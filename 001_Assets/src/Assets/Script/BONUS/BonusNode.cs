using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ログインボーナス一覧の1日分のマス（InitBonus が15日分を持つ）
/// </summary>
public class BonusNode : MonoBehaviour {
	// 報酬の個数（"×10" など）
	public Text BonusCount;
	// 受け取り済みの日に付ける丸印
	public Image SelectedCircleImage;
	// 報酬のアイコン
	public Image BonusImage;
	// 報酬の名前
	public string BonusName;
}
