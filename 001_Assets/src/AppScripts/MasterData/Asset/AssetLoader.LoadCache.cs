using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed partial class AssetLoader
{
    /// <summary>
    /// リソースキャッシュのロード
    /// 顔画像・キャラ本体画像のキャッシュ領域を用意し、キャラ本体画像(全キャラ×全ジョブ)を読み込む
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <returns>ロードコルーチン</returns>
    private IEnumerator LoadCacheCoroutine(Action callback)
    {
        if (faceTextureCache_ == null)
        {
            faceTextureCache_ = new Dictionary<long, Dictionary<FaceTextureElement.Size, Dictionary<FaceTextureElement.Expression, UnityEngine.Texture2D>>>();
        }
        if (charaBodyTextureCache_ == null)
        {
            charaBodyTextureCache_ = new Dictionary<long, Dictionary<long, UnityEngine.Texture2D>>();
        }

        AssetBundle assetBundle = null;
        bool requestDone = false;
        request(delegate (AssetBundle bundle)
        {
            assetBundle = bundle;
            requestDone = true;
        }, "image/body", null);

        while (!requestDone)
        {
            yield return null;
        }

        if (assetBundle == null)
        {
            assetBundleCacheState_ = AssetBundleCacheState.Ready;
            if (callback != null)
            {
                callback();
            }
            yield break;
        }

        foreach (DBRecord.CharaInfo charaInfo in WebApi.GI().masterTable.charaInfos.Values)
        {
            if (!charaBodyTextureCache_.ContainsKey(charaInfo.id))
            {
                charaBodyTextureCache_.Add(charaInfo.id, new Dictionary<long, UnityEngine.Texture2D>());
            }

            foreach (DBRecord.JobInfo jobInfo in WebApi.GI().masterTable.jobInfos.Values)
            {
                //すでにキャッシュしてたらスキップ
                if (charaBodyTextureCache_[charaInfo.id].ContainsKey(jobInfo.id))
                {
                    continue;
                }

                string name = "body_" + charaInfo.imageId + "_" + jobInfo.id.ToString("0000");

                AssetBundleRequest assetReq = assetBundle.LoadAsync(name, typeof(UnityEngine.Texture2D));

                yield return assetReq;

                charaBodyTextureCache_[charaInfo.id].Add(jobInfo.id, (UnityEngine.Texture2D)assetReq.asset);
            }
        }

        assetBundle.Unload(false);

        assetBundleCacheState_ = AssetBundleCacheState.Ready;

        if (callback != null)
        {
            callback();
        }
    }
}
