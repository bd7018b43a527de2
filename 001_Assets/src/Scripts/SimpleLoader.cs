/*
 * Sends HTTP requests through Unity's WWW and hands each result to a callback: GET, POST with a
 * JSON form field, or a cached asset download. requestCore wraps each call in a private Request
 * state machine and either starts it at once or queues it. Update, which must run every frame,
 * polls the active requests, fires their callbacks on completion or timeout, and starts one queued
 * request once none are active. The coroutine overload of request lets a caller wait for the
 * callback. The error dialog helpers build popups from a prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using CielaSpike;
using LitJson;

public abstract class SimpleLoader : MngBase
{
    /// <summary>
    /// Error code looked up by the parameterless showErrorDialog to fetch its title and text.
    /// </summary>
    static readonly int ERROR_CODE_ERROR = 10001;
    /// <summary>
    /// Compared against Time.time, which is scaled game time, so a paused or slowed timeScale
    /// stretches the real wait.
    /// </summary>
    public const int TIMEOUT_SECOND = 120;

    /// <summary>
    /// Key passed to connectParameterEncryptRJ128 when Config.isConnectCrypt is on; load calls it
    /// once per POST.
    /// </summary>
    public static string getAesKey()
    {
        string key = "AES_KEY_PLACEHOLDER_16";
        return key;
    }

    // 派生クラスで実装する通信処理
    protected abstract void request(Action<WWWResponse> callback, string key, LitJson.JsonData param, int timeOutSecond = TIMEOUT_SECOND);

    public class SimpleLoaderException : Exception
    {
        protected string url_ = string.Empty;
        public SimpleLoaderException(string url, string message, Exception inner = null)
            : base(message + " | url=" + url, inner) {
            // The URL is also appended to the base message, so it shows in the exception text.
            url_ = url;
        }
    }

    //-----------------------------------------------

    public struct WWWResponse
    {
        private UnityEngine.WWW www_;
        private DateTime requestStartTime_;
        private float requestStartRealTime_;
        /// <summary>
        /// A default-constructed value (null www, DateTime.MinValue, 0) is what callbacks receive
        /// on timeout or on a rejected init or load, so handlers must check www for null before
        /// reading it.
        /// </summary>
        public WWWResponse(UnityEngine.WWW www, DateTime requestStartTime, float requestStartRealTime) {
            www_ = www;
            requestStartTime_ = requestStartTime;
            requestStartRealTime_ = requestStartRealTime;
        }
        public UnityEngine.WWW www {
            get { return www_; }
        }
        public DateTime requestStartTime {
            // new DateTime(ticks) keeps the time value but returns it with
            // DateTimeKind.Unspecified, even though it was captured from DateTime.Now.
            get { return new DateTime(requestStartTime_.Ticks); }
        }
        public float requestStartRealTime {
            get { return requestStartRealTime_; }
        }
    }

    //-----------------------------------------------

    protected class CacheInfo
    {
        public int version;
        /// <summary>
        /// A crc of 0 selects the LoadFromCacheOrDownload overload without a CRC check.
        /// </summary>
        public uint crc;
    }

    //-----------------------------------------------

    private sealed class Request
    {
        /// <summary>
        /// Lifecycle: init moves None to Ready, load moves Ready to Loading or CacheWait, check
        /// moves CacheWait to Loading and Loading to Complete, and unload returns to None.
        /// </summary>
        public enum State
        {
            None = 0,
            Ready,
            CacheWait,
            Loading,
            Complete,
        }

        private State state_;
        private UnityEngine.WWW www_;
        private System.Action<WWWResponse> callback_;
        private LitJson.JsonData postJson_;
        private CacheInfo useCache_;
        private string url_ = string.Empty;
        private DateTime requestStartTime_;
        private float requestGameTime_;
        private float requestStartRealTime_;
        private object specialDebugData_;
        private int timeOutSecond_ = TIMEOUT_SECOND;

        public State state { get { return state_; } }

        ~Request() { unload(); }

        // チェック
        public bool check() {
            // 通信中
            if (state_ == State.Loading) {
                // The callback runs before unload disposes www, so a handler must read the WWW
                // data during the callback, not keep it for later.
                if (www_.isDone) {
                    state_ = State.Complete;
                    if (callback_ != null) callback_(new WWWResponse(www_, requestStartTime_, requestStartRealTime_));
                    unload();
                } else if (timeOutSecond_ < (Time.time - requestGameTime_)) {
                    state_ = State.Complete;
                    WWWResponse timeOutResponse = new WWWResponse();
                    if (callback_ != null) callback_(timeOutResponse);
                    unload();
                }
            }
            // キャッシュ待機中 ( Cachingが生成されるまで通信しない == 再生produceが入るまで必ず走るように )
            else if (state_ == State.CacheWait) {
                if (Caching.ready) {
                    // Starts the cached download that load deferred because Caching was not ready
                    // then.
                    if (useCache_.crc == 0) www_ = UnityEngine.WWW.LoadFromCacheOrDownload(url_, useCache_.version);
                    else                    www_ = UnityEngine.WWW.LoadFromCacheOrDownload(url_, useCache_.version, useCache_.crc);
                    state_ = State.Loading;
                }
            }
            // チェックOKならTrue、通信終了としても扱う
            return (state_ == State.Complete);
        }

        //リクエスト用意
        public void init(Action<WWWResponse> callback, string url, LitJson.JsonData postJson, CacheInfo useCache, object specialDebugData = null,
            int timeOutSecond = TIMEOUT_SECOND) {
            // requestCore always passes a freshly constructed Request, so this branch applies only
            // if init is called again on the same object.
            if (state_ != State.None) { // 開始済みはそもそも何もしない
                if (callback != null) callback(new WWWResponse());
                return;
            }
            state_ = State.Ready;
            url_ = url;
            postJson_ = postJson;
            callback_ = callback;
            useCache_ = useCache;
            specialDebugData_ = specialDebugData;                
            timeOutSecond_ = timeOutSecond;                
        }

        // 通信開始
        public void load(Dictionary<string, string> headers) {
            // Rejects a second load, and queued requests still in Ready are loaded only once, by
            // Update.
            if (state_ != State.Ready) { // すでに開始済みの時は何もしない（リトライなど）
                if (callback_ != null) callback_(new WWWResponse());
                return;
            }
            state_ = State.Loading;
            requestGameTime_ = Time.time;
            requestStartTime_ = DateTime.Now;
            requestStartRealTime_ = Time.realtimeSinceStartup;
            // キャッシュ
            if (useCache_ != null) {
                if (Caching.ready) {
                    if (useCache_.crc == 0) www_ = WWW.LoadFromCacheOrDownload(url_, useCache_.version);
                    else                    www_ = WWW.LoadFromCacheOrDownload(url_, useCache_.version, useCache_.crc);
                }
                else {
                    state_ = State.CacheWait;
                    return;
                }
            }
            // POST
            else if (postJson_ != null) {
                string sendJson = postJson_.ToString();

                // Tabs and newlines are stripped before the optional encryption, so the server
                // receives single-line JSON.
                sendJson = sendJson.Replace("\t", string.Empty);
                sendJson = sendJson.Replace("\n", string.Empty);

                if (Singleton<Config>.GI().isConnectCrypt == true) {
                    sendJson = AesCryptGraphy.connectParameterEncryptRJ128(sendJson, SimpleLoader.getAesKey());
                }

                WWWForm justForm = new WWWForm();
                justForm.AddField("requestJson", sendJson);

                // Copies m_headers so that merging form headers never modifies the shared
                // dictionary.
                Dictionary<string, string> mergeHeader = new Dictionary<string, string>(headers);
                Dictionary<string, string> formHeader = justForm.headers.Cast<DictionaryEntry>().ToDictionary(kvp => (string)kvp.Key, kvp => (string)kvp.Value);
                // ToDictionary throws ArgumentException if m_headers already holds a key that the
                // form also sets, such as Content-Type.
                Dictionary<string, string> mergedDic = mergeHeader.Concat(formHeader).ToDictionary(kvp=>kvp.Key, kvp=>kvp.Value);

                www_ = new UnityEngine.WWW(url_, justForm.data, mergedDic);
            }
            // 通常GET
            else {
                www_ = new UnityEngine.WWW(url_);
            }
        }

        //　終わったら強制終了させる
        public void unload() {
            state_ = State.None;
            if (www_ != null) www_.Dispose();
            www_ = null;
        }
    }

    //-----------------------------------------------

    protected enum WaitOneRequestType : int
    {
        NoWait = 0,
        WaitFirstInFirstOut,
        WaitLastInFirstOut,
    }

    /// <summary>
    /// Sent with every POST; subclasses fill it before requesting.
    /// </summary>
    protected Dictionary<string, string> m_headers = new Dictionary<string, string>();
    
    // 複数同時リクエストに対応するため、クラス変数を介してはいけないw
    List<Request> requestTable_ = new List<Request>();
    // リクエスト待ちを実現する
    LinkedList<Request> requestWaitTable_ = new LinkedList<Request>();
    /// <summary>
    /// True only when no request is active; requestCore and Update use it to decide whether queued
    /// requests may start.
    /// </summary>
    bool loadComplete_ = true;

    public virtual void Start() {
    }

    // なお、マネージャーのUpdateは、ここで呼ばれるのような面倒な処理手順を経てなくても必ず毎フレーム呼ばれるｗ
    public virtual void Update() {
        // チェック処理
        if (loadComplete_ == false) {
            // 通信中のリストだけを作りなおす
            var table = new List<Request>(requestTable_.Count);
            // Queued requests are not in this list yet, and finished ones are in None after
            // unload, so only live requests survive the rebuild.
            foreach (var it in requestTable_) {
                if (it.state == Request.State.Loading || it.state == Request.State.CacheWait)
                    table.Add(it);
            }
            requestTable_ = table;
            // 通信中のリストのみをチェックしてもし一つでも完了していなければ待機状態とする。
            bool loadComplete = true;
            // Every active request is checked even after one reports unfinished, so each timeout
            // and each CacheWait transition is still processed this frame.
            for (int i = 0, max = requestTable_.Count; i < max; ++i) {
                if (requestTable_[i].check() == false) {
                    loadComplete = false;
                }
            }
            loadComplete_ = loadComplete;
        }
        // Starts at most one queued request per frame, and only after all active requests have
        // finished; it stays active until a later Update sees it finish.
        if ((loadComplete_ == true) && (requestWaitTable_.First != null)) {
            loadComplete_ = false;
            var req = requestWaitTable_.First.Value;
            requestWaitTable_.RemoveFirst();
            req.load(m_headers);
            requestTable_.Add(req);
        }
    }

    // おそらくyieldが必要ならこっちを使う
    protected Coroutine request(Action<WWWResponse> callback, string key, LitJson.JsonData param, MonoBehaviour useCoroutine, int timeOutSecond = TIMEOUT_SECOND) {
        
        // 接続メッセージを生成
        SceneDirectionManager.generateConnectDirection();
        // The Unity object bool test is false for null or destroyed components, and in that case
        // the abstract request runs directly and the caller gets no Coroutine to yield on.
        if (useCoroutine) {
            return useCoroutine.StartCoroutineAsync(requestWithCoroutine(callback, key, param, timeOutSecond));
        }
        else {
            // ここに行ったらnullです
            request(callback, key, param, timeOutSecond);
            return null;
        }
    }

    private IEnumerator requestWithCoroutine(Action<WWWResponse> callback, string key, LitJson.JsonData param,
        int timeOutSecond = TIMEOUT_SECOND) {
        // Moves to the Unity main thread so that the derived request and its WWW creation run
        // there.
        yield return Ninja.JumpToUnity;
        bool isComplete = false;
        request(wwwResponse => {
            callback(wwwResponse);
            isComplete = true;
        }, key, param, timeOutSecond);

        // Returns to the background thread and polls every 0.1 s until the callback sets
        // isComplete; if the callback is never called, the coroutine never ends.
        yield return Ninja.JumpBack;
        while ( isComplete == false ) {
            yield return new WaitForSeconds(0.1f);
        }
    }

    // 通信開始（通常はコレを使う）
    protected void requestCore(Action<WWWResponse> callback, string url, LitJson.JsonData postJson, CacheInfo useCache, WaitOneRequestType waitOneRequestType = WaitOneRequestType.NoWait,
                               object specialDebugData = null, int timeOutSecond = TIMEOUT_SECOND) {

        var req = new Request();
        req.init(callback, url, postJson, useCache, specialDebugData, timeOutSecond);
        // Requests are queued only while another is active; when idle, even a wait-type request
        // starts at once.
        if ((waitOneRequestType != WaitOneRequestType.NoWait) && (loadComplete_ == false)) {
            switch (waitOneRequestType) {
                // FIFO appends to the queue tail; LIFO pushes to the head, so the newest queued
                // request is started next.
                case WaitOneRequestType.WaitFirstInFirstOut:
                    requestWaitTable_.AddLast(req);
                    break;
                case WaitOneRequestType.WaitLastInFirstOut:
                    requestWaitTable_.AddFirst(req);
                    break;
                default:
                    // Reached only by an undeclared value cast to WaitOneRequestType.
                    throw new System.SystemException("error");
            }
        }
        else {
            // Loads immediately and marks the loader busy, so later wait-type requests queue
            // behind this one.
            req.load(m_headers); // 送信開始するまでのGoogleとかの開始時間にもかかられてしまうのは勿体無いのでここで送信開始する
            loadComplete_ = false;
            requestTable_.Add(req);
        }
    }

    //　エラー呼び出し
    protected void showErrorDialog(ConnectionErrorPopup.ButtonCallback action) {
        // If the lookup returns null, the overload below falls back to a hard-coded generic
        // connection error message.
        DBRecord.mstErrorCode error = WebApiUtility.getMstErrorCode( ERROR_CODE_ERROR );
        showErrorDialog(error, action);
    }
    // エラー処理呼び出し
    protected void showErrorDialog(DBRecord.mstErrorCode mstErrorCode, ConnectionErrorPopup.ButtonCallback action, string appendMessage = null) {
        if (mstErrorCode == null) {
            showErrorDialog("通信エラー", "通信エラーが発生しました。\n通信環境の良いところで再度お試しください。", action, appendMessage);
        } else {
            showErrorDialog(mstErrorCode.title, mstErrorCode.text, action, appendMessage);
        }
    }

    // エラー処理呼び出し
    protected void showErrorDialog(string title, string text, ConnectionErrorPopup.ButtonCallback action, string appendMessage = null) {
        // Errorダイアログを生成
        var prefab = Resources.Load("Prefabs/General/Canvas_ErrorPopup");
        // The prefab must have a ConnectionErrorPopup component at its root, or GetComponent
        // returns null and the next call throws.
        GameObject popup = GameObject.Instantiate(prefab) as GameObject;
        popup.GetComponent<ConnectionErrorPopup>().setPopupParam(title, text, action, null);
    }

    // 選択肢Errorポップアップを作成
    protected void showSelectErrorDialog(string title, string text, ConnectionErrorPopup.ButtonCallback okButton, ConnectionErrorPopup.ButtonCallback cancelButton, string appendMessage = null) {
        // Errorダイアログを生成
        var prefab = Resources.Load("Prefabs/General/Canvas_ErrorPopup");
        GameObject popup = GameObject.Instantiate(prefab) as GameObject;
        // Same prefab as showErrorDialog, but configured with separate OK and cancel callbacks.
        popup.GetComponent<ConnectionErrorPopup>().setSelectPupupParam(title, text, okButton, cancelButton, null);
    }
}
