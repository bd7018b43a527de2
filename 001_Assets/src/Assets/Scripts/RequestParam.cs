using System;
using System.Collections.Generic;

/// <summary>
/// 送信データのパラメータ
/// </summary>
/// <typeparam name="T"></typeparam>
public class RequestParam<T>
{
	/// <summary>
	/// These two start as empty strings, so they are never null unless assigned null. app_version
	/// and device_version start null until set.
	/// </summary>
	public string device_id = string.Empty;
	public string social_key = string.Empty;
	public string app_version;
	public string device_version;
	public int device_type;
	/// <summary>
	/// An int rather than bool, 0 by default.
	/// </summary>
	public int isDebug = 0;
	public T param;
}

/// <summary>
/// 受け取る応答パラメータ
/// </summary>
public abstract class ResponseParameterBase
{
	/// <summary>
	/// エラー。
	/// </summary>
	public int error_code;
	/// <summary>
	/// 各種ゲーム情報。
	/// </summary>
	public GameInfo GameInfos;

	/// <summary>
	/// ユーザーテーブル情報、このレスポンス後修正された部分のみ。
	/// </summary>
	public DBRecord.UserTable UserTableDelta;

	/// <summary>
	/// 削除されたユーザーテーブル情報。
	/// </summary>
	public DBRecord.UserTableDeletes UserTableDelete;

	/// <summary>
	/// 同期時間。
	/// </summary>
	public DateTime SyncTime;

	/// <summary>
	/// クリアミッションリスト。
	/// </summary>
	public int[] ClearedMissionInfoIdList;
}

/// <summary>
/// Keeps ApiResult as raw JsonData for callers that read it by key. TemplateResponseParam is the
/// typed form of the same base.
/// </summary>
public class DefaultResponseParam : ResponseParameterBase
{
	public LitJson.JsonData ApiResult;
}

/// <summary>
/// 受け取るパラメータ
/// </summary>
/// <typeparam name="T">APIの返却されるデータ型(json)</typeparam>
public class TemplateResponseParam<T> : ResponseParameterBase
{
	public T ApiResult;
}

namespace DBRecord
{
	public class TakeRewardParam
	{
		public int ErrorCode;   //エラーコード
		/// <summary>
		/// The Dictionary indexer throws KeyNotFoundException on a missing key, so use TryGetValue
		/// when a key may be absent. An absent key is not the same as false.
		/// </summary>
		public Dictionary<string, bool> takes;
	}
}
