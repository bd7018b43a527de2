/*
 * Wraps the gacha web calls. runConnectionGacha runs a draw and, in its response callback, records
 * an analytics spend event and saves newly maxed stills to a local file. It then hands the result
 * to the result view and the direction, and refreshes the header and footer. runConnectGetList
 * fetches a gacha's detail list once per master ID and serves later requests from an in-memory
 * cache.
 */
using DBRecord;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GachaPopupのConnection管理クラス
/// </summary>
public class GachaConnection : MonoBehaviour
{
	[SerializeField]
	/// <summary>
	/// ヘッダ + グローバルナビ制御クラス
	/// </summary>
	private ControlGlobalNavi	m_controlGlobalNavi;

	[SerializeField]
	/// <summary>
	/// ヘッダ制御クラス
	/// </summary>
	private ControlHeaderData m_controlHeaderData;

	/// <summary>
	/// gachaの演出を管理してるクラス情報
	/// </summary>
	[SerializeField]
	private GachaExecuteDirection m_direction;

	[SerializeField]
	/// <summary>
	/// gacha結果表示制御クラス
	/// </summary>
	private GachaResultControl m_gachaResult;

	/// <summary>
	/// Keyed by master gacha ID; entries are only added here and never removed, so a detail list
	/// stays as first fetched for this component's lifetime.
	/// </summary>
	private Dictionary<int, GachaDetailParam> m_gachaListCache = new Dictionary<int, GachaDetailParam>();

	/// <summary>
	/// 接続が終了したことを通知するコールバック
	/// </summary>
	public delegate void OnFinishGachaConnectCallback();

	/// <summary>
	/// リストの取得が終了したことを知らせるコールバック
	/// </summary>
	public delegate void OnFinishGetListConnectCallback(GachaDetailParam list);

	/// <summary>
	/// connectionを開始する関数
	/// </summary>
	/// <param name="connectFinishCallback">ガチャの実行結果を通知するコールバック</param>
	/// <param name="gachaId">引くガチャのID</param>
	/// <param name="continuity">単発か複数か確かめるための変数</param>
	public void runConnectionGacha(OnFinishGachaConnectCallback connectFinishCallback, int gachaId, int continuity = 0)
	{
		WebApi.GI().Gacha_Execute((param) =>
		{
            // Only a continuity of exactly 1 is reported as true; the default 0 and any other
            // value report false.
            MetapsAnalyticsHelper.TrackSpendGacha(gachaId, (1 == continuity)); // ガチャ消費時
            SaveStillFirstAcquisition(param);

            m_gachaResult.setParam(param);
			
			// The caller's callback runs after the result view has its parameters but before the
			// direction plays and the header and footer are refreshed.
			connectFinishCallback();

			// ガチャ演出再生
			m_direction.setGachaExecuteResult(ref param);

			// ヘッダとフッターを再描画
			m_controlHeaderData.UpdateHeaderDatas();
			m_controlGlobalNavi.footerButonAllActive();
		}, gachaId, continuity);
	}

	/// <summary>
	/// 詳細情報を取得するために通信を実行する関数
	/// </summary>
	/// <param name="callback">詳細情報通知コールバック</param>
	/// <param name="mstGachaId">情報を取得するガチャのID</param>
	public void runConnectGetList(OnFinishGetListConnectCallback callback, int mstGachaId)
	{
		// A cache hit answers synchronously, so the callback can run before this method returns.
		if (m_gachaListCache.ContainsKey(mstGachaId))
		{
			callback(m_gachaListCache[mstGachaId]);
		}
		else
		{
			WebApi.GI().Gacha_GetList((obj) =>
			{
				m_gachaListCache.Add(mstGachaId, obj);
				callback(obj);
			}, mstGachaId);
		}		
	}

	/// <summary>
	/// Stillの初回獲得情報をローカルファイルに更新する
	/// </summary>
	/// <param name="param"></param>
	private void SaveStillFirstAcquisition(GachaExecuteResponseParam param) {
		string path = SaveFileManager.getSavePath(SaveFileManager.FILENAME_NEW_STILL);
		
		// 現在の初回獲得石のセーブデータ取得
		string dataText = SaveFileManager.load(path);
		Dictionary<string, int> prevStillData = null;
		// A missing or empty save file starts a fresh map.
		if (string.IsNullOrEmpty(dataText))
		{
			prevStillData = new Dictionary<string, int>();
		}else {
			prevStillData = JsonMapper.ToObject<Dictionary<string, int>>(dataText);
		}

		// ガチャレスポンス取得
		// 獲得したStillを探す
		// 最初に獲得した物か判定
		// 未獲得だった場合はデータに追加
		bool isUpdate = false;
		foreach (GachaResult response in param.list)
		{
			if (response.type.Equals("still"))
			{
				var resStill = WebApiUtility.getTrnUserStill_MstId(response.id);
				// A still is recorded only when the drawn count equals the user's stored limit_num
				// for it; stills with no user record are skipped.
				if (resStill != null && response.num == resStill.limit_num)
				{
					var mstStill = WebApiUtility.getMstStill(response.id);
					// Keys are the still's number as a string, e.g. number 12 becomes "12", with
					// value 1 marking it as acquired.
					var number = mstStill.number.ToString();
					if (!prevStillData.ContainsKey(number))
					{
						prevStillData.Add(number, 1);
						isUpdate = true;
					}
				}
			}
		}

		// データを保存
		if(isUpdate)
		{
			// The file is rewritten only when at least one still was added, so draws without a new
			// still leave it untouched.
			string saveData = JsonMapper.ToJson(prevStillData);
			SaveFileManager.save(saveData, path);
		}
	}
}
