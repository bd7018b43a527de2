using UnityEngine;
using UnityEngine.UI;

// 初めて開いた画面のガイダンス（説明の画像を1枚ずつ表示する） //
public class GuidanceControl : MonoBehaviour
{
	// ガイダンスのプレハブ
	public const string PATH_GUIDANCE = "Prefabs/Tutorial/Guidance";

	// 説明の画像を表示するところ
	[SerializeField] private RawImage panelImage;

	private Texture[] panels;
	private int currentIndex;

	//ガイダンスの画像をセットして1枚目を表示//
	public void AddPanel(Texture[] textures)
	{
		panels = textures;
		currentIndex = 0;
		panelImage.texture = panels[currentIndex];
	}

	//ガイダンスを押した時（プレハブのボタンから）：次の画像、最後の画像なら閉じる//
	public void OnPushedNext()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		currentIndex++;
		if (panels == null || currentIndex >= panels.Length)
		{
			Destroy(gameObject);
			return;
		}

		panelImage.texture = panels[currentIndex];
	}
}
