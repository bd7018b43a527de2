using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// グローバルナビのヘッダー（画面名・コイン・ヒーローストーン・ふれあいポイント）。
/// 通信のたびに WebApi から更新される。
/// </summary>
public class ControlHeaderData : MonoBehaviour
{
	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Text coinText;

	[SerializeField]
	private Text heroStoneText;

	[SerializeField]
	private Text fureaiPointText;

	void Awake()
	{
		WebApi.GI().headerInstance = this;
	}

	void Start()
	{
		UpdateHeaderDatas();
	}

	/// <summary>
	/// プレイヤーデータの値を表示し直す
	/// </summary>
	public void UpdateHeaderDatas()
	{
		DBRecord.trnUserPlayer player = getPlayer();
		if (player == null)
		{
			return;
		}
		coinText.text = player.coin.ToString();
		heroStoneText.text = (player.free_gem + player.charge_gem).ToString();
		fureaiPointText.text = player.fureai_point.ToString();
	}

	/// <summary>
	/// ふれあい中の、まだサーバーに送っていないポイントを表示する
	/// </summary>
	public void UpdateTemporaryFureaiPoint(int temporaryPoint)
	{
		fureaiPointText.text = temporaryPoint.ToString();
	}

	public int GetCurrentCoin()
	{
		DBRecord.trnUserPlayer player = getPlayer();
		return player == null ? 0 : player.coin;
	}

	public void ChangeTitle(string title)
	{
		titleText.text = title;
	}

	private DBRecord.trnUserPlayer getPlayer()
	{
		var userTable = WebApi.GI().trnUserTable;
		if (userTable == null || userTable.trn_user_player == null || userTable.trn_user_player.Length == 0)
		{
			return null;
		}
		return userTable.trn_user_player[0];
	}
}
