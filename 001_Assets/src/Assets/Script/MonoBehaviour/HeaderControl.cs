/*
 * On Start, fills the header's child Text objects with the user name, the coin, stone and
 * friend-point counts padded with zeros, and the title set in the Inspector. All lookups use paths
 * under a child named Header, so that hierarchy must exist before Start runs.
 * CallHeroStonePurchaseScene is a separate entry point that moves to the HeroStonePurchase scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderControl : MonoBehaviour
{
	private const string SCENE_HERO_STONE_PURCHASE = "HeroStonePurchase";

	[SerializeField]
	private string m_sceneName = string.Empty;

	public string m_userName = "ユーザー名";

	public int m_coinNum;

	public int m_stoneNum;

	public int m_friendPointNum;

	private void Start()
	{
		// Widths are 7, 7 and 5 digits. For example, m_coinNum 1234 shows as the label, a colon
		// and 0001234. A count with more digits than the width is printed in full.
		this.setNum(this.m_coinNum, "Coin", "コイン", 7);
		this.setNum(this.m_stoneNum, "Stone", "ゆうしゃ石", 7);
		this.setNum(this.m_friendPointNum, "FriendPoint", "ふれあいPt", 5);
		base.transform.Find("Header/UserName").GetComponent<Text>().text = this.m_userName;
		this.initHeaderName();
	}

	public void CallHeroStonePurchaseScene()
	{
		// Skips the move when this scene is already loaded, so pressing the button there does
		// nothing.
		if (Application.loadedLevelName != "HeroStonePurchase")
		{
			MonoSingleton<global::SceneManager>.instance.moveScene("HeroStonePurchase");
		}
	}

	private void setNum(int num, string name, string str, int digit)
	{
		// Requires a child at Header/<name>/Text with a Text component, such as Header/Coin/Text.
		// Transform.Find returns null for a missing path, and the GetComponent call then throws.
		Text component = base.transform.Find(string.Format("Header/{0}/Text", name)).GetComponent<Text>();
		// Builds the format string at run time. A digit of 5 gives "{0}:{1:D5}", and a negative
		// value keeps its minus sign ahead of the padded digits.
		component.text = string.Format("{0}:{1:D" + digit + "}", str, num);
	}

	private void initHeaderName()
	{
		// Shows the serialized m_sceneName, which is empty unless it is set in the Inspector.
		base.transform.Find("Header/Title").GetComponent<Text>().text = this.m_sceneName;
	}
}
