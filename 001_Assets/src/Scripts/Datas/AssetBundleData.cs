using UnityEngine;

/// <summary>
/// 各アセットバンドルのURLと保存用情報格納クラス
/// </summary>
public class AssetBundleData
{
	public int type = 0;		/// アセットの種類
	public int version = 0;		/// アセットのバージョン
	public string url = "";		/// アセットのダウンロードURL
	public int targetId = 0;	/// アセットの識別ID
	public int value1 = 0;		/// それぞれのアセットのtypeで変わる汎用値1
	public int value2 = 0;		/// それぞれのアセットのtypeで変わる汎用値2
	/// <summary>
	/// The constructor does not set crc, so it stays 0 unless it is assigned directly.
	/// </summary>
	public uint crc = 0;		/// アセットのCRC

	/// <summary>
	/// Initializes a new instance of the <see cref="AssetBundleData"/> class.
	/// </summary>
	/// <param name="t">種類</param>
	/// <param name="v">バージョン</param>
	/// <param name="u">ダウンロードURL</param>
	/// <param name="ti">識別ID（IDが無い場合はengageIdとか必要そうなIDを入れて）</param>
	/// <param name="val1">それぞれのアセットのtypeで変わる汎用値</param>
	/// <param name="val2">それぞれのアセットのtypeで変わる汎用値</param>
	public AssetBundleData(int t, int v, string u, int ti, int val1 = 0, int val2 = 0)
	{
		type = t;
		version = v;
		url = u;
		targetId = ti;
		// Both values default to 0 when omitted, and their meaning depends on type.
		value1 = val1;
		value2 = val2;
	}
}
