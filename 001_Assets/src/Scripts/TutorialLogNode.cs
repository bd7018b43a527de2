using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// チュートリアルクエストのログ１件（NodeLeaderForTutorial / NodeForTutorial のプレハブに付く）
/// </summary>
public class TutorialLogNode : MonoBehaviour
{
	/* 話者名 */
	public new Text name;

	/* セリフ */
	public Text message;

	/* セリフの背景（行数で高さを変える） */
	public Image messageBg;

	/* 表示時刻 */
	public Text time;

	/* 探索状況の表示 */
	public Text board;

	/* 探索状況のアイコン（戦闘・宝箱） */
	public Image boardIcon;

	/* 顔アイコン */
	public Image face;
}
