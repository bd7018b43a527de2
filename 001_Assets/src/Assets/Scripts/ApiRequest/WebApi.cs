/*
 * Acts as the game's single client for the server's JSON API and for asset bundle downloads. Each
 * endpoint method builds a RequestParam through CreateRequestParam, serialises it, and hands it to
 * request or requestWithType. Those two allow one call at a time, decrypt and parse the reply, and
 * stop on server error codes. They then sync the clock, merge user-data deltas into the cached
 * user table and save it, and only after that run the caller's callback. Parse failures go to
 * RunRetry, which reissues the call through Player/retry up to a limit. The nested SyncTime
 * advances server time every frame and sends the player back to the title scene when the device
 * clock drifts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.Linq;
using CielaSpike;

/// <summary>
/// Derives from SimpleLoader, which supplies the transport (requestCore, base.request), the
/// m_headers dictionary, the dialogs and getAesKey. This class adds the API envelope, error
/// handling and data caching on top.
/// </summary>
public sealed class WebApi : SimpleLoader
{
	/// <summary>
	/// Only this value counts as success in checkErrorCode. Every other code, ERROR_CODE_A_SUCCESS
	/// included, goes through the maintenance, version and master-lookup handling there.
	/// </summary>
	public const int ERROR_CODE_SUCCESS = 0;															// 成功
	
	/// <summary>
	/// Not compared anywhere in the code shown; checkErrorCode treats it like any other non-zero
	/// code.
	/// </summary>
	public const int ERROR_CODE_A_SUCCESS 				= 20000;										//[A]成功
	
	/// <summary>
	/// Both maintenance codes make checkErrorCode move to the Maintenance scene. Only 90002 sets
	/// the emergency flag in runMaintenance.
	/// </summary>
	public const int ERROR_CODE_MAINTENANCE 			= 90001;										// サーバーメンテナンス中
	public const int ERROR_CODE_MAINTENANCE_EMERGENCY	= 90002;										// サーバーメンテナンス中（緊急）
	
	/// <summary>
	/// These two codes are checked before the error-code master lookup. The forced one gets a
	/// single-button dialog and the optional one a choice, provided the response carries
	/// ApiResult.update_url.
	/// </summary>
	public const int ERROR_FORCE_APPLI_VERION_UP = 100001;													// 強制アプリバージョンアップ
	public const int ERROR_ANY_APPLI_VERION_UP = 100002;													// 任意アプリバージョンアップ
	
	/// <summary>
	/// Passed to WebApiUtility.ShowErrorDialog by SyncTime when the device clock goes backwards or
	/// drifts too far from server time.
	/// </summary>
	public const int A_ERROR_TIME_SHIFT				= 200002;												//[A]時刻ずれ発生
	public const int A_ERROR_DUNGEON_START_FAIL 	= 200003;  												//[A]ダンジョン開始に失敗した
	public const int A_ERROR_DUNGEON_RESULT_MISMATCH= 200004; 												//[A]ダンジョンの結果が矛盾
	
	// API の結果コード（QuestMenuManager.CheckApiError の 20000・20004 と同じ）
	public enum ApiResponseCode
	{
		/// <summary>
		/// Values of the numbered enum members; nothing in this class compares against them.
		/// </summary>
		SUCCESS_CONTINUED_MESSAGE	= 20000,															// 成功（続けてメッセージを出す）
		TRN_BAN_DIFF				= 20004,															// ユーザーデータが使えない
	}
	
    /// <summary>
    /// Guards creation of instance_ in GI, so two threads entering at once can't each build a
    /// WebApi.
    /// </summary>
    private static readonly object padlock_ = new object();														// ロック用オブジェクト
    private static WebApi instance_;																// シングルトンインスタンス
    /// <summary>
    /// The playerDataTable property wraps this document's json in a new PlayerDataTable on each
    /// read, so changes to the returned object don't reach this field.
    /// </summary>
    private Document playerDataTable_ = new Document();												// プレーヤーテーブル
    /// <summary>
    /// Set by updateMasterData, setMstErrorCode and the dummy loader, and cleared by
    /// removeMasterData. checkErrorCode reads its mst_error_code to decide how to report errors.
    /// </summary>
    private DBRecord.MasterDataTable masterDataTable_;												// マスターテーブル
    /// <summary>
    /// The merged user table that callbacks read after a reply. It is null until user data arrives
    /// or is loaded from disk, and removeUserData resets it.
    /// </summary>
    private DBRecord.UserTable trnUserTable_;														// ユーザーデータ
	/// <summary>
	/// Paired with masterDataTable_. If either one is null, updateMasterData rebuilds both from the
	/// incoming table instead of merging.
	/// </summary>
	private DBRecord.MasterDataTableContainer masterDataTableContainer_;							// マスターテーブルデータ
	/// <summary>
	/// Paired with trnUserTable_ in the same way for updateTrnUserData.
	/// </summary>
	private DBRecord.UserTableContainer userTableContainer_;										// ユーザーデータ
    private DBRecord.MasterTable masterTable_;														// マスターテーブル
    /// <summary>
    /// Null when nothing is stored, so getBundleUrl adds no social_key query.
    /// </summary>
    private string socialKey_;																		// ソーシャルキー

	/// <summary>
	/// Ticked from Update and fed from every parsed reply that carries SyncTime.
	/// </summary>
	private SyncTime syncTime_ = new SyncTime();													// 時刻同期機能
	/// <summary>
	/// Non-empty while a request awaits its reply. request and requestWithType send nothing while
	/// it is set, and they clear it as soon as the reply arrives.
	/// </summary>
	private string currentConnectingKey_ = string.Empty;											// 実行中のリクエストキー
	/// <summary>
	/// Set from outside through headerInstance. After each successfully parsed reply,
	/// UpdateHeaderDatas is called so the header shows the merged user data.
	/// </summary>
	private ControlHeaderData headerInstance_;														// ヘッダーインスタンス

	/// <summary>
	/// These strings are matched case-sensitively against the category field of an error-code
	/// master entry in checkErrorCode, to choose the dialog's close action.
	/// </summary>
	public static readonly string ERROR_CATEGORY_ERROR = "Error";													// エラーダイアログのみを表示
	public static readonly string ERROR_CATEGORY_REBOOT = "Reboot";													// 強制再起動
	public static readonly string ERROR_CATEGORY_RECONNECT = "Reconnect";											// 強制再接続
	public static readonly string ERROR_CATEGORY_LOCK = "Lock";														// キャラ所持数制限ダイアログ
	public static readonly string ERROR_CATEGORY_APP_VERSION = "app_version";										// アプリバージョンチェック
	public static readonly string ERROR_CATEGORY_SESSION = "Session";												// E1000 END 強制SessionError
	public static readonly string ERROR_CATEGORY_MAINTENANCE = "Maintenance";										// E1002 END 緊急メンテナンスの発行

	/// <summary>
	/// RunRetry compares after incrementing, so with 3 the first two failures retry and the third
	/// gives up.
	/// </summary>
	private static readonly int CONNECTION_RETRY_MAX = 3; 															// 通信リトライ上限
    /// <summary>
    /// Counts consecutive failed parses. It is reset by a successful Player/retry reply or when
    /// RunRetry gives up.
    /// </summary>
    private int m_retryCount = 0;																					// リトライ回数
    /// <summary>
    /// Set once System/getAccessUrl returns a body; readable through isFinishGetAccessUrl.
    /// </summary>
    private bool isFinishGetAccessUrl_ = false;																		// アクセスURL取得済み

    private WebApi()
    {
    }
    
	/// <summary>
	/// Double-checked locking: the outer test skips the lock once the instance exists, and the
	/// inner test stops a thread that waited on the lock from building a second instance.
	/// </summary>
	public static WebApi GI()
	{
        if(instance_ == null)
		{
            lock (padlock_)
			{
                if(instance_ == null)
				{
                    instance_ = new WebApi();
                }
                return instance_;
            }
       }
       return instance_;
    }
	
	/// <summary>
	/// Falls back to the local clock until a reply carrying SyncTime has been parsed, or after a
	/// drift check has reset SyncTime.
	/// </summary>
	public DateTime nowSyncTimeServer
	{
		get { return this.syncTime_.nowSyncTimeServer; }
	}
	
	/// <summary>
	/// Write-only; the parsers read the field it sets.
	/// </summary>
	public ControlHeaderData headerInstance
	{
		set { this.headerInstance_ = value; }
	}

	// 初期化
	public override void Start()
	{
        base.Start();
        // An empty stored value becomes null, so later null checks treat "no key" in a single way.
        socialKey_ = PlayerPrefs.GetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY);
        if(socialKey_ == string.Empty) socialKey_ = null;
	}
	
	public override void Update()
	{
        base.Update();
		// Runs SyncTime's clock checks once per frame, after the base loader's own update.
		this.syncTime_.tick();
	}

    //ソーシャルキー
    public string socialKey
    {
        get { return socialKey_; }
    }

    // マスターテーブル
    public DBRecord.MasterTable masterTable
    {
        get { return masterTable_; }
    }
    
    // マスターテーブル
    public DBRecord.MasterDataTable masterDataTable
    {
        get { return this.masterDataTable_; }
    }
    
    // プレイヤーデータ
    public DBRecord.PlayerDataTable playerDataTable
    {
        get { return new DBRecord.PlayerDataTable(playerDataTable_.json); }
    }
    
    // ユーザーデータ
    public DBRecord.UserTable trnUserTable
    {
        get { return this.trnUserTable_; }
    }

    private UnityEngine.Coroutine request(System.Action<Hashtable> callback, string key, Hashtable param, MonoBehaviour useCoroutine)
    {
        return null;
    }


	public delegate void checkErrorCategoryError(int errorId, string errorCode);
	public delegate void checkErrorCategorySuccess();


	// リクエスト
	private UnityEngine.Coroutine request(Action<JsonData> callback, string key, JsonData param, MonoBehaviour useCoroutine, int timeOutSecond = 120)
    {
		// 接続処理が働いている間は何もしない
		if(!string.IsNullOrEmpty(this.currentConnectingKey_))
		{
			// A second call while one is pending is dropped: the callback never runs and the
			// caller gets null.
			return null;
		}
		
		// 接続キーを保存（排他用）
		this.currentConnectingKey_ = key;

        // The reply handler clears the busy key before doing anything else, so a callback or
        // RunRetry started from inside it can send its own request.
        return base.request((wwwResponse) =>
		{
			// データの中を更新する前にデストロイ（戻るボタンを防ぐ）
			this.currentConnectingKey_ = string.Empty;
			// The connecting indicator is removed before data is updated, as the comment above
			// says, even when the reply turns out to be an error.
			SceneDirectionManager.destroyConnectDirection();
			
			// A missing www or empty body shows a generic error dialog whose close action returns
			// to the title scene. No retry is attempted and the callback is not run.
			if(wwwResponse.www == null || string.IsNullOrEmpty(wwwResponse.www.text))
			{
				this.showErrorDialog(() => {
					BackToTitle();
				});
				
				return;
			}
			
			string text = wwwResponse.www.text;
			
			// The body is decrypted only when Config enables encrypted traffic, using the key from
			// getAesKey.
			if(Singleton<Config>.GI().isConnectCrypt)
			{
				text = AesCryptGraphy.connectParameterDecryptRJ128(text, getAesKey());
			}
			
			// Captures the session cookie into m_headers before the body is parsed.
			parseResponseHeader(wwwResponse.www.responseHeaders);
			
			// With a MonoBehaviour, parsing runs in the Thread Ninja coroutine, which moves the
			// heavy steps to a background thread. Without one, it runs synchronously inside this
			// handler. T is inferred as JsonData here, so both request variants share the typed
			// parser.
			if (null != useCoroutine)
			{
				useCoroutine.StartCoroutineAsync(parseResponseWithTypeCoroutine(text, wwwResponse.requestStartTime, wwwResponse.requestStartRealTime, callback));
			}
			else
			{
				parseResponseWithType(text, wwwResponse.requestStartTime, wwwResponse.requestStartRealTime, callback);
			}
		}
		, key
		, param
		, useCoroutine
		, timeOutSecond);
		
    }

	// リクエスト
	private UnityEngine.Coroutine requestWithType<T>(Action<T> callback, string key, JsonData param, MonoBehaviour useCoroutine, int timeOutSecond = 120)
    {
		// 接続処理が働いている間は何もしない
		if(!string.IsNullOrEmpty(this.currentConnectingKey_))
		{
			// Same busy-key exclusion and reply handling as the JsonData request; only the
			// callback's payload type differs.
			return null;
		}
		
		// 接続キーを保存（排他用）
		this.currentConnectingKey_ = key;

        return base.request((wwwResponse) =>
		{
			// データの中を更新する前にデストロイ（戻るボタンを防ぐ）
			this.currentConnectingKey_ = string.Empty;
			SceneDirectionManager.destroyConnectDirection();
			
			if(wwwResponse.www == null || string.IsNullOrEmpty(wwwResponse.www.text))
			{
				this.showErrorDialog(() => {
					BackToTitle();
				});
				
				return;
			}
			
			string text = wwwResponse.www.text;
			
			if(Singleton<Config>.GI().isConnectCrypt)
			{
				text = AesCryptGraphy.connectParameterDecryptRJ128(text, getAesKey());
			}
			
			parseResponseHeader(wwwResponse.www.responseHeaders);
			
			if (null != useCoroutine)
			{
				useCoroutine.StartCoroutineAsync(parseResponseWithTypeCoroutine(text, wwwResponse.requestStartTime, wwwResponse.requestStartRealTime, callback));
			}
			else
			{
				parseResponseWithType(text, wwwResponse.requestStartTime, wwwResponse.requestStartRealTime, callback);
			}
		}
		, key
		, param
		, useCoroutine
		, timeOutSecond);
    }
	
	// レスポンスを解釈する
    private void parseResponseWithType<T>(string responseText, System.DateTime requestStartTime, float reqeustStartRealTime, Action<T> callback)
	{
		try
		{
	        // Deserialises the whole envelope: error_code, SyncTime, UserTableDelta,
	        // UserTableDelete, and ApiResult typed as T.
	        TemplateResponseParam<T> res = JsonMapper.ToObject<TemplateResponseParam<T>>(responseText);
	        
	        // A true result means checkErrorCode has already shown a dialog or changed scene, so
	        // user data is not merged and the callback is not run.
	        bool ret = checkErrorCode(res.error_code, responseText);
	        if (ret) return;
	        
			// new DateTime(0) is the default DateTime, so a reply without SyncTime leaves the
			// clock sync as it was. The client time passed is when the request started, not when
			// the reply arrived.
			if(res.SyncTime.CompareTo(new DateTime(0)) != 0)
			{
	            DateTime timeServer = res.SyncTime;
	            DateTime timeClient = requestStartTime;
	            this.syncTime_.setSyncTimeServer(timeServer, timeClient, reqeustStartRealTime);
	        }

			// UserTableの差分更新と保存
	        string userDataSavePath = getUserDataFilePath();
	        // User deltas are merged and saved before the callback, so callbacks see the updated
	        // trnUserTable.
	        updateTrnUserData(res.UserTableDelta, res.UserTableDelete, userDataSavePath);
			
		    // インスタンスが生成済みの場合には更新する
		    if (null != headerInstance_)
		    {
		        headerInstance_.UpdateHeaderDatas();
		    }

	        callback.Invoke(res.ApiResult);
		}
		catch(Exception)
		{
			// Any exception in the try block goes to RunRetry with the same callback, including
			// one thrown by the caller's callback.
			this.RunRetry(callback);
		}
    }
	
	// レスポンスを解釈する
	private IEnumerator parseResponseWithTypeCoroutine<T>(string responseText, System.DateTime requestStartTime, float reqeustStartRealTime, Action<T> callback)
	{
		// A flag carries failures across the thread switches, because C# does not allow a yield
		// inside a try block that has a catch.
		bool isException = false;
		
		// メインスレッド
		yield return Ninja.JumpToUnity;
		
        // The save path is read while on the main thread and reused later on the background
        // thread.
        string userDataSavePath = getUserDataFilePath();
		
		// サブスレッド
		yield return Ninja.JumpBack;
		
		TemplateResponseParam<T> response = null;

		try
		{
	        // JSON parsing runs on the background thread.
	        response = JsonMapper.ToObject<TemplateResponseParam<T>>(responseText);
		}
		catch(Exception)
		{
			isException = true;
		}

		// メインスレッド
		yield return Ninja.JumpToUnity;
		
		if(isException)
		{
			// Retry, error checks and dialogs run only after the jump back to the main thread.
			this.RunRetry(callback);
			yield break;
		}

        bool ret = checkErrorCode(response.error_code, responseText);
        if (ret)
		{
			yield break;
		}
		
		if(response.SyncTime.CompareTo(new DateTime(0)) != 0)
		{
            DateTime timeServer = response.SyncTime;
            DateTime timeClient = requestStartTime;
            this.syncTime_.setSyncTimeServer(timeServer, timeClient, reqeustStartRealTime);
        }

		// Merging and saving user data run on the background thread again.
		yield return Ninja.JumpBack;
		
		// UserTableの差分更新と保存
		try
		{
	        updateTrnUserData(response.UserTableDelta, response.UserTableDelete, userDataSavePath);
		}
		catch(Exception)
		{
			isException = true;
		}

		// メインスレッド
		yield return Ninja.JumpToUnity;
		
	    // インスタンスが生成済みの場合には更新する
	    if (null != this.headerInstance_)
	    {
	        // The header refresh runs even when the merge failed, before the retry.
	        this.headerInstance_.UpdateHeaderDatas();
	    }

		if(isException)
		{			
			this.RunRetry(callback);
			yield break;
		}
		
        // The callback runs on the main thread, outside any try. Unlike the synchronous path, an
        // exception it throws is not turned into a retry.
        callback.Invoke(response.ApiResult);
	}

    /// <summary>
    /// Routes every API key under the "api/" path of the configured root. For example, key
    /// "Player/login" becomes root + "api/Player/login".
    /// </summary>
    protected override void request(Action<SimpleLoader.WWWResponse> callback, string key, JsonData param, int timeOutSecond = 120)
    {
		string url = Singleton<Config>.GI().getUrlRoot() + "api/" + key;
		requestCore(callback, url, param, null, SimpleLoader.WaitOneRequestType.NoWait, null, timeOutSecond);
    }
    
    private void updateTrnUserData(DBRecord.UserTable user, DBRecord.UserTableDeletes delete, string savePath)
    {
		var isSave = false;
		
		// 誰もインスタンスを持たない場合は受け取ったデータで作り直す
		if(this.trnUserTable_ == null || this.userTableContainer_ == null)
		{
			// On first data the container is rebuilt and the incoming table becomes the live one
			// as it is. A delete list is ignored on this path, and a null table leaves
			// trnUserTable_ null.
			this.userTableContainer_ = new DBRecord.UserTableContainer();

			// 受け取ったデータがある場合に限って保存を許可する
			if(user != null)
			{
				isSave = true;
				this.userTableContainer_.update(user);
			}

			// そのままインスタンスを差し替える
			this.trnUserTable_ = user;
		}
		else
		{
			// Later data is merged into both the container and the live table: deltas first, then
			// deletes.
			if(user != null)
			{
				this.userTableContainer_.update(user);
				this.trnUserTable_.update(ref this.userTableContainer_, ref user);

				isSave = true;
			}
			if(delete != null)
			{
				this.userTableContainer_.delete(delete);
				this.trnUserTable_.update(ref this.userTableContainer_, ref delete);

				isSave = true;
			}
		}
		
		// Writes the whole merged table as JSON only when something changed and a path was given.
		// loadUserData and the dummy loader pass null, so a table read from disk is not written
		// back.
		if(!string.IsNullOrEmpty(savePath) && isSave)
		{
	        string jsonObject = JsonMapper.ToJson(this.trnUserTable_);
	        saveData(jsonObject, savePath);
		}
    }

	private void updateMasterData(DBRecord.MasterDataTable master, bool canSave = true)
    {
		// A reply without a master table changes nothing and saves nothing.
		if(master == null)
		{
			return;
		}
		
		// 誰もインスタンスを持たない場合は受け取ったデータで作り直す
		if(this.masterDataTable_ == null || this.masterDataTableContainer_ == null)
		{
			// With no live pair, the container is rebuilt and the incoming table is adopted as it
			// is. A table left by setMstErrorCode, which has no container, is replaced here.
			this.masterDataTableContainer_ = new DBRecord.MasterDataTableContainer();
			this.masterDataTableContainer_.update (master);

			// そのままインスタンスを差し替える
			this.masterDataTable_ = master;
		}
		else
		{
			this.masterDataTableContainer_.update (master);
			this.masterDataTable_.update(ref this.masterDataTableContainer_, ref master);
		}
		
		// canSave is false when loading from disk or dummy data, so only server replies write the
		// master and error-code files.
		if (canSave)
		{
			// 保存（毎度、保存するのは非効率だけどとりあえず
	        string path = getMasterDataFilePath();
	        var jsonObject = JsonMapper.ToJson(this.masterDataTable_);
			saveData(jsonObject, path);

			//エラーコードのみマスタデータと分けて保存する。
			saveMstErrorCode ();
		}
    }

	private void saveData(string param, string path)
    {
        SaveFileManager.save(param, path);
    }

	// エラーコードのみマスタデータと分けて保存する。
	private void saveMstErrorCode()
	{
		var path = SaveFileManager.getSavePath (SaveFileManager.FILENAME_MASTER_ERROR);
		// Writes the error-code list to its own file, so it can be read on its own, for example
		// through setMstErrorCode, before the full master data exists.
		var jsonObject = JsonMapper.ToJson (this.masterDataTable_.mst_error_code);
		this.saveData (jsonObject, path);
	}

	/// エラーコードのみマスタデータと分けて保存する メモリ上にロードするだけの機能
	public void setMstErrorCode(DBRecord.mstErrorCode[] error)
	{
		// Only fills an empty slot; if any master table is in memory, the list is not applied. The
		// new table has no container and no mst_version, so loadMasterData still reads the file
		// and updateMasterData then replaces this table.
		if(this.masterDataTable_ == null)
		{
			this.masterDataTable_ = new DBRecord.MasterDataTable();
			this.masterDataTable_.mst_error_code = error;
		}
	}

	/// マスタデータの強制削除
	public void removeMasterData()
    {
        // Clearing both fields makes the next updateMasterData rebuild from scratch. The separate
        // error-code file is left for removeMstErrorCode.
        string path = getMasterDataFilePath();
        SaveFileManager.removeFile(path);

		this.masterDataTable_ = null;
		this.masterDataTableContainer_ = null;
    }
	
	/// ユーザーデータの強制削除
	public void removeUserData()
    {
        string path = getUserDataFilePath();
        SaveFileManager.removeFile(path);

		this.trnUserTable_ = null;
		this.userTableContainer_ = null;
    }
	
	///エラーコードの強制削除
	public void removeMstErrorCode()
	{
		string path = SaveFileManager.getSavePath (SaveFileManager.FILENAME_MASTER_ERROR);
		SaveFileManager.removeFile (path);
	}

	// ファイル読み取り
	public bool loadMasterData(string path)
    {
		// 既に情報が生成されていた場合は何もしねぇ
		if(GI().masterDataTable != null && GI().masterDataTable.mst_version != null)
		{
			return true;
		}

		bool ret = true;
		// A missing or empty file returns true with nothing loaded. Only an exception while
		// parsing or merging returns false.
		string text = SaveFileManager.load(path);
		if(!string.IsNullOrEmpty(text))
		{
			try
			{
				var master = JsonMapper.ToObject<DBRecord.MasterDataTable>(text);
				updateMasterData(master, false);
			}
			catch(Exception)
			{
				ret = false;
			}
		}
		return ret;
    }
	
	// ファイル読み取り
	public bool loadUserData(string path)
    {
		// 既に情報が生成されていた場合は何もしねぇ
		if(GI().trnUserTable != null)
		{
			return true;
		}

		bool ret = true;
		string text = SaveFileManager.load(path);
		if(!string.IsNullOrEmpty(text))
		{
			try
			{
				var user = JsonMapper.ToObject<DBRecord.UserTable>(text);
				updateTrnUserData(user, null, null);
			}
			catch(Exception)
			{
				ret = false;
			}
		}
		return ret;
    }
	
	// マスターデータセーブパスの取得
	public string getMasterDataFilePath()
    {
        return SaveFileManager.getSavePath(SaveFileManager.FILENAME_MASTER_DATA);
    }

	// ユーザーデータセーブパスの取得
	public string getUserDataFilePath()
    {
        return SaveFileManager.getSavePath(SaveFileManager.FILENAME_USER_DATA);
    }

	// ヘッダーレスポンス解釈
	private void parseResponseHeader(Dictionary<string, string> headers)
	{
		foreach(var h in headers)
        {
            if(h.Key.ToLower().Equals("set-cookie"))
            {
                // Header names are compared case-insensitively. Cookies joined by ", " are split,
                // the last one starting with "s=" is kept, and its attributes after "; " are
                // dropped. Example: "a=1; path=/, s=abc; path=/" stores "s=abc" as the COOKIE
                // header.
                string[] temp = h.Value.Split(new string[]{ ", " }, StringSplitOptions.None);
                string retVal = Array.FindLast<string>(temp, (obj) => {return obj.ToLower().StartsWith("s=");});
                if(retVal == null) continue;
				string[] raw=retVal.Split(new string[]{"; "}, StringSplitOptions.None);
                string correctVal = Array.Find<string>(raw, (obj) => {return obj.ToLower().StartsWith("s=");});
                if(correctVal!=null && string.Empty!=correctVal) {
					m_headers["COOKIE"] = correctVal;
				}
            }
        }
	}
	
	
	// エラーコードチェック
	public bool checkErrorCode(int errorCode, string responseText)
	{
		if(errorCode == ERROR_CODE_SUCCESS)
		{
			return false;
		}
		
		// APIの中でもコードによっては特例が存在する
		if(errorCode == ERROR_CODE_MAINTENANCE || errorCode == ERROR_CODE_MAINTENANCE_EMERGENCY)
		{
			runMaintenance(errorCode);
			return true;
		}
		else if(errorCode == ERROR_FORCE_APPLI_VERION_UP || errorCode == ERROR_ANY_APPLI_VERION_UP)
		{
			// If the reply has no ApiResult.update_url, nothing is shown and execution falls
			// through to the master lookup below.
			bool updateRet = runApplicationVersionup(errorCode, responseText);
			if(updateRet)
			{
				return true;
			}
		}
		
		//リクエストを送信したのが起動時=ErrorCodeマスタがない場合はエラーダイアログを表示して
		//タイトルへ戻る。
		if ( GI().masterDataTable == null || GI().masterDataTable.mst_error_code == null )
		{
			this.showErrorDialog(() => { BackToTitle (); });
			
			
			return true;
		}
		
		bool errorRet = false;

		//エラーコードを取得
		var mstErrorCode = WebApiUtility.getMstErrorCode(errorCode);
	
		//通信結果に従って処理を分岐
		if(mstErrorCode != null)
		{
			// Maps each category to the dialog's close action. Lock maps to null, and Error to an
			// action that does nothing.
			Dictionary<string, ConnectionErrorPopup.ButtonCallback> errorCategories = new Dictionary<string, ConnectionErrorPopup.ButtonCallback>
			{
				{ WebApi.ERROR_CATEGORY_ERROR,			() => {} },
				{ WebApi.ERROR_CATEGORY_REBOOT,			() => { BackToTitle(); } },
				{ WebApi.ERROR_CATEGORY_RECONNECT,		() => { BackToTitle(); } },
				{ WebApi.ERROR_CATEGORY_LOCK,			null },
				{ WebApi.ERROR_CATEGORY_APP_VERSION,	() => { runApplicationVersionup(errorCode, responseText); } },
				{ WebApi.ERROR_CATEGORY_SESSION,		() => { BackToTitle(); } },
				{ WebApi.ERROR_CATEGORY_MAINTENANCE,	() => { runMaintenance(errorCode); } }
			};

			string[] keyList = errorCategories.Keys.ToArray();
			// errorRet is set before the category test, so any code with a master entry stops the
			// caller. A dialog appears only when the entry's category is one of the keys. Example:
			// category "Reboot" shows the dialog and returns to title on close; a category not in
			// the list returns true with no dialog.
			errorRet = true;
			checkErrorCategory(mstErrorCode, keyList,
				() => 
				{} ,
				(errorId, code) =>
				{
					this.showErrorDialog(mstErrorCode, errorCategories[code]);
					errorRet = true;
				} );

		}
		return errorRet;
	}


	/// <summary>
	/// Resolves a numeric code to its master entry and defers to the static overload.
	/// </summary>
	private void checkErrorCategory(int errorCode, string[] errorCategoryList, checkErrorCategorySuccess callbackSuccess, checkErrorCategoryError callbackError)
	{
		// エラーコードを取得
		var mstErrorCode = WebApiUtility.getMstErrorCode(errorCode);
		checkErrorCategory (mstErrorCode, errorCategoryList, callbackSuccess, callbackError);
		
	}
	
	public static void checkErrorCategory(DBRecord.mstErrorCode errorCode, string[] errorCategoryList, checkErrorCategorySuccess callbackSuccess, checkErrorCategoryError callbackError)
	{
		// カテゴリを検索
		int errCategoryIndex = System.Array.FindIndex(errorCategoryList, (obj) => {return string.Equals(obj, errorCode.category);});
		switch(errCategoryIndex)
		{
		// Not found counts as success; otherwise the error callback gets the entry's error_id and
		// the matched category string.
		case -1: // 見つからない
			callbackSuccess();
			break;
		default:
			callbackError(errorCode.error_id, errorCategoryList[errCategoryIndex]);
			break;
		}
	}


	// メンテナンスコードが返ってきた場合のシーン移行
	private void runMaintenance(int errorCode)
	{
		// Only 90002 sets the emergency flag; 90001 clears it.
		MaintenanceSceneController.maintenanceEmergency = ERROR_CODE_MAINTENANCE_EMERGENCY == errorCode;
		MonoSingleton<SceneManager>.instance.moveScene("Maintenance");
	}

	// アプリバージョンチェックコードが返ってきた場合のシーン移行
	private bool runApplicationVersionup(int errorCode, string responseText)
	{
		// Config's store URL is replaced only when the reply carries ApiResult.update_url.
		// Otherwise no dialog is shown and false is returned.
		bool ret = parseApplicationUpdateUrl(responseText);
		if(ret)
		{
			if(errorCode == ERROR_FORCE_APPLI_VERION_UP)
			{
				// The forced update offers a single button that opens the store and then returns
				// to title, so play cannot continue.
				this.showErrorDialog("おしらせ", "アプリバージョンが最新ではありません。\nストアからダウンロードを行ってください。", 
				() => {
					Application.OpenURL(Singleton<Config>.GI().getUrlStore());
					BackToTitle();
				});
			}
			else
			{
				this.showSelectErrorDialog("おしらせ", "新しいバージョンのアプリがあります。\nバージョンアップしますか？\n引き続きこのまま遊ぶこともできます。", 
				() => { // 選択肢おせ
					Application.OpenURL(Singleton<Config>.GI().getUrlStore());
					BackToTitle();
				},
				() => { // 選択肢おさない
					// Declining moves on to the Download scene instead of returning to title.
					MonoSingleton<SceneManager>.instance.moveScene("Download");
				});
			}
		}
		return ret;
	}
	
	// アプリケーションバージョンアップのために必要な情報を解析
	private bool parseApplicationUpdateUrl(string responseText)
	{
		bool ret = false;
		JsonData json = null;
		try
		{
			// Parse errors are swallowed, so a malformed body just yields false.
			json = JsonMapper.ToObject(responseText);
			if(JsonData.JsonDataContainsKey(json, "ApiResult") && JsonData.JsonDataContainsKey(json["ApiResult"], "update_url"))
			{
				var raw_url = json["ApiResult"]["update_url"].ToString();
				Singleton<Config>.GI().setUrlStore(raw_url);
				ret = true;
			}
		}
		catch(Exception)
		{
		}
		return ret;
	}

	public static void BackToTitle()
	{
		// Destroys every GameObjectLoader before loading Title. FindObjectsOfType scans all loaded
		// objects.
		var list = UnityEngine.Object.FindObjectsOfType<GameObjectLoader>();//網羅処理なので処理が遅い
		foreach(var iter in list)
		{
			UnityEngine.Object.Destroy(iter.gameObject);
		}
		
		Application.LoadLevel("Title");
	}

	
	// 通信に失敗した場合のリトライを実行する関数
	private void RunRetry<T>(Action<T> callback)
	{
        // When offline, shows a dialog with an empty close action and returns without retrying or
        // changing the counter.
        if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			this.showErrorDialog("通信エラー", "通信エラーが発生しました。\n 通信環境の良いところで再度お試しください。", 
			                     () => {});
			return;
		}

		// Trace: a counter of 0 becomes 1 and retries, 1 becomes 2 and retries, and 2 becomes 3,
		// which reaches the limit and gives up.
		++this.m_retryCount;
		if(CONNECTION_RETRY_MAX <= this.m_retryCount)
		{
			this.showErrorDialog(
				() => { 
					this.m_retryCount = 0;
					// On giving up, the counter is reset and cached user data is removed from
					// memory and disk before going to title.
					this.removeUserData();
					BackToTitle(); 
				}
				);
			return;
		}

		// Reissues the call through Player/retry with the original callback typed as T. The
		// counter resets only when that reply succeeds.
		WebApi.GI().Player_retry(callback);
	}
	
	// ダミーデータの取得
	public void loadDummyMasterData(string data)
	{
		// Dummy data only fills an empty table and is never saved.
		if(this.masterDataTable_ == null)
		{
			updateMasterData(JsonMapper.ToObject<DBRecord.MasterDataTable>(data), false);
		}
	}
	// ダミーデータの取得
	public void loadDummyTrnUserData(string data)
	{
		if(this.trnUserTable_ == null)
		{
			updateTrnUserData(JsonMapper.ToObject<DBRecord.UserTable>(data), null, null);
		}
	}
	
	
	/**
	* テスト用：プレイヤー作成
    */
	public UnityEngine.Coroutine player_createPlayer(Action<bool> callback, string name, bool isDebug=false, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

    /**
    * テスト用：プレイヤーログイン
    */
    public UnityEngine.Coroutine player_login(Action callback, bool isDebug=false, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

    /**
    * テスト用：プレイヤーチェック
    * バッチ：1分毎
    */
    public UnityEngine.Coroutine player_check(Action callback, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
    
	/** プレイヤー詳細情報を取得
	* 
	* HomeScene詳細情報取得
	*/
	public UnityEngine.Coroutine player_getDetailPlayerData(Action<Hashtable> callback, Hashtable args = null, MonoBehaviour useCoroutine = null)
    {
		return null;
    }
	
	/** 名前変更
	* 
	* 名前変更シーンで使用
	*/
	public UnityEngine.Coroutine player_changeName(Action<Hashtable> callback, string name, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
    
	/** チュートリアルの進行状況更新
	* 
	* チュートリアル更新
	* 
	*/
	public UnityEngine.Coroutine player_updateTutorialProgress(Action callback, int groupId, int stepProgress, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
    
	
	/**チュートリアル終了
	* 
	* TutorialInitSceneでのみ使用
	*/public UnityEngine.Coroutine player_clearTutorial(Action<Hashtable> callback, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
    
	
	/** ログインボーナス受取り
	* 
	* ログインボーナス
	*/
	public UnityEngine.Coroutine player_checkLoginBonus(Action<DBRecord.LoginBonusInfo, int> callback, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	
    /**
	* パーティ編成
	* 
	* パーティ編集
    */
	public UnityEngine.Coroutine chara_organizeParty(Action callback, List<long> charaInfoIdList, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	
	/**
	* ジョブ変更
	* 
	* ジョブ変更
    */
	public UnityEngine.Coroutine chara_changeJob(Action callback, long charaInfoId, long jobInfoId, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* ジョブ解放
	* 
	* 性格習得シーンからのジョブ開放
    */
	public UnityEngine.Coroutine chara_unlockJob(Action callback, long charaDataId, long jobInfoId, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
    
	/**
	* ジョブ解放シーンに入った時に必要な情報
	* 
	* ジョブ解放
    */
	public UnityEngine.Coroutine chara_getUnlockJobCost(Action<int> callback, long charaDataId, long jobInfoId, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* 武器・防具進化
	*/
	public UnityEngine.Coroutine equip_buildUp(Action<ResultOfEquipBuildUp> callback, long euipDataId, List<long> elementsId, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	
	/**
	* 武器・防具売却
	* 
	* 
	*/
	public UnityEngine.Coroutine equip_sell(Action<int> callback, List<long> equipList, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* 武器・防具修理
	* 
	* 
	*/
	public UnityEngine.Coroutine equip_repair(Action<long, int> callback, long equipId, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	
	/**
	* 修理費用計算
	* 
	* 
	*/
	public UnityEngine.Coroutine equip_getRepairCost(Action<int> callback, long equipList, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	public struct ResultOfEquipBuildUp
	{
		public int cost_;
		public int incrementExp_;
		public int incrementLv_;
		public int equipmentLv_;
		public int totalExp_;
		public int attack_;
		public int defense_;
		public int speed_;
		public int beforeRate_;
		public int afterRate_;
	}
	
	/**
	* 武器・防具売却時の Profit 計算
	*/
	public UnityEngine.Coroutine equip_getSellProfit(Action<Dictionary<long, int>> callback, List<long> equipList, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	

	public struct ResultOfEquipPreBuildUp
	{
		public int exp_;
		public int cost_;
	}
	
	/**
	* 武器・防具進化で使用するパラメータの事前計算
	*/
	public UnityEngine.Coroutine equip_preBuildUp(Action<Dictionary<long, ResultOfEquipPreBuildUp>, int> callback, long equipDataId, List<long> equipList, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* 武器・防具装備
	* 
	* 武器、防具の装備
    */
	public UnityEngine.Coroutine equip_changeEquip(Action callback, long jobId, long weaponId, long protectId, long accessoriesId, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* マスターデータ取得
	* 
	* 
	*/
	public UnityEngine.Coroutine system_getMasterTable(Action callback, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	
	/**
	* フレンドリスト取得
	* 
	* フレンドお知らせ、申請一覧、フレンド一覧で使用
	*/
	public UnityEngine.Coroutine friend_getFriendList(Action<Hashtable> callback, string type, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	
	/**
	* プレイヤー検索
	* 
	* 
	*/
	public UnityEngine.Coroutine friend_findPlayer(Action<Hashtable> callback, string type, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	
	/**
	* フレンド申請承認、キャンセル
	* 
	* 
	*/
	public UnityEngine.Coroutine friend_communication(Action<Hashtable> callback, long friendId, string type, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	
	/**
	* フレンドフィード
	* 
	* HomeScene Info情報取得
	*/
	public UnityEngine.Coroutine friend_getFriendFeed(Action<Hashtable> callback, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	
	/**
	* プレゼント受取り
	* 
	* 
	*/
	public UnityEngine.Coroutine present_takePresent(Action<Hashtable> callback, int presentDataId, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	/**
	* 触れ合いレベルアップ
	* 
	* 
	*/
	public UnityEngine.Coroutine fureai_update(Action<Hashtable> callback, long charaId, int num, int exp, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	
	/**
	* 触れ合い確認
	* 
	* 
	*/
	public UnityEngine.Coroutine fureai_check(Action<Hashtable> callback, long charaId, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/// <summary>
	/// Wraps the list passed to the constructor; the list property returns that same list.
	/// </summary>
	public class ResultOfGachaExecute
	{
		public struct Element
		{
			public string				type;				// 種別
			public long					id;					// id
			public int					num;				// 個数
		}
		
		
		public ResultOfGachaExecute(List<Element> list)
		{
			this.list_ = list;
		}
		
		public List<Element> list
		{
			get{ return this.list_; }
		}
		

		private List<Element>	list_;
	}

	/**
	* ガチャ実行
	* 
	* GachaResultScene  ガチャ引く時は、キャラ、アイテムの割合チェック
	*/
	public UnityEngine.Coroutine gacha_execute(Action<ResultOfGachaExecute> callback, long gachaInfoId, int executeNum, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* クエスト開始
	* 
	* クエスト受注時用API(サバイバルで使用、他は複数同期)
	*/
	[Obsolete]
	public UnityEngine.Coroutine dungeon_startDungeon(Action callback, long dungeonInfoId, long friendPlayerDataId, int stockGenkiStoneNum, long acceleratorItemInfoId, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* クエスト続行
	* 
	* サバイバルで使用
	*/
	public UnityEngine.Coroutine dungeon_executeContinue(Action callback, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* クエスト中の一時アイテム切り替え
	* 
	* 
	*/
	public UnityEngine.Coroutine dungeon_updateSupportItem(Action callback, List<long> beforeItemInfoIdList, List<long> afterItemInfoIdList, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* 一時アイテム使用
	* 
	* デバフ回復アイテム
	*/
	public UnityEngine.Coroutine dungeon_useItem(Action callback, long itemInfoId, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* ショップ購入
	*/
	public UnityEngine.Coroutine shop_buyItem(Action<Hashtable> callback, long id, int mult, string transactionId, string receipt, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	public UnityEngine.Coroutine test_oodles(Action<bool> callback, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* キャンペーンコード申請
	*/
	public UnityEngine.Coroutine campaignCode_inputCode(Action<long> callback, string code, long campaignInfoId, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }

	/**
	* ヘルプ取得
	*/
	public UnityEngine.Coroutine help_getHelpJson(Action<Hashtable> callback, MonoBehaviour useCoroutine = null)
    {
    	return null;
    }
	
	public bool isFinishGetAccessUrl
    {
        get { return this.isFinishGetAccessUrl_; }
    }
	
	/// <summary>
	/// Returns the stored device id, generating and saving a new GUID when none is stored or when
	/// force is set.
	/// </summary>
	private string createUUID(bool force)
    {
		string uuid = PlayerPrefs.GetString(PlayerPrefsUtility.PLAYER_PREFS_UUID, string.Empty);
		if(string.Empty == uuid || force)
        {
            uuid = Guid.NewGuid().ToString();
			PlayerPrefs.SetString(PlayerPrefsUtility.PLAYER_PREFS_UUID, uuid);
			PlayerPrefs.Save ();
        }

        return uuid;
    }
	
	/// <summary>
	/// Reads PlayerPrefs on each call rather than the socialKey_ field.
	/// </summary>
	public string getSocialKey()
    {
        return PlayerPrefs.GetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY);
    }

	private RequestParam<T> CreateRequestParam<T>(T param)
	{
		var ret = new RequestParam<T>();
		ret.param = param;
		ret.app_version = "1.1.2";
        ret.social_key = getSocialKey();
        // force is true when no social key is stored. So each request made without a key creates a
        // fresh device id, which replaces the stored one.
        ret.device_id = this.createUUID(string.IsNullOrEmpty(ret.social_key));

		// device_version is the third space-separated word of SystemInfo.operatingSystem.
		var temp = SystemInfo.operatingSystem.Split(new char[]{' '}, StringSplitOptions.None);
		ret.device_type = 2;
		ret.device_version = temp[2];

		// isDebug defaults to 1 and becomes 0 only for the RELEASE and REVIEW server types.
		ret.isDebug = 1;
		if(Singleton<Config>.GI().getServerType() == AppInit.ServerType.RELEASE
			|| Singleton<Config>.GI().getServerType() == AppInit.ServerType.REVIEW)
		{
			ret.isDebug = 0;
		}

		return ret;
	}

	// ログイン処理
	public UnityEngine.Coroutine player_Login(Action<JsonData> callback, MonoBehaviour useCoroutine, bool setTutorialOn = true)
    {
    	// Login uses the shared empty param from GetParam, so no endpoint fields are sent.
    	var param = this.GetParam();

		if(setTutorialOn)
		{
			// setTutorialOn forces isDebug to 0 whatever the server type.
			param.isDebug = 0;
		}
		
		// ユーザーの新規登録
		bool createPlayer = string.IsNullOrEmpty(param.social_key);

        return this.request((org)=>{
			if(createPlayer)
			{
				// 新規登録時はソーシャルキーを保存
				var socialKey = (string)org["social_key"];
				// The new key goes to both PlayerPrefs and the field, so getSocialKey and
				// getBundleUrl pick it up from now on.
				PlayerPrefs.SetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY, socialKey);
				socialKey_ = socialKey;
				PlayerPrefs.Save();
				
				// 新規登録時はここでチュートリアル開始を計測しておく
				MetapsAnalyticsHelper.TrackEventTutorial(MetapsAnalyticsHelper.TUTORIAL_SUBCATEGORY_START);
			}
			
			// Stored only once, while the saved value is still 0. The parser merges the reply's
			// user data before this callback, and the id comes from the first trn_user_player
			// entry.
			if(PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_TITLE_USER_ID, 0) == 0)
			{
				PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_TITLE_USER_ID, this.trnUserTable.trn_user_player[0].id);
			}
			
			callback(org);
		}, "Player/login", (JsonData)JsonMapper.ToJson(param), useCoroutine);
    }

	/**
	* 触れ合い更新
	* 
	* キャラタップ時
	*/
	public UnityEngine.Coroutine fureai_update(Action callback, int charaId, int costumeId, int num, int exp)
    {
    	// Sends the same Fureai/update call as fureai_update_levelup but discards the reply.
    	var param = CreateRequestParam(new Hashtable());
    	param.param.Add("charaId", charaId);
    	param.param.Add("costumeId", costumeId);
    	param.param.Add("num", num);
    	param.param.Add("exp", exp);

        return this.request((org)=>{
			callback();
		}, "Fureai/update", (JsonData)JsonMapper.ToJson(param), null);
    }
	///レベル付き取得
	public UnityEngine.Coroutine fureai_update_levelup(Action<JsonData> callback, int charaId, int costumeId, int num, int exp)
    {
    	// Same parameters as fureai_update; the reply's ApiResult is passed through.
    	var param = CreateRequestParam(new Hashtable());
    	param.param.Add("charaId", charaId);
    	param.param.Add("costumeId", costumeId);
    	param.param.Add("num", num);
    	param.param.Add("exp", exp);

        return this.request((org)=>{
			callback(org);
		}, "Fureai/update", (JsonData)JsonMapper.ToJson(param), null);
    }

	// フレンドリスト取得
	public UnityEngine.Coroutine friend_getFriendList(Action<JsonData> callback)
    {
        // An empty int array serves as param, so the request carries only the envelope fields.
        var param = CreateRequestParam(new int[0]);

        return this.request((org)=>{
			callback(org);
		}, "Friend/getFriendList", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* プレイヤー検索
	* 
	*/
	public UnityEngine.Coroutine friend_search(Action<JsonData> callback, string friendName, string userId)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	// Both search fields are sent even when one is empty.
    	param.param.Add("name", friendName);
    	param.param.Add("search_pdid", userId);

        return this.request((org)=>{
			callback(org);
		}, "Friend/search", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* フレンド申請承認、キャンセル
	* 
	* 
	*/
	public UnityEngine.Coroutine friend_communication(Action<JsonData> callback, int friendId, string type)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("friendId", friendId);
    	param.param.Add("type", type);

        return this.request((org)=>{
			callback(org);
		}, "Friend/communication", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* プレイヤー名変更
	* 
	*/
	public UnityEngine.Coroutine change_name(Action<JsonData> callback, string name)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("name", name);

        return this.request((org)=>{
			callback(org);
		}, "Player/changeName", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* コメント変更
	* 
	*/
	public UnityEngine.Coroutine change_comment(Action<JsonData> callback, string comment)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("comment", comment);

        return this.request((org)=>{
			callback(org);
		}, "Player/changeComment", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* アイテム売却
	* 
	* 
	*/
	public UnityEngine.Coroutine sell_item(Action callback, int userItemId, int num)
    {
    	// A num of 0 is sent as 1; other values pass through unchanged.
    	if (num == 0)
		{
			num = 1;
		}
		
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("userItemId", userItemId);
    	param.param.Add("num", num);

        return this.request((org)=>{
			callback();
		}, "Item/sell", (JsonData)JsonMapper.ToJson(param), null);
    }

    /**
	* マスターデータ取得
	* 
	* 
	*/
	public UnityEngine.Coroutine system_GetMasterTable(Action callback)
    {
        var param = CreateRequestParam(new int[0]);

        // Typed reply: the received table is merged and saved together with the error-code file
        // before callback runs.
        return this.requestWithType<DBRecord.MasterDataTable>((org)=>{
			updateMasterData(org);
			callback();
		}, "System/getMasterTable", (JsonData)JsonMapper.ToJson(param), null);
    }
	
	
    /**
	* マスターデータ取得
	* 
	* 
	*/
	public UnityEngine.Coroutine system_GetMasterTableByVersion(Action callback, MonoBehaviour useCoroutine)
    {
    	Dictionary<string, int> data = null;
    	// Sends the version of each loaded master table, keyed by its key. With none loaded,
    	// mst_version is sent as null. Dictionary.Add throws if two entries share a key.
    	if(GI().masterDataTable != null && GI().masterDataTable.mst_version != null)
    	{
    		data = new Dictionary<string, int>();
    		foreach(var iter in GI().masterDataTable.mst_version)
    		{
    			data.Add(iter.key, iter.version);
    		}
    	}
    	var param = CreateRequestParam(new System.Collections.Hashtable());
		param.param.Add("mst_version", data);
        // Uses a 600-second timeout. useCoroutine must be non-null, since the reply handler starts
        // a coroutine on it.
        return this.requestWithType<DBRecord.MasterDataTable>((org)=>{
			useCoroutine.StartCoroutineAsync(system_GetMasterTableByVersionResponseCoroutine(callback, org));
		}, "System/getMasterTableByVersion", (JsonData)JsonMapper.ToJson(param), useCoroutine, 600);
    }

	/// <summary>
	/// The typed parser has already run the error check and user merge. This coroutine handles only
	/// the master merge and save.
	/// </summary>
	private IEnumerator system_GetMasterTableByVersionResponseCoroutine(Action callback, DBRecord.MasterDataTable org)
	{
		bool isException = false;
		
		// メインスレッド
		yield return Ninja.JumpToUnity;
		
		// Shows the connecting indicator again while the merge and save run on a background
		// thread.
		SceneDirectionManager.generateConnectDirection();
		
		// サブスレッド
		yield return Ninja.JumpBack;
		try
		{
			updateMasterData(org);
		}
		catch(Exception)
		{
			isException = true;
		}
		// メインスレッド
		yield return Ninja.JumpToUnity;
		
		SceneDirectionManager.destroyConnectDirection();
		
		// A failed merge ends here with an empty-action dialog. There is no retry and callback is
		// not run.
		if(isException)
		{
			// 最後の最後にデータが取れないならば通信ここまで
			this.showErrorDialog(() =>
			{
			});
	
			yield break;
		}
		
		callback();
	}

	/**
	* SocialKeyがなかった場合のアクセスURL取得
	* 
	*/
	public UnityEngine.Coroutine system_getAccessUrl(Action callback)
	{
		var param = this.CreateRequestParam(new System.Collections.Hashtable());

		return this.request(
			(obj) => { 
				// A null body skips the callback and leaves the flag false.
				if(obj != null)
				{
					this.isFinishGetAccessUrl_ = true;
					var accessUrl = (string)obj["access_url"];
					// From here on, request builds every API URL from this returned root.
					Singleton<Config>.GI().setUrlRoot(accessUrl);
					
					callback(); 
				}}, 
			"System/getAccessUrl", (JsonData)JsonMapper.ToJson(param), null);
	}

	/**
	* 時刻取得
	* 
	* 通常どおり時刻をMasterTable更新時に取得し始める timeチェックもこれと同じ。 日跨ぎなどの同期はこちらで行う。
	*/
	public UnityEngine.Coroutine system_GetSyncTime(Action callback)
	{
		var param = this.CreateRequestParam(new System.Collections.Hashtable());

        // The parser syncs the clock from the reply's SyncTime before this callback runs.
        // SyncTime.OnResumeSyncTime, passed in as the callback, depends on that order.
        return this.request((obj) => { callback(); }, "System/getSyncTime", (JsonData)JsonMapper.ToJson(param), null);
	}

	/**
	* 編成変更
	* 
	* 
	*/
	public UnityEngine.Coroutine Chara_OrganizeParty(Action callback, int member0, int member1, int member2, int leader)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
        // The three members and the leader are sent under fixed keys.
        param.param.Add("charaDataId01", member0);
        param.param.Add("charaDataId02", member1);
        param.param.Add("charaDataId03", member2);
        param.param.Add("leaderDataId", leader);

        return this.request((org)=>{
			callback();
		}, "Chara/organizeParty", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* 
	* 静止画プレゼント更新
	*/
	public UnityEngine.Coroutine Chara_setStill(Action callback, int[] stillDataIdList)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
        // Each id gets its own string-valued key. Example: [7, 9] sends stillDataId0="7" and
        // stillDataId1="9"; an empty array sends none.
        for(int i=0; i<stillDataIdList.Length; i++){
        	param.param.Add("stillDataId"+i, stillDataIdList[i].ToString());
        }
        
        return this.request((org)=>{
			callback();
		}, "Chara/setStill", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* 保有性格譲渡
	* 
	* 
	*/
	public UnityEngine.Coroutine Chara_setAbility(Action callback, int charaInfoId, int jobInfoId, int abilityDataId, int abilityDataId2)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	// The ids are sent as strings, unlike Chara_levelupJob, which sends ints.
    	param.param.Add("charaInfoId", charaInfoId.ToString());
    	param.param.Add("jobInfoId", jobInfoId.ToString());
    	param.param.Add("abilityDataId", abilityDataId.ToString());
    	param.param.Add("abilityDataId2", abilityDataId2.ToString());

        return this.request((data)=>{
			callback();
		}, "Chara/setAbility", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* ジョブのレベル上げ
	* 
	* ジョブ強化画面専用
	*/
	public UnityEngine.Coroutine Chara_levelupJob(Action callback, int charaInfoId, int jobInfoId, int level)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("charaInfoId", charaInfoId);
    	param.param.Add("jobInfoId",   jobInfoId);
    	param.param.Add("level",       level);

        return this.request((data)=>{
			callback();
		}, "Chara/levelupJob", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* ジョブ変更
	* 
	* クエストホーム UI上のDropdown操作専用
	*/
	public UnityEngine.Coroutine Chara_ChangeJob(Action callback, int charaInfoId, int jobInfoId)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("charaInfoId", charaInfoId);
    	param.param.Add("jobInfoId",   jobInfoId);

        return this.request((data)=>{
			callback();
		}, "Chara/changeJob", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* 装備変更
	* 
	* 武器、防具の装備
	*/
	public UnityEngine.Coroutine Equip_changeEquip(Action callback, int charaDataId, int wpnDataId, int prtDataId)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("charaDataId", charaDataId);
    	param.param.Add("equipDidWpn", wpnDataId);
    	param.param.Add("equipDidPrt", prtDataId);

        return this.request((data)=>{
			callback();
		}, "Equip/changeEquip", (JsonData)JsonMapper.ToJson(param), null);
    }
	
	/**
	* 開始
	* 
	* ダンジョン開始処理(クエスト開始時はここ、サバイバル時のみDungeon/start開始)
	*/
	public UnityEngine.Coroutine Dungeon_StartDungeon(Action<JsonData> callback, int dungeonInfoId, bool useNowEnd, bool useExpUp)
    {
    	// Booleans are sent as 1 or 0.
    	var param = CreateRequestParam(new Dictionary<string, object>());
    	param.param.Add("dungeonInfoId", dungeonInfoId);
    	param.param.Add("useNowEnd", useNowEnd ? 1 : 0);
    	param.param.Add("useExpUp", useExpUp ? 1 : 0);

        // The caller's callback is handed straight to request and receives the ApiResult as
        // JsonData.
        return this.request(callback, "Dungeon/startDungeon", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* 終了
	* 
	* クエスト終了時
	* 全てのDropItemはここで取得し戦利品情報を更新する
	*/
	public UnityEngine.Coroutine Dungeon_EndDungeon(Action<JsonData> callback, object p)
    {
        // p becomes the param as it is, so its serialised shape is the whole body.
        var param = CreateRequestParam(p);

        return this.request(callback, "Dungeon/endDungeon", (JsonData)JsonMapper.ToJson(param), null);
    }

    /**
	* 終了
	* 
	* クエスト終了時
	* 全てのDropItemはここで取得し戦利品情報を更新する
	*/
	public UnityEngine.Coroutine Dungeon_EndDungeon(Action<QuestResultData> callback, object endDungeonParam, bool isDebug = false)
    {
    	// Unlike the JsonData overload, isDebug comes from the argument and replaces the
    	// server-type default.
    	var param = CreateRequestParam(endDungeonParam);
    	param.isDebug = isDebug ? 1 : 0;

        return this.requestWithType(callback, "Dungeon/endDungeon", (JsonData)JsonMapper.ToJson(param), null);
	}

	
    /**
	* クエスト続行
	* 
	* クエスト情報 サバイバル2回目以降
	*/
	public UnityEngine.Coroutine Dungeon_ExecuteContinue(Action<JsonData> callback)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());

        return this.request(callback, "Dungeon/executeContinue", (JsonData)JsonMapper.ToJson(param), null);
    }
    
    /**
	* クエスト中断
	* 
	* TOPへ戻るキャンセル
	*/
	public UnityEngine.Coroutine Dungeon_AbortDungeon(Action<JsonData> callback)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());

        return this.request(callback, "Dungeon/abortDungeon", (JsonData)JsonMapper.ToJson(param), null);
    }
	

	/**
	* クエストを直ちに終了
	* 
	*/
	public UnityEngine.Coroutine Dungeon_NowEndDungeon(Action<JsonData> callback)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());

        return this.request(callback, "Dungeon/nowEndDungeon", (JsonData)JsonMapper.ToJson(param), null);
    }


	
	/**
	* 【複数】クエスト開始
	* 
	* 起動時マスターデータ処理→パーティ編成,UI系→クエスト受注 クエスト開始ボタンを押したとき
	*/
	public UnityEngine.Coroutine Dungeon_MultiStartDungeon(Action<DBRecord.MultiQuestResponse> callback, bool useNowEnd, bool useExpUp, bool useRareDrop = false)
    {
    	// Flags are sent as 1 or 0 in a plain int dictionary.
    	var raw = new Dictionary<string, int>();
    	raw.Add("useNowEnd", useNowEnd ? 1 : 0);
    	raw.Add("useExpUp", useExpUp ? 1 : 0);
    	raw.Add("useRareDropUp", useRareDrop ? 1 : 0);

    	var param = CreateRequestParam(raw);

        return this.requestWithType<DBRecord.MultiQuestResponse>(
		(obj) => 
			{ 
				callback(obj);
			}, "Dungeon/multiStartDungeon", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* クエスト終了
	* 
	* 敵情報、ダンジョン情報
	*/
	public UnityEngine.Coroutine Dungeon_MultiEndDungeon(Action<QuestResultData> callback, object apiParam)
    {
    	var param = CreateRequestParam(apiParam);

        return this.requestWithType(callback, "Dungeon/multiEndDungeon", (JsonData)JsonMapper.ToJson(param), null);
    }
    
	/**
	* クエスト続行
	* 
	* サバイバルの2回目以降 クエスト情報(ターン、敵情報)
	*/
	public UnityEngine.Coroutine Dungeon_MultiExecuteContinue(Action<JsonData> callback)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());

        return this.request(callback, "Dungeon/multiExecuteContinue", (JsonData)JsonMapper.ToJson(param), null);
    }
    
	/**
	* クエスト中断
	* 
	* TOPへ戻るキャンセル
	*/
	public UnityEngine.Coroutine Dungeon_MultiAbortDungeon(Action<JsonData> callback)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());

        return this.request(callback, "Dungeon/multiAbortDungeon", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* クエストを直ちに終了
	* 
	*/
	public UnityEngine.Coroutine Dungeon_MultiNowEndDungeon(Action<JsonData> callback)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());

        return this.request(callback, "Dungeon/multiNowEndDungeon", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* ストーリー進行度取得
	* 
	* 
	*/
	public UnityEngine.Coroutine Dungeon_Story(Action<JsonData> callback, int mstDungeonId)
    {
    	// The id is wrapped in a DungeonStoryParam before serialisation.
    	var param = CreateRequestParam(new DungeonStoryParam<int>(mstDungeonId));

        return this.request(callback, "Dungeon/story", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	*ガチャ引く
	*GachaResultScene
	*/
	public UnityEngine.Coroutine Gacha_Execute(Action<DBRecord.GachaExecuteResponseParam> callback, int gachaId, int continuty)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
        // The count is sent under "continuity".
        param.param.Add("gachaInfoId", gachaId);
        param.param.Add("continuity", continuty);

        return this.requestWithType(callback, "Gacha/execute", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* ガチャ詳細情報
	* GachaDetailScene
	*/
	public UnityEngine.Coroutine Gacha_GetList(Action<DBRecord.GachaDetailParam> callback, int mstGachaId)
    {
        var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("gachaInfoId", mstGachaId);

        return this.requestWithType(callback, "Gacha/getList", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* ルーム募集一覧
	* 
	* ルーム募集一覧（定期バッチ）
	*/
	public UnityEngine.Coroutine Multi_RoomList(Action<JsonData> callback, int dungeonInfoId)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	// A value of 0 sends no dungeonInfoId field.
    	if(dungeonInfoId != 0)
    	{
    		param.param.Add("dungeonInfoId", dungeonInfoId);
    	}

        return this.request(
        (org)=>
		{
			callback(org);
		}, "Dungeon/multiRoomList", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* ルーム退出
	* 
	*/
	public UnityEngine.Coroutine Multi_RoomLeave(Action<JsonData> callback, object targetPdid = null)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	// targetPdid is added even when null.
    	param.param.Add("targetPdid", targetPdid);

        return this.request(
        (org)=>
		{
			callback(org);
		}, "Dungeon/multiRoomLeave", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* ルーム作成
	* 
	* 部屋作った
	*/
	public UnityEngine.Coroutine Multi_RoomCreate(Action<JsonData> callback, int dungeonInfoId)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("dungeonInfoId", dungeonInfoId);

        return this.request(
        (org)=>
		{
			callback(org);
		}, "Dungeon/multiRoomCreate", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* ルームに入ってる場合は一カ所でpollingしクエスト開始するまでパーティ情報+残り(HP,SP)
	* 
	* ルーム開始待機（定期バッチ）
	*/
	public UnityEngine.Coroutine Multi_RoomCheck(Action<JsonData> callback, int useNowEnd = 0, int useExpUp = 0, int useRareDropUp = 0, int startWait = 0)
    {
    	// Defaults of 0 send every flag as off.
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("useNowEnd", useNowEnd);
    	param.param.Add("useExpUp", useExpUp);
    	param.param.Add("useRareDropUp", useRareDropUp);
    	param.param.Add("startWait", startWait);

        return this.request(
        (org)=>
		{
			callback(org);
		}, "Dungeon/multiRoomCheck", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* ルーム案内
	* 
	* 部屋に入る
	*/
	public UnityEngine.Coroutine Multi_RoomEntry(Action<JsonData> callback, int leaderPdid, int roomDataId, int dungeonInfoId)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("leaderPdid", leaderPdid);
    	param.param.Add("roomDataId", roomDataId);
    	param.param.Add("dungeonInfoId", dungeonInfoId);

        return this.request(
        (org)=>
		{
			callback(org);
		}, "Dungeon/multiRoomEntry", (JsonData)JsonMapper.ToJson(param), null);
    }

	/**
	* 編成変更
	* 
	* ルーム内でのパーティ編成
	*/
	public UnityEngine.Coroutine Multi_OrganizeParty(Action callback, object charaId, int[] stillDataIdList)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("charaId", charaId);
    	// Still ids use the same stillDataIdN string keys as Chara_setStill, next to charaId.
    	for(int i=0; i<stillDataIdList.Length; i++)
    	{
    		param.param.Add("stillDataId"+i, stillDataIdList[i].ToString());
    	}

        return this.request((data)=>
		{
			callback();
		}, "Dungeon/multiOrganizeParty", (JsonData)JsonMapper.ToJson(param), null);
    }

	// プレゼントボックスデータ取得設定
	public UnityEngine.Coroutine TakePresent(Action<JsonData> callback, object dataId = null)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	// dataId is added even when null.
    	param.param.Add("dataId", dataId);

        return this.request((obj) => { callback(obj); }, "Present/takePresent", (JsonData)JsonMapper.ToJson(param), null);
    }

	// 報酬取得
	public UnityEngine.Coroutine Mission_TakeReward(Action<DBRecord.TakeRewardParam> callback, int dataId)
	{
		var param = CreateRequestParam(new System.Collections.Hashtable());
		param.param.Add("dataId", dataId);

        return this.requestWithType<DBRecord.TakeRewardParam>(
			(obj) => 
			{ 
				callback(obj);
			}, 
		"Mission/takeReward", (JsonData)JsonMapper.ToJson(param), null);
	}

	// チュートリアル進捗状態更新
	public UnityEngine.Coroutine UpdateTutorialProgress(Action callback, int skip)
    {
		// skip is sent as given.
		var param = this.CreateRequestParam(new Hashtable());
		param.param.Add ("skip", skip);

        return this.request((obj) => { callback(); }, "Player/updateTutorialProgress", (JsonData)JsonMapper.ToJson(param), null);
    }

	// ヒーローストン購入 ios用
	public UnityEngine.Coroutine ChargeHeroStone_iOS(Action<JsonData> callback, int mstProductId, string receipt)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("mst_product_id", mstProductId);
    	param.param.Add("receipt", receipt);
        return this.request((obj) => { callback(obj); }, "Charge/do", (JsonData)JsonMapper.ToJson(param), null);
    }
	
	/// <summary>
	/// Uses the same Charge/do endpoint as the iOS variant but sends signature and purchase instead
	/// of receipt.
	/// </summary>
	public UnityEngine.Coroutine CharageHeroStone_Android(Action<JsonData> callback, int mstProductId, string signature, string purchase)
    {
    	var param = CreateRequestParam(new System.Collections.Hashtable());
    	param.param.Add("mst_product_id", mstProductId);
    	param.param.Add("signature", signature);
    	param.param.Add("purchase", purchase);
        return this.request((obj) => { callback(obj); }, "Charge/do", (JsonData)JsonMapper.ToJson(param), null);
    }
    
    /**
	* プレイヤー情報チェック
	* 
	* バッチ：1分毎
	* 定期バッチ：1分毎
    */
	public UnityEngine.Coroutine PlayerCheck(Action callback)
    {
        var param = CreateRequestParam(new int[0]);

        return this.request((obj) => { 
			// Copies information_num and friend_num from the reply's badge object into the home
			// badge manager before callback.
			var badgeInfo = obj["badge"];
			HomeBadgeNotificateManager.instance.informationNum = (int)badgeInfo["information_num"];
			HomeBadgeNotificateManager.instance.friendNum = (int)badgeInfo["friend_num"];
			callback(); 
		}, "Player/check", (JsonData)JsonMapper.ToJson(param), null);
    }

	// 引継ぎコード発行
	public UnityEngine.Coroutine Player_getMoveDataId(Action<string> callback)
	{
		// The reply's move_data_id is the code passed to the callback.
		var param = this.GetParam();
		return this.request((json)=>{
			var transferCode = (string)json["move_data_id"];
			callback(transferCode);
		}, "Player/getMoveDataId", (JsonData) JsonMapper.ToJson(param), null);
	}

	// 引き継ぎコードのパスワード設定
	public UnityEngine.Coroutine Player_setMoveDataPassword(Action callback, string password)
	{
		var param = this.GetParam();
		param.param.Add("password", password);
		return this.request((json)=>{
			callback();
		}, "Player/setMoveDataPassword", (JsonData) JsonMapper.ToJson(param), null);
	}

	// 引き継ぎコードを使用した引き継ぎ実行
	public UnityEngine.Coroutine Player_execMoveData(Action callback, string id, string password)
	{
		var param = this.GetParam();
		param.param.Add("move_data_id", id);
		param.param.Add("password", password);
		
		return this.request((json)=>{
			// The reply's social key becomes the only account data kept locally; all other
			// preferences are wiped, and only the device UUID is carried over.
			var soKey = (string)json["social_key"];
			
			// 端末のUUIDだけは残しておく
			var uuid = PlayerPrefs.GetString(PlayerPrefsUtility.PLAYER_PREFS_UUID, string.Empty);

			// 引き継ぎ時は全データを削除する
			PlayerPrefs.DeleteAll();

			// After DeleteAll, the key, the UUID, the agreement flag and the download permission
			// are written back and saved in one step. The socialKey_ field is not updated here.
			PlayerPrefs.SetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY, soKey);
			if(!string.IsNullOrEmpty(uuid))
			{
				PlayerPrefs.SetString(PlayerPrefsUtility.PLAYER_PREFS_UUID, uuid);
			}
			
			PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREF_CAN_AGREEMENT, 1);
			
			// ダウンロードパーミッションは「有効」にしておく
			PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_DOWNLOAD_PERMISSION, 1);
			
			PlayerPrefs.Save();
			
			callback();
		}, "Player/execMoveData", (JsonData) JsonMapper.ToJson(param), null);
	}

	// 全てのデータを取得リクエスト
	public UnityEngine.Coroutine Player_getAllData(Action callback)
	{
		var param = this.GetParam();
		
		// Without a social key no request is sent: the callback runs at once and null is returned.
		if(string.IsNullOrEmpty(param.social_key))
		{
			callback();
			return null;
		}

		// Uses a 600-second timeout. Unlike player_Login, the title user id is overwritten on
		// every call.
		return this.request((json)=>{
			// タイトル用のユーザーIDを保存しておく
			PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_TITLE_USER_ID, this.trnUserTable.trn_user_player[0].id);

			callback();
		}, "Player/getAllData", (JsonData) JsonMapper.ToJson(param), null, 600);
	}

	/**
    * プレーヤリトライ
    */
	private UnityEngine.Coroutine Player_retry<T>(Action<T> callback)
    {
    	var param = this.GetParam();
        return this.requestWithType<T>(
		(obj) => 
			{ 
				callback(obj);
				// The counter is reset after the callback returns. If the callback throws, the
				// parser's catch calls RunRetry, which counts another failure.
				m_retryCount = 0;
			}, "Player/retry", (JsonData)JsonMapper.ToJson(param), null);
    }

	// ヘッダーの情報を取得する
	public Dictionary<string, string> GetHeader()
	{
		// Returns the m_headers dictionary itself, not a copy; it holds the COOKIE value set by
		// parseResponseHeader.
		return this.m_headers;
	}

	// パラメータの取得
	public RequestParam<Hashtable> GetParam()
	{
		// Builds a new param on each call, so fields added to one result don't leak into another.
		return this.CreateRequestParam(new Hashtable());
	}

	// デバッグ機能
	public UnityEngine.Coroutine debug_player(Action callback, int coin, int fureaiPoint, int heroStoneCharge, int heroStoneFree, int tutorialProgress)
	{
		var param = this.CreateRequestParam(new System.Collections.Hashtable());
		
		// Debug values are sent as strings.
		param.param.Add("coin",               coin.ToString());
		param.param.Add("fureai_point",       fureaiPoint.ToString());
		param.param.Add("charge_gem",         heroStoneCharge.ToString());
		param.param.Add("free_gem",           heroStoneFree.ToString());
		param.param.Add("tutorial_progress",  tutorialProgress.ToString());
		
		return this.request((org)=>{
			callback();
		}, "Debug/player", (JsonData)JsonMapper.ToJson(param), null);
	}

	// デバッグ機能
	public UnityEngine.Coroutine debug_equip(Action callback, int equipId, int limitBreak, int equipLevel)
	{
		var param = this.CreateRequestParam(new System.Collections.Hashtable());
		
		param.param.Add("equip_info_id", equipId.ToString());
		param.param.Add("limit_num",     limitBreak.ToString());
		param.param.Add("equipment_lv",  equipLevel.ToString());
		
		return this.request((org)=>{
			callback();
		}, "Debug/equip", (JsonData)JsonMapper.ToJson(param), null);
	}

	// デバッグ機能
	public UnityEngine.Coroutine debug_still(Action callback, int stillId, int limitNum)
	{
		var param = this.CreateRequestParam(new System.Collections.Hashtable());
		
		param.param.Add("still_info_id", stillId.ToString());
		param.param.Add("limit_num",     limitNum.ToString());
		
		return this.request((org)=>{
			callback();
		}, "Debug/still", (JsonData)JsonMapper.ToJson(param), null);
	}

	// デバッグ機能
	public UnityEngine.Coroutine debug_item(Action callback, int itemId, int num, int directFlg)
	{
		var param = this.CreateRequestParam(new System.Collections.Hashtable());
		
		param.param.Add("item_info_id", itemId.ToString());
		param.param.Add("num",          num.ToString());
		param.param.Add("direct_flg",   directFlg.ToString());
		
		return this.request((org)=>{
			callback();
		}, "Debug/item", (JsonData)JsonMapper.ToJson(param), null);
	}

	// デバッグ機能
	public UnityEngine.Coroutine debug_chara(Action callback, int charaId, int charaLevel, int[] jobLevel, int fureaiLevel)
	{
		var param = this.CreateRequestParam(new System.Collections.Hashtable());
		
		param.param.Add("chara_info_id", charaId.ToString());
		param.param.Add("chara_level",   charaLevel.ToString());
		
		// job_level_N is 1-based and negative entries are skipped. Example: [5, -1, 3] sends
		// job_level_1=5 and job_level_3=3.
		for(int i=0; i<jobLevel.Length; i++)
		{
			var index = "job_level_" + (i + 1).ToString();
			if(0 <= jobLevel[i])
			{
				param.param.Add(index, jobLevel[i].ToString());
			}
		}
		
		param.param.Add("fureai_level",  fureaiLevel.ToString());
		
		return this.request((org)=>{
			callback();
		}, "Debug/chara", (JsonData)JsonMapper.ToJson(param), null);
	}

	// デバッグ機能
	public UnityEngine.Coroutine debug_allJobRelease(Action callback)
	{
		var param = this.CreateRequestParam(new System.Collections.Hashtable());
		
		return this.request((org)=>{
			callback();
		}, "Debug/jobAllRelease", (JsonData)JsonMapper.ToJson(param), null);
	}

	// デバッグ機能
	public UnityEngine.Coroutine debug_allQuestRelease(Action callback)
	{
		var param = this.CreateRequestParam(new System.Collections.Hashtable());
		
		return this.request((org)=>{
			callback();
		}, "Debug/questAllRelease", (JsonData)JsonMapper.ToJson(param), null);
	}

	// デバッグ機能
	public UnityEngine.Coroutine debug_allStillRelease(Action callback)
	{
		var param = this.CreateRequestParam(new System.Collections.Hashtable());
		
		return this.request((org)=>{
			callback();
		}, "Debug/stillAllRelease", (JsonData)JsonMapper.ToJson(param), null);
	}

	// デバッグ機能
	public UnityEngine.Coroutine debug_allEquipRelease(Action callback)
	{
		var param = this.CreateRequestParam(new System.Collections.Hashtable());
		
		return this.request((org)=>{
			callback();
		}, "Debug/equipAllRelease", (JsonData)JsonMapper.ToJson(param), null);
	}
	
	
	// 時刻の取得
	private class SyncTime
    {
		/// <summary>
		/// The allowed gap in seconds between the device clock and server time projected forward by
		/// real elapsed time.
		/// </summary>
		private const int AllowSec = 300; // (5分)
        private System.DateTime lastSyncTimeServer_;
        private System.DateTime lastSyncTimeClient_;
        /// <summary>
        /// Device-clock seconds elapsed since the syncing request started, as of the last tick.
        /// nowSyncTimeServer adds it to the server time.
        /// </summary>
        private double deletaSeconds_ = 0.0;
        /// <summary>
        /// Time.realtimeSinceStartup at the start of the syncing request; real elapsed time is
        /// measured from here.
        /// </summary>
        private float lastCheckTime_ = 0f;
        private bool isInitialized_ = false;

		/// <summary>
		/// True outside the release environment, where the drift check in tick and OnResumeSyncTime
		/// is skipped.
		/// </summary>
		private bool isDisableTimeShiftCheck_ = false;

        public System.DateTime nowSyncTimeServer
        {
            get
            {
                if (!isInitialized_) {
                    return System.DateTime.Now;
                }
                // Example: server time 12:00:00 plus 30 seconds of device clock since the request
                // began gives 12:00:30. The value advances only when tick updates the delta.
                return lastSyncTimeServer_.AddMilliseconds(this.deletaSeconds_*1000);
            }
        }

        /// <summary>
        /// The client time is the request start rather than the reply's arrival, so network delay
        /// counts as elapsed time.
        /// </summary>
        public void setSyncTimeServer(System.DateTime syncTimeServer, System.DateTime syncTimeClient, float reqeustStartRealTime)
        {
            this.lastSyncTimeServer_ = syncTimeServer;
            this.lastSyncTimeClient_ = syncTimeClient;
            this.deletaSeconds_ = 0.0;
            this.isInitialized_ = true;
			this.lastCheckTime_ = reqeustStartRealTime;

			this.isDisableTimeShiftCheck_ = !WebApiUtility.IsConnectReleaseEnvironment(); // ST, VALDの時はスルー
        }

        public void tick()
        {
            if (!isInitialized_) return;
            
            System.DateTime nowTimeClient = System.DateTime.Now;
            double deltaSeconds = (nowTimeClient - this.lastSyncTimeClient_).TotalSeconds;

            // A smaller elapsed value than on the last frame means the device clock went
            // backwards. The dialog shows the values, and the method still carries on.
            if(deltaSeconds < this.deletaSeconds_)
			{
				string errMessage = string.Format("lastSyncTimeServer_={0}\nlastSyncTimeClient_={1}\ndeltaSeconds_={2}\nnewDeltaSeconds={3}\nlastCheckTime_={4}\nDateTime.Now={5}\nnowSyncTimeServer={6}", 
				                                   this.lastSyncTimeServer_,
				                                   this.lastSyncTimeClient_,
				                                   this.deletaSeconds_,
				                                   deltaSeconds,
				                                   this.lastCheckTime_,
				                                   nowTimeClient,
				                                   this.nowSyncTimeServer);

				ShowTimeShiftErrorDialog(errMessage);
			}

			if(!this.isDisableTimeShiftCheck_)
			{
	            float deltaRealTimeSinceStartupSeconds = Time.realtimeSinceStartup - this.lastCheckTime_;
	            // Projects server time forward by real elapsed time and compares it with the
	            // device clock. Example: sync at 12:00:00 with realtime 100 and current realtime
	            // 160 gives 12:01:00; a device clock of 12:06:00 is 300 seconds off and triggers a
	            // resync.
	            System.DateTime realNowTimeClient = this.lastSyncTimeServer_.AddSeconds(deltaRealTimeSinceStartupSeconds);
	            double realDeltaSeconds = System.Math.Abs((nowTimeClient - realNowTimeClient).TotalSeconds);
				if(AllowSec <= realDeltaSeconds)
				{
					// Marking the clock uninitialized stops tick until a reply sets the time
					// again, and makes nowSyncTimeServer fall back to the local clock.
					this.isInitialized_ = false; // 時刻取り直させる

	                WebApi.GI().system_GetSyncTime(OnResumeSyncTime);
				}
			}

            this.deletaSeconds_ = deltaSeconds;
        }

		// レジューム検知による時刻チェック
		private void OnResumeSyncTime()
		{
			// Runs after the System/getSyncTime reply, which has already reset the sync values if
			// it carried SyncTime. The drift is measured again against those values.
			if(this.isDisableTimeShiftCheck_)
			{
				// ST, VALDの場合はスルー
				return;
			}
		
	        System.DateTime nowTimeClient = System.DateTime.Now;
            float deltaRealTimeSinceStartupSeconds = Time.realtimeSinceStartup - this.lastCheckTime_;
            System.DateTime realNowTimeClient = this.lastSyncTimeServer_.AddSeconds(deltaRealTimeSinceStartupSeconds);
            double realDeltaSeconds = System.Math.Abs((nowTimeClient - realNowTimeClient).TotalSeconds);
			if(AllowSec <= realDeltaSeconds)
			{
				this.isInitialized_ = false; // 時刻取り直し確定
				
				// Skips the dialog when another error dialog is already open, but still stays
				// uninitialized.
				if(!WebApiUtility.IsOpenErrorDialog())
				{
					string errMessage = string.Format("時刻ずれ許容範囲外 diffSec={0}\nlastSyncTimeServer_={1}\nlastSyncTimeClient_={2}\ndeltaSeconds_={3}\nTime.realtimeSinceStartup={9}\nlastCheckTime_={4}\nrealDeltaSec={5}\nnowServerTime={8}\nDateTime.Now={6}\nnowSyncTimeServer={7}", 
					                                   realDeltaSeconds,
					                                   this.lastSyncTimeServer_,
					                                   this.lastSyncTimeClient_,
					                                   this.deletaSeconds_,
					                                   this.lastCheckTime_,
					                                   deltaRealTimeSinceStartupSeconds,
					                                   System.DateTime.Now,
					                                   this.nowSyncTimeServer,
					                                   realNowTimeClient,
					                                   Time.realtimeSinceStartup);
					
					ShowTimeShiftErrorDialog(errMessage);
				}
			}
		}
		
		// ダイアログ表示をする
		private void ShowTimeShiftErrorDialog(string debugStatus)
		{
			// Closing the dialog also resets the sync before returning to title.
			WebApiUtility.ShowErrorDialog(A_ERROR_TIME_SHIFT, () => {
				this.isInitialized_ = false; // 時刻取り直させる
				WebApi.BackToTitle(); // ホームが呼ばれてるかもだからTitleに戻るよ
			}, debugStatus);
		}
    }

	//==============================================================================
	// アセットバンドルのダウンロード（AssetBundleDownloader から呼ばれる）
	//==============================================================================

	public const int A_ERROR_RESOURCE_DOWNLOAD = 200001;											//[A]リソースのダウンロード失敗

	// リソース種別ごとの取得先URL（全種別がアセットの取得先を共有する。末尾は "/"）
	public string getResourceUrl(string type)
	{
		// type is ignored; every resource kind shares the asset root with a trailing slash.
		return Singleton<Config>.GI().getAssetUrlRoot() + "/";
	}

	// アセットバンドルのCRCを取得する
	// hash（DL済みの版のCRC）と同じならDL不要として0を返す。取得できなかったときもエラー表示の後に0を返す
	public void loadBundleHash(string baseUrl, uint hash, string path, WebApiMan.callbackFuncCRC callback)
	{
		// The CRC is fetched from a file next to the bundle, at path + ".crc".
		string versionUrl = this.getBundleUrl(baseUrl, path, ".crc");

		requestCore(delegate (WWWResponse wwwResponse)
		{
			uint crc = 0;
			try
			{
				// The body must be a plain unsigned integer. Anything else, including a null www,
				// lands in the catch.
				crc = System.Convert.ToUInt32(wwwResponse.www.text);
			}
			catch (Exception)
			{
				// Failure still ends in callback(0) once the dialog closes, which is the same
				// value as "no download needed".
				this.showErrorDialog(WebApiUtility.getMstErrorCode(A_ERROR_RESOURCE_DOWNLOAD), () =>
				{
					callback(0);
				}, versionUrl);
				return;
			}

			// Example: hash 1234 and a body of "1234" give 0; a body of "5678" gives 5678, the CRC
			// to download with.
			callback((crc == hash) ? 0 : crc);
		}, versionUrl, null, null, WaitOneRequestType.NoWait, null, TIMEOUT_SECOND);
	}

	// アセットバンドルをDLしてキャッシュに入れる（キャッシュにあればそれを使う）
	// 失敗したときはエラー表示の後に null を返す
	public void loadBundleObject(string baseUrl, uint crc, string path, WebApiMan.callbackFuncAssetBundle callback)
	{
		string assetUrl = this.getBundleUrl(baseUrl, path, string.Empty);
		// The cache key is built from path alone, without baseUrl or the social_key query.
		string cacheKey = "originalKey=" + path; // originalKeyを付加

		// The expected CRC and version 0 go to requestCore together with the cache key.
		CacheInfo info = new CacheInfo();
		info.crc = crc;
		info.version = 0;

		requestCore(delegate (WWWResponse wwwResponse)
		{
			try
			{
				// A null www or bundle shows the resource download error and hands null to the
				// callback once the dialog closes.
				if (wwwResponse.www == null || wwwResponse.www.assetBundle == null)
				{
					this.showErrorDialog(WebApiUtility.getMstErrorCode(A_ERROR_RESOURCE_DOWNLOAD), () =>
					{
						callback(null);
					}, assetUrl);
					return;
				}

				// DL済みの版のCRCを覚えておく（次回のDL要否の判定に使う）
				PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_BUNDLE_CRC + baseUrl + path, (int)crc);
				callback(wwwResponse.www.assetBundle);
			}
			catch (Exception)
			{
				// Any exception in the block shows the same error and then calls callback(null),
				// including one thrown by the caller's callback.
				this.showErrorDialog(WebApiUtility.getMstErrorCode(A_ERROR_RESOURCE_DOWNLOAD), () =>
				{
					callback(null);
				}, assetUrl);
			}
		}, assetUrl, null, info, WaitOneRequestType.NoWait, cacheKey, TIMEOUT_SECOND);
	}

	// アセットバンドルのURL（AssetLoader と同じ形：ディレクトリは小文字、ソーシャルキー付き）
	private string getBundleUrl(string baseUrl, string path, string extension)
	{
		// Only the directory part is lowercased; the file name keeps its case. Example:
		// "Chara/Face/Hero01" with ".crc" becomes baseUrl + "chara/face/Hero01.crc". A path with
		// no "/" gives index -1, so the whole path is kept as the file name.
		int lastSlashIndex = path.LastIndexOf("/");
		string url = baseUrl + path.Substring(0, lastSlashIndex + 1).ToLower() + path.Substring(lastSlashIndex + 1) + extension;

		// Uses the socialKey_ field set in Start or player_Login, not the PlayerPrefs read done by
		// getSocialKey.
		if (this.socialKey != null)
		{
			url += "?social_key=" + this.socialKey;
		}
		return url;
	}
}
