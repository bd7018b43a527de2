using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステータスの3色ゲージ（3ValueBar）
/// 青：キャラ・ジョブ、橙：装備、赤：スチルの値を重ねて表示する
/// 後ろから 赤 > 橙 > 青 の順に重なっているので、橙は青＋橙、赤は合計までの長さにする
/// </summary>
public class StatusGuageParameterSetting : MonoBehaviour
{
	[SerializeField]
	private Image m_blueGuage;
	[SerializeField]
	private Image m_orangeGuage;
	[SerializeField]
	private Image m_redGuage;
	[SerializeField]
	private Text m_text;

	/// <summary>
	/// ゲージの値をセット
	/// </summary>
	public void SetParameter(CharacterGuageStatus.Guage guage)
	{
		int blue = guage.blue_CahraAndJob;
		int orange = blue + guage.orange_Equip;
		int red = orange + guage.red_Still;

		SetParameter(blue, orange, red, guage.guageMax, true);
	}

	/// <summary>
	/// ゲージの値をセット
	/// </summary>
	/// <param name="blue">青の値</param>
	/// <param name="orange">橙の値</param>
	/// <param name="red">赤の値</param>
	/// <param name="max">ゲージの最大値</param>
	/// <param name="isAccumulated">true なら橙・赤は前の色の値を足し込んだ値で渡されている</param>
	public void SetParameter(float blue, float orange, float red, float max = 1f, bool isAccumulated = false)
	{
		if (!isAccumulated)
		{
			orange += blue;
			red += orange;
		}

		m_blueGuage.fillAmount = blue / max;
		m_orangeGuage.fillAmount = orange / max;
		m_redGuage.fillAmount = red / max;
	}

	/// <summary>
	/// ゲージの数値表示　例: 223 (+19)
	/// </summary>
	/// <param name="value">キャラ・ジョブと装備の値</param>
	/// <param name="still">スチルの値</param>
	public void SetText(int value, int still)
	{
		if (0 <= still)
		{
			SetText(string.Format("{0} (+{1})", value, still));
		}
		else
		{
			SetText(string.Format("{0} ({1})", value, still));
		}
	}

	/// <summary>
	/// ゲージの数値表示
	/// </summary>
	public void SetText(string text)
	{
		m_text.text = text;
	}
}
