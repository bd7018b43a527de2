using System;
using UnityEngine;

/// <summary>
/// 起動時の接続設定。常駐オブジェクト "ConnectionManager" に付き、接続先サーバーの種類を決めて
/// Config・セーブファイル・通信（WebApi）を初期化する。
/// </summary>
public class AppInit : MonoBehaviour
{
	public enum ServerType
	{
		DEV,
		FEATURE,
		MASTER,
		STAGING,
		STAGING_FEATURE,
		RELEASE,
		REVIEW,
	}

	// 接続先の環境変数（設定されたサーバー種別だけがこの URL を指す）
	private const string ENV_GAME_SERVER_URL = "GAME_SERVER_URL";

	public ServerType serverType = ServerType.RELEASE;

	/// <summary>
	/// サーバー種別ごとの接続先（末尾は "/"）
	/// </summary>
	public static string getUrlRoot(ServerType type)
	{
		if (type != Singleton<Config>.GI().getServerType()) return string.Empty;
		string url = Environment.GetEnvironmentVariable(ENV_GAME_SERVER_URL) ?? string.Empty;
		return url.EndsWith("/") ? url : url + "/";
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		Singleton<Config>.GI().setServerType(serverType);
		SaveFileManager.Initialize();
		// エラーコードのみ別に保存したもの（マスタデータを読む前の通信エラーに使う）
		string errorMaster = SaveFileManager.load(SaveFileManager.getSavePath(SaveFileManager.FILENAME_MASTER_ERROR));
		if (!string.IsNullOrEmpty(errorMaster)) WebApi.GI().setMstErrorCode(LitJson.JsonMapper.ToObject<DBRecord.mstErrorCode[]>(errorMaster));
		WebApi.GI().Start();
	}
}
