/*
 * Downloads asset bundles by key, builds their URLs from a configured root, and returns results
 * through callbacks. Work either runs as a coroutine on a caller-supplied MonoBehaviour or goes
 * into a queue of enumerators that Update steps once per call. The audio and image helpers turn a
 * category and name into a key, fetch that bundle, load one named asset asynchronously, then
 * unload the bundle while keeping the asset. Face textures are loaded from one bundle into a
 * three-level cache keyed by character, size and expression, and getFaceTexture reads that cache
 * back. A failed download shows an error dialog first, and only then passes null or zero to the
 * caller.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed partial class AssetLoader : SimpleLoader
{
    /// <summary>
    /// The single shared instance, created lazily by GI under padlock_.
    /// </summary>
    private static AssetLoader instance_;
    private static readonly object padlock_ = new object();
    /// <summary>
    /// Error number passed to WebApiUtility.getMstErrorCode by showDownloadErrorPopup, so each
    /// download error dialog in this class shows the same master record.
    /// </summary>
    private static readonly int A_ERROR_RESOURCE_DOWNLOAD = 200001; // ダウンロード失敗エラー番号

    /// <summary>
    /// Thrown when a deserializing request gets a null bundle. It keeps the original key and asset
    /// name and also appends them to the base message. For example, message "m", key "audio/se" and
    /// name "click" give "m| originalKey=audio/se, dataName=click".
    /// </summary>
    public sealed class AssetLoaderException : SimpleLoader.SimpleLoaderException
    {
        private string originalKey_ = string.Empty;
        private string dataName_ = string.Empty;

        public AssetLoaderException(string originalKey, string hashUrl, string dataName, string message, System.Exception inner = null) :
            base(hashUrl, message + "| originalKey=" + originalKey + ", dataName=" + dataName, inner)
        {
            originalKey_ = originalKey;
            dataName_ = dataName;
        }
    }

    /// <summary>
    /// Tracks the LoadCache run: First before any run, Loading while one is in progress, Ready when
    /// isReadyToUse should report true. LoadCache refuses to start while the state is Loading.
    /// </summary>
    private enum AssetBundleCacheState
    {
        First,
        Loading,
        Ready
    }

    /// <summary>
    /// Names one face texture to cache: a character, an image size and an expression.
    /// LoadFaceTextureCacheCoroutine builds the asset name from these values and stores the result
    /// under the same three keys.
    /// </summary>
    public class FaceTextureElement
    {
        /// <summary>
        /// 表情の種類
        /// </summary>
        public enum Expression
        {
            /// <summary>
            /// The numeric value becomes the four-digit suffix of Large and Medium face asset
            /// names; for example, Joy (2) gives "0002". Normal is also getFaceTexture's default.
            /// </summary>
            Normal = 1,
            Joy = 2,
            Anger = 3,
            Sorrow = 4,
            Amazement = 5,
            Shy = 6,
            Puzzled = 7,
            Despise = 8,
            Superiority = 9,
            Cry = 10
        }

        /// <summary>
        /// 表情画像の種類
        /// </summary>
        public enum Size
        {
            /// <summary>
            /// Large, Medium and Small are 1, 2 and 3, and they choose the name prefix face, facem
            /// or faces. A Small face has one image shared by all expressions.
            /// </summary>
            Large = 1,
            Medium,
            Small
        }

        public long charaInfoId { get; private set; }
        public Size size { get; private set; }
        public Expression expression { get; private set; }

        public FaceTextureElement(long charaInfoId, Size size, Expression expression)
        {
            this.charaInfoId = charaInfoId;
            this.size = size;
            this.expression = expression;
        }
    }

    /// <summary>
    /// Get instance
    /// </summary>
    /// <returns>instance</returns>
    public static AssetLoader GI()
    {
        // Double-checked locking: the unlocked test skips the lock once the instance exists. The
        // second test inside the lock stops two threads that both saw null from creating two
        // instances.
        if (instance_ == null)
        {
            lock (padlock_)
            {
                if (instance_ == null)
                {
                    instance_ = new AssetLoader();
                }
                return instance_;
            }
        }
        return instance_;
    }

    /// <summary>
    /// Update 
    /// </summary>
    public override void Update()
    {
        // The base update runs first; after that, each queued enumerator is advanced by one step.
        base.Update();

        // Unfinished enumerators are collected into a fresh list that replaces the field
        // afterwards, so finished ones drop out without removing items from the list being walked.
        List<IEnumerator> nextLoadObjectInBundleList = new List<IEnumerator>();

        // Count is read again on each pass. An enumerator queued while another is being stepped is
        // therefore stepped in this same call and carried into the next list if it is unfinished.
        // A yielded value is not waited on here: a queued coroutine advances one step per Update
        // call whatever it yielded.
        for (int i = 0; i < loadObjectInBundleList_.Count; ++i)
        {
            IEnumerator obj = loadObjectInBundleList_[i];

            // MoveNext returns false once the enumerator has run to its end, including after a
            // yield break, and such an enumerator is not kept.
            if (obj.MoveNext())
            {
                //次回も処理を継続
                nextLoadObjectInBundleList.Add(obj);
            }
        }

        //ロード中リストを更新
        loadObjectInBundleList_ = nextLoadObjectInBundleList;
    }

    // リソースキャッシュロード管理
    private AssetBundleCacheState assetBundleCacheState_;
    // 顔画像キャッシュ
    private Dictionary<long, Dictionary<FaceTextureElement.Size, Dictionary<FaceTextureElement.Expression, UnityEngine.Texture2D>>> faceTextureCache_;
    // キャラ本体画像キャッシュ
    private Dictionary<long, Dictionary<long, UnityEngine.Texture2D>> charaBodyTextureCache_;

    /// <summary>
    /// リソースキャッシュロード完了定義取得
    /// </summary>
    public bool isReadyToUse
    {
        // True only in the Ready state; First and Loading both read as false.
        get { return assetBundleCacheState_ == AssetBundleCacheState.Ready; }
    }

    /// <summary>
    /// 効果音の取得
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="useCoroutine">MonoBehaviour</param>
    /// <returns>ロード用ハンドル(コルーチンが作成されたときのみ)</returns>
    public Coroutine requestSe(System.Action<AssetBundle> callback, MonoBehaviour useCoroutine = null)
    {
        // Passes the whole bundle for key "audio/se" rather than one clip, so loading assets from
        // it is left to the callback.
        return request(callback, "audio/se", useCoroutine);
    }

    /// <summary>
    /// 効果音取得とデシリアライズ実行
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="name">名称</param>
    /// <param name="useCoroutine">MonoBehaviour</param>
    /// <returns>ロード用ハンドル(一緒に処理を行ったときのみ)</returns>
    public Coroutine requestSeAndDeserialize(System.Action<AudioClip> callback, string name, MonoBehaviour useCoroutine = null)
    {
        // Loads the clip named name from the shared "audio/se" bundle. The bundle is then unloaded
        // with Unload(false), which keeps the clip.
        return requestAndDeserialize<AudioClip>(callback, "audio/se", name, useCoroutine);
    }

    /// <summary>
    /// ジングルの取得
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="useCoroutine">MonoBehaviour</param>
    /// <returns>ロード用ハンドル(コルーチンが作成されたときのみ)</returns>
    public Coroutine requestJingle(System.Action<AssetBundle> callback, MonoBehaviour useCoroutine = null)
    {
        // Like requestSe, this hands over the whole "audio/jingle" bundle.
        return request(callback, "audio/jingle", useCoroutine);
    }

    /// <summary>
    /// ジングル取得とデシリアライズ実行
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="name">名称</param>
    /// <param name="useCoroutine">MonoBehaviour</param>
    /// <returns>ロード用ハンドル(一緒に処理を行ったときのみ)</returns>
    public Coroutine requestJingleAndDeserialize(System.Action<AudioClip> callback, string name, MonoBehaviour useCoroutine = null)
    {
        return requestAndDeserialize(callback, "audio/jingle", name, useCoroutine);
    }

    /// <summary>
    /// BgmClip取得とデシリアライズ実行
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="name">名称</param>
    /// <param name="useCoroutine">MonoBehaviour</param>
    /// <returns>ロード用ハンドル(一緒に処理を行ったときのみ)</returns>
    public Coroutine requestBgmAndDeserialize(System.Action<AudioClip> callback, string name, MonoBehaviour useCoroutine = null)
    {
        // Each BGM track has its own bundle: name "title" gives key "audio/bgm/title", and the
        // asset "title" is loaded from it.
        return requestAndDeserialize(callback, "audio/bgm/" + name, name, useCoroutine);
    }

    /// <summary>
    /// VoiceClip取得とデシリアライズ実行
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="category">カテゴリ</param>
    /// <param name="name">名称</param>
    /// <param name="useCoroutine">MonoBehaviour</param>
    /// <returns>ロード用ハンドル(一緒に処理を行ったときのみ)</returns>
    public Coroutine requestVoiceAndDeserialize(System.Action<AudioClip> callback, string category, string name, MonoBehaviour useCoroutine = null)
    {
        // Both category and name go into the key, but only name is the asset loaded from that
        // bundle. For example, category "c1" and name "v01" give key "audio/voice/c1/v01" and
        // asset "v01".
        return requestAndDeserialize(callback, "audio/voice/" + category + "/" + name, name, useCoroutine);
    }

    /// <summary>
    /// Same pattern for images: the key is "image/" + category + "/" + name, and the asset called
    /// name is loaded as a Texture2D.
    /// </summary>
    public Coroutine requestTextureAndDeserialize(System.Action<Texture2D> callback, string category, string name, MonoBehaviour useCoroutine = null) {
        return requestAndDeserialize(callback, "image/" + category + "/" + name, name, useCoroutine);
    }

    /// <summary>
    /// 画像を取得
    /// </summary>
    /// <param name="charaInfoId">キャラクターID</param>
    /// <param name="size">取得する顔画像のサイズ</param>
    /// <param name="expression">取得する表情</param>
    /// <returns>キャラクター顔画像</returns>
    public UnityEngine.Texture2D getFaceTexture(long charaInfoId, FaceTextureElement.Size size, FaceTextureElement.Expression expression = FaceTextureElement.Expression.Normal)
    {
        // Reads the cache only and never downloads. The character, size and expression must
        // already be cached by cacheFaceTexture, or a dictionary indexer throws
        // KeyNotFoundException. For a Small face, every expression returns the same texture.
        return faceTextureCache_[charaInfoId][size][expression];
    }

    /// <summary>
    /// 指定されたキャラクターの顔画像のキャッシュを行う
    /// (指定されたキャラクターの指定された表情のみ)
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="faceTextureElementList">キャッシュする顔画像</param>
    /// <param name="useCoroutine">MonoBehaviour</param>
    /// <returns>Coroutine</returns>
    public Coroutine cacheFaceTexture(Action callback, IEnumerable<FaceTextureElement> faceTextureElementList, MonoBehaviour useCoroutine = null)
    {
        // Without a MonoBehaviour, the load is queued for Update and null is returned. With one,
        // the load runs as a Unity coroutine on that object and its handle is returned.
        if (useCoroutine == null)
        {
            loadObjectInBundleList_.Add(LoadFaceTextureCacheCoroutine(callback, faceTextureElementList));
            return null;
        }
        else
        {
            return useCoroutine.StartCoroutine(LoadFaceTextureCacheCoroutine(callback, faceTextureElementList));
        }
    }

    public UnityEngine.Texture2D getCharaBodyTexture(long charaInfoId, long jobInfoId)
    {
        // Reads the body texture cache by character ID and job ID. Like getFaceTexture, it does no
        // loading, and a missing key throws KeyNotFoundException.
        return charaBodyTextureCache_[charaInfoId][jobInfoId];
    }

    /// <summary>
    /// リソースキャッシュ
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="useCoroutine">MonoBehaviour</param>
    /// <returns>ロード用ハンドル(コルーチンが作成されたときのみ)</returns>
    public Coroutine LoadCache(System.Action callback, MonoBehaviour useCoroutine = null)
    {
        // Only the First or Ready state may start a load. A call made while Loading returns null,
        // and this call neither queues nor starts anything with its callback.
        if (assetBundleCacheState_ != AssetBundleCacheState.First && assetBundleCacheState_ != AssetBundleCacheState.Ready)
        {
            return null;
        }

        // The state changes before the coroutine starts, so a repeated call made before this load
        // finishes is refused.
        assetBundleCacheState_ = AssetBundleCacheState.Loading;

        if (useCoroutine == null)
        {
            loadObjectInBundleList_.Add(LoadCacheCoroutine(callback));
            return null;
        }
        else
        {
            return useCoroutine.StartCoroutine(LoadCacheCoroutine(callback));
        }
    }

    /// <summary>
    /// 指定したキャラクターの顔画像のキャッシュを行う
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="faceTextureElementList">キャッシュする顔画像</param>
    /// <returns>Coroutine</returns>
    private IEnumerator LoadFaceTextureCacheCoroutine(Action callback, IEnumerable<FaceTextureElement> faceTextureElementList)
    {
        // received is tracked separately from assetBundle because a failed download delivers null;
        // a loop waiting on assetBundle alone would never end.
        AssetBundle assetBundle = null;
        bool received = false;
        // Fetches the single face bundle "image/face" with no MonoBehaviour. The delegate only
        // records the result, and the loop below polls it once per step.
        request(delegate (AssetBundle bundle)
        {
            assetBundle = bundle;
            received = true;
        }, "image/face", null);

        while (!received)
        {
            yield return null;
        }

        // On a failed download the caller's callback still runs, but nothing is added to the
        // cache, so a later getFaceTexture for these faces throws.
        if (assetBundle == null)
        {
            if (callback != null)
            {
                callback();
            }
            yield break;
        }

        // An element is skipped when its character, size and expression are already cached, and
        // the nested dictionaries are created on first use. A duplicate element in the list is
        // skipped the same way, because the first copy's texture is stored before the second is
        // reached.
        foreach (FaceTextureElement faceTextureElement in faceTextureElementList)
        {
            //すでにキャッシュしてたらスキップ
            if (!faceTextureCache_.ContainsKey(faceTextureElement.charaInfoId))
            {
                faceTextureCache_.Add(faceTextureElement.charaInfoId, new Dictionary<FaceTextureElement.Size, Dictionary<FaceTextureElement.Expression, UnityEngine.Texture2D>> { });
            }

            if (!faceTextureCache_[faceTextureElement.charaInfoId].ContainsKey(faceTextureElement.size))
            {
                faceTextureCache_[faceTextureElement.charaInfoId].Add(faceTextureElement.size, new Dictionary<FaceTextureElement.Expression, UnityEngine.Texture2D> { });
            }
            else
            {
                if (faceTextureCache_[faceTextureElement.charaInfoId][faceTextureElement.size].ContainsKey(faceTextureElement.expression))
                {
                    continue;
                }
            }

            // Looks up the character master record only for its identifier, which forms the middle
            // of the asset name.
            DBRecord.CharaInfo charaInfo = WebApi.GI().masterTable.charaInfos[faceTextureElement.charaInfoId];

            string prefix = null;
            // A Size value outside Large, Medium and Small, which only a cast can produce, throws
            // ArgumentException.
            switch (faceTextureElement.size)
            {
                case FaceTextureElement.Size.Large:
                    prefix = "face";
                    break;
                case FaceTextureElement.Size.Medium:
                    prefix = "facem";
                    break;
                case FaceTextureElement.Size.Small:
                    prefix = "faces";
                    break;
                default:
                    throw new ArgumentException("error");
            }

            string name;
            // Example with identifier "abc": Medium with Joy gives "facem_abc_0002", and Large
            // with Normal gives "face_abc_0001". Small always gives "faces_abc_0001", whatever
            // expression was asked for.
            if (faceTextureElement.size == FaceTextureElement.Size.Small)
            {
                name = prefix + "_" + charaInfo.identifier + "_" + 1.ToString("0000");
            }
            else
            {
                name = prefix + "_" + charaInfo.identifier + "_" + ((int)faceTextureElement.expression).ToString("0000");
            }

            // Yielding the AssetBundleRequest makes a Unity coroutine resume after the load
            // finishes. In the queued path, Update only steps past it.
            AssetBundleRequest assetReq = assetBundle.LoadAsync(name, typeof(UnityEngine.Texture2D));
            
            yield return assetReq;

            //FaceSmallはすべての表情に適用
            if (faceTextureElement.size == FaceTextureElement.Size.Small)
            {
                //表情列挙型を取得
                var faceTextureExpressionList = (FaceTextureElement.Expression[])Enum.GetValues(typeof(FaceTextureElement.Expression));
                //列挙型をすべてキャッシュ
                foreach (var expression in faceTextureExpressionList)
                {
                    // A Small face has one image, so the same texture is stored under every
                    // Expression value. Any later Small request for this character then hits the
                    // skip check above instead of loading again.
                    faceTextureCache_[faceTextureElement.charaInfoId][faceTextureElement.size].Add(expression, (UnityEngine.Texture2D)assetReq.asset);
                }
            }
            else
            {
                // The asset is cast to Texture2D and stored under the requested expression only.
                faceTextureCache_[faceTextureElement.charaInfoId][faceTextureElement.size].Add(faceTextureElement.expression, (UnityEngine.Texture2D)assetReq.asset);
            }
        }

        // Unload(false) frees the bundle but keeps the textures already loaded from it, which the
        // cache still references. It runs only after every element has been processed.
        assetBundle.Unload(false);

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// AssetBundleCrcの取得
    /// </summary>
    /// <param name="callback">crcを引数にとる</param>
    /// <param name="key">ダウンロードURLに使用されるキー</param>
    public void requestCrc(Action<uint> callback, string key)
    {
        // Always queued for Update; this method has no MonoBehaviour option.
        loadObjectInBundleList_.Add(requestCrcCoroutine(callback, key));
    }

    /// <summary>
    /// AssetBundleCrcの取得
    /// </summary>
    /// <param name="callback">crcを引数にとる</param>
    /// <param name="key">ダウンロードURLに使用されるキー</param>
    /// <returns>ロードコルーチン</returns>
    private IEnumerator requestCrcCoroutine(Action<uint> callback, string key)
    {
        string hashName;
        string assetUrl;
        string versionUrl;
        // Only versionUrl is used here: the key's asset URL with ".crc" appended.
        getNativeUrlFromKey(key, out hashName, out assetUrl, out versionUrl);

        //jsonのダウンロードURLにソーシャルキー付与
        if (WebApi.GI().socialKey != null)
        {
            // Adds the social key as a query string only when WebApi has one; for example,
            // ".../audio/se.crc" becomes ".../audio/se.crc?social_key=K".
            versionUrl += "?social_key="
                 + WebApi.GI().socialKey;
        }

        // The response is handled inside the delegate, which requestCore receives with
        // WaitFirstInFirstOut and a 120-second timeout. The enumerator yields once and ends, so
        // its finishing says nothing about whether the response has arrived.
        requestCore(delegate (WWWResponse wwwResponse)
        {
            string errorUrl = versionUrl;
            uint crc = 0;

            try
            {
                string str = null;

                if (wwwResponse.www != null)
                {
                    str = wwwResponse.www.text;
                }
                else
                {
                    // A missing response shows the download error dialog, and 0 is passed to the
                    // callback only from the dialog's own callback.
                    showDownloadErrorPopup(delegate ()
                    {
                        callback(0);
                    }, versionUrl);
                    return;
                }

                // The body must be an unsigned 32-bit decimal number. Text that does not parse, is
                // negative or exceeds uint.MaxValue throws, and it takes the same dialog-then-0
                // path.
                crc = System.Convert.ToUInt32(str);
            }
            catch (System.Exception)
            {
                showDownloadErrorPopup(delegate ()
                {
                    callback(0);
                }, errorUrl);
                return;
            }

            // Called outside the try block, so an exception from the caller's callback is not
            // turned into a download error dialog.
            callback(crc);
        }, versionUrl, null, null, WaitOneRequestType.WaitFirstInFirstOut, null, 120);
        yield return null;
    }

    /// <summary>
    /// AssetBundleのキャッシュを取得、存在しなければダウンロード
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="key">ダウンロードURLに使用されるキー</param>
    /// <param name="crc">キャッシュ識別子(小さい場合省略可能)</param>
    public void requestCacheOrDownloadCoroutine(Action<AssetBundle> callback, string key, uint crc = 0)
    {
        string hashName;
        string assetUrl;
        string versionUrl;
        // Returns at once; the bundle arrives later through callback.
        getNativeUrlFromKey(key, out hashName, out assetUrl, out versionUrl);

        //assetのダウンロードURLにソーシャルキー付与
        if (WebApi.GI().socialKey != null)
        {
            assetUrl += "?social_key="
                 + WebApi.GI().socialKey;
            versionUrl += "?social_key="
                 + WebApi.GI().socialKey;
        }

        // Built from the raw key, not the URL, so it never includes the social key; for example,
        // key "audio/se" gives "originalKey=audio/se".
        string cacheKey = "originalKey=" + key; // originalKeyを付加

        // The caller's crc and version 0 go to requestCore in CacheInfo, whereas the overridden
        // request below always sends crc 0.
        CacheInfo info = new CacheInfo();
        info.crc = crc;
        info.version = 0;

        // Uses NoWait, while the other requests in this class are queued first-in first-out.
        requestCore(delegate (WWWResponse wwwResponse)
        {
            try
            {
                // A missing response and a response without a bundle both show the dialog, and
                // callback gets null from the dialog's callback.
                if (wwwResponse.www == null || wwwResponse.www.assetBundle == null)
                {
                    showDownloadErrorPopup(delegate ()
                    {
                        callback(null);
                    }, assetUrl);
                    return;
                }

                callback(wwwResponse.www.assetBundle);
            }
            catch (System.Exception)
            {
                // Any exception here, including one thrown by the caller's callback, shows the
                // dialog with an empty callback, so the caller is not called back on this path.
                showDownloadErrorPopup(delegate ()
                {
                }, assetUrl);
            }
        }, assetUrl, null, info, WaitOneRequestType.NoWait, cacheKey, 120);
    }

    /// <summary>
    /// AssetBundleを取得して、デシリアライズを行う
    /// </summary>
    /// <typeparam name="T">取得するデータの型</typeparam>
    /// <param name="callback">コールバック</param>
    /// <param name="key">ダウンロードURLに使用されるキー</param>
    /// <param name="name">使用されるオブジェクトの名称</param>
    /// <param name="useCoroutine">MonoBehaviour</param>
    /// <returns>ロード用ハンドル(コルーチンが作成されたときのみ)</returns>
    private Coroutine requestAndDeserialize<T>(Action<T> callback, string key, string name, MonoBehaviour useCoroutine) where T : UnityEngine.Object
    {
        // UnityEngine.Object's bool conversion is false for null and for a destroyed object, so
        // both cases fall back to queuing for Update and returning null.
        if (useCoroutine)
        {
            return useCoroutine.StartCoroutine(requestAndDeserializeCoroutine(callback, key, name, useCoroutine));
        }

        loadObjectInBundleList_.Add(requestAndDeserializeCoroutine(callback, key, name, useCoroutine));

        return null;
    }

    /// <summary>
    /// Shared by every requestAndDeserializeCoroutine. While one coroutine holds it, the others
    /// wait at their first loop, so deserializing downloads and loads run one at a time.
    /// </summary>
    private bool DeserializeStopper = false;
        /// <summary>
    /// AssetBundleを取得して、デシリアライズを行う
    /// </summary>
    /// <typeparam name="T">取得するデータの型</typeparam>
    /// <param name="callback">コールバック</param>
    /// <param name="key">ダウンロードURLに使用されるキー</param>
    /// <param name="name">使用されるオブジェクトの名称</param>
    /// <param name="useCoroutine">MonoBehaviour</param>
    /// <returns>コルーチン</returns>
    private IEnumerator requestAndDeserializeCoroutine<T>(Action<T> callback, string key, string name, MonoBehaviour useCoroutine) where T : UnityEngine.Object
    {
        // Waits one step at a time until no other deserializing load holds the flag, then takes
        // it. Each exit below clears the flag again.
        while (DeserializeStopper)
        {
            yield return null;
        }

        DeserializeStopper = true;

        AssetBundle bundle = null;
        bool failed = false;
        request(delegate (AssetBundle ret) 
        {
            if (ret == null) 
            {
                // failed is set before the throw so that the wait loop below ends even though the
                // exception leaves this delegate. The exception carries the key, the asset URL
                // built from it and the asset name.
                failed = true;
                string hashName;
                string originalUrl;
                string versionUrl;
                getNativeUrlFromKey(key, out hashName, out originalUrl, out versionUrl);
                throw new AssetLoaderException(key, originalUrl, name, "取得失敗 : アセットバンドルがnull");
            }
                
            bundle = ret;
        }, key, null);

        // Polls once per step until the delegate has stored a bundle or marked a failure.
        while(bundle == null && !failed)
        {
            yield return null;
        }

        // On failure the flag is released and the caller's callback is not invoked.
        if (bundle == null)
        {
            DeserializeStopper = false;
            yield break;
        }

        // Loads the single asset called name as type T.
        AssetBundleRequest assetReq = bundle.LoadAsync(name, typeof(T));
        yield return assetReq;

        // The callback runs before Unload(false), which keeps the loaded asset, so the caller may
        // hold on to it afterwards.
        callback((T) assetReq.asset);
        bundle.Unload(false);

        DeserializeStopper = false;
        yield break;
    }

    /// <summary>
    /// キー→取得名、アセットURL、CRCのURL
    /// </summary>
    /// <param name="key">URLに変換するキー</param>
    private void getNativeUrlFromKey(string key, out string hashName, out string assetUrl, out string versionUrl)
    {
        // Only the directory part is lowercased; the file name keeps its case. Key
        // "Audio/BGM/Title" gives hashName "audio/bgm/Title", assetUrl root + "/audio/bgm/Title",
        // and versionUrl that URL plus ".crc". A key with no slash gives index -1, an empty
        // directory and the whole key as the file name.
        int lastSlashIndex = key.LastIndexOf("/");
        string directory = key.Substring(0, lastSlashIndex + 1).ToLower();
        string fileName = key.Substring(lastSlashIndex + 1);

        hashName = directory + fileName;
        assetUrl = Singleton<Config>.GI().getAssetUrlRoot() + "/" + hashName;
        versionUrl = assetUrl + ".crc";
    }

    /// <summary>
    /// AssetBundleを取得して、コールバックを呼び出す
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="key">ダウンロードURLに使用されるキー</param>
    /// <param name="useCoroutine">MonoBehaviour</param>
    /// <param name="timeOutSecond">タイムアウト(秒)</param>
    /// <returns>ロード用ハンドル(コルーチンが作成されたときのみ)</returns>
    private Coroutine request(System.Action<AssetBundle> callback, string key, MonoBehaviour useCoroutine, int timeOutSecond = 120)
    {
        // Turns a bundle callback into the WWWResponse callback of the base request overload,
        // passing no JSON parameter, the optional MonoBehaviour and the timeout.
        return request(delegate (WWWResponse wwwResponse)
        {
            // The connecting indicator is removed before the result is checked, so it goes away on
            // both success and failure.
            SceneDirectionManager.destroyConnectDirection();
            // A response with no bundle shows the download error dialog naming the key, and the
            // callback gets null only after the dialog's callback runs.
            if (wwwResponse.www.assetBundle == null)
            {
                showDownloadErrorPopup(delegate ()
                {
                    callback(null);
                }, key);
                return;
            }

            callback(wwwResponse.www.assetBundle);
        }, key, (JsonData)null, useCoroutine, timeOutSecond);
    }

    /// <summary>
    /// リソースを取得して、コールバックを呼び出す
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="key">ダウンロードURLに使用されるキー</param>
    /// <param name="param">獲得条件(不要の場合は省略可能)</param>
    /// <param name="timeOutSecond">タイムアウト(秒)</param>
    protected override void request(System.Action<WWWResponse> callback, string key, JsonData param, int timeOutSecond = 120)
    {
        string hashName;
        string assetUrl;
        string versionUrl;
        // Builds the asset URL from the key, adds the social key when present, and sends crc 0 and
        // version 0 through the first-in first-out queue with cacheKey "originalKey=" + key.
        getNativeUrlFromKey(key, out hashName, out assetUrl, out versionUrl);

        //アセットバンドルのダウンロードURLにソーシャルキー付与
        if (WebApi.GI().socialKey != null)
        {
            assetUrl += "?social_key="
                 + WebApi.GI().socialKey;
            versionUrl += "?social_key="
                 + WebApi.GI().socialKey;
        }

        string cacheKey = "originalKey=" + key; // originalKeyを付加

        CacheInfo info = new CacheInfo();
        info.crc = 0;
        info.version = 0;

        requestCore(callback, assetUrl, null, info, WaitOneRequestType.WaitFirstInFirstOut, cacheKey, 120);
    }

    // リソースが読み込めなかったときのダイアログを表示する
    private void showDownloadErrorPopup(System.Action callback, string appendMessage = null) {
        // Shows the master error record for the download error number with appendMessage (a URL or
        // key) added. Everything after a failure waits on the dialog's callback.
        DBRecord.mstErrorCode errorCode = WebApiUtility.getMstErrorCode(A_ERROR_RESOURCE_DOWNLOAD);
        showErrorDialog(errorCode, delegate () {
            callback();
        }, appendMessage);
    }

    /// <summary>
    /// Private, so instances come only from GI.
    /// </summary>
    private AssetLoader()
    {
    }

    /// <summary>
    /// AssetBundleからObjectをロードするための関数郡
    /// </summary>
    private List<IEnumerator> loadObjectInBundleList_ = new List<IEnumerator>();
}
