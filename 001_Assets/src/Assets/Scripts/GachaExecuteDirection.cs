using DBRecord;
using System.Collections;
using UnityEngine;

/// <summary>
/// gachaの演出を管理するクラス
/// 引いた結果を受け取って演出を再生し、終わったら（またはスキップで）結果を表示する
/// </summary>
public class GachaExecuteDirection : MonoBehaviour
{
	/// <summary>
	/// gacha結果表示制御クラス（GachaConnection が結果を設定済み）
	/// </summary>
	[SerializeField]
	private GachaResultControl m_resultControl;

	/// <summary>
	/// 演出の再生時間（秒）
	/// </summary>
	[SerializeField]
	private float m_directionTime = 3.0f;

	/// <summary>
	/// スキップされたか
	/// </summary>
	private bool m_isSkip = false;

	/// <summary>
	/// gachaの実行結果を受け取って演出を再生する
	/// </summary>
	/// <param name="param">Gacha/execute の結果</param>
	public void setGachaExecuteResult(ref GachaExecuteResponseParam param)
	{
		var isRare = this.isRareResult(param);

		this.m_isSkip = false;
		this.gameObject.SetActive(true);
		this.StartCoroutine(this.playDirection(isRare));
	}

	/// <summary>
	/// 演出中に画面を押したとき：演出をスキップする
	/// </summary>
	public void OnPushedSkipButton()
	{
		this.m_isSkip = true;
	}

	private IEnumerator playDirection(bool isRare)
	{
		MonoSingleton<AudioManager>.instance.PlayJingle(isRare ? AudioManager.JINGLE_TYPE.GACHA_RARE : AudioManager.JINGLE_TYPE.GACHA_NORMAL);

		var time = 0.0f;
		while (time < this.m_directionTime && !this.m_isSkip)
		{
			time += Time.deltaTime;
			yield return null;
		}

		// 結果表示
		MonoSingleton<AudioManager>.instance.PlayJingle(AudioManager.JINGLE_TYPE.GACHA_RESULT);
		this.m_resultControl.gameObject.SetActive(true);
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 結果にホロの思い出が含まれているか
	/// </summary>
	private bool isRareResult(GachaExecuteResponseParam param)
	{
		if (null == param.list)
			return false;

		foreach (var result in param.list)
		{
			if (result.type.Equals("still"))
			{
				var still = WebApiUtility.getMstStill(result.id);
				if (null != still && 1 == still.horo_flg)
				{
					return true;
				}
			}
		}
		return false;
	}
}
