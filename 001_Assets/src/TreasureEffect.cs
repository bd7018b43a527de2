/*
 * Plays a treasure chest or trap animation as a short queue of SpriteStudio animations. An
 * Initialize method fills the queue with an entrance animation (fadein or shift) followed by the
 * chest or trap animation, and stores an optional callback. If no queue exists when Start runs, a
 * shift-then-get queue is used. Update waits until a child PartsRoot appears and starts the first
 * entry. Each animation end runs PlayNextAnime, which starts the next entry and fires the callback
 * once, at the start of the second animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宝箱演出
/// </summary>
public class TreasureEffect : MonoBehaviour
{
    /// <summary>
    /// 宝箱タイプ
    /// </summary>
    private static readonly string[] GetTreasureTypes =
    {
        "get_0",
        "get_1",
        "get_2",
        "get_3",
    };

    /// <summary>
    /// 罠タイプ
    /// </summary>
    private static readonly string[] OpenTrapTypes =
    {
        "open_0damage_1",

        "open_1atkdown_1",
        "open_1atkdown_2",
        "open_1atkdown_3",

        "open_2defdown_1",
        "open_2defdown_2",
        "open_2defdown_3",

        "open_3spddown_1",
        "open_3spddown_2",
        "open_3spddown_3",

        "open_4lucdown_1",
        "open_4lucdown_2",
        "open_4lucdown_3",
    };

    /// <summary>
    /// 罠のアニメdictionary
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<Quest.TrapType, String> TrapAnimeDictionary = new Dictionary<Quest.TrapType, string>
    {
        { Quest.TrapType.Damage, OpenTrapTypes[0] },
        { Quest.TrapType.AttackDown, OpenTrapTypes[1] },
        { Quest.TrapType.DefenceDown, OpenTrapTypes[4] },
        { Quest.TrapType.SpeedDown, OpenTrapTypes[7] },
        { Quest.TrapType.LuckDown, OpenTrapTypes[10] },
    };

    /// <summary>
    /// スプライトスタジオ
    /// </summary>
    private Script_SpriteStudio_PartsRoot _partsRoot;

    /// <summary>
    /// 再生予定アニメのキュー
    /// </summary>
    private Queue<string> _animeSequenceQueue;

    /// <summary>
    /// 獲得時にコールバック
    /// </summary>
    private Action _onGetCallback;

    /// <summary>
    /// 敵が落とした宝箱表示
    /// </summary>
    public void InitializeEnemyTreasureAnime(int treasureColor, Action onGetAction = null)
    {
        var treasureAnime = GetTreasureAnime(treasureColor);
        _animeSequenceQueue = new Queue<string>(new string[] { "fadein", treasureAnime });
        _onGetCallback = onGetAction;
    }

    /// <summary>
    /// 途中でエンカウントした宝箱表示
    /// </summary>
    /// <param name="treasureColor"></param>
    public void InitializeEncountTreasureAnime(int treasureColor, Action onGetAction)
    {
        var treasureAnime = GetTreasureAnime(treasureColor);
        _animeSequenceQueue = new Queue<string>(new string[] { "shift", treasureAnime });
        _onGetCallback = onGetAction;
    }

    private static string GetTreasureAnime(int treasureColor)
    {
        // Out-of-range colors fall back to the first entry: a color of 4 or -1 gives get_0, while
        // 2 gives get_2.
        if (treasureColor < 0 || GetTreasureTypes.Length <= treasureColor)
        {
            treasureColor = 0;
        }

        return GetTreasureTypes[treasureColor];
    }

    /// <summary>
    /// 宝が罠に変わる場合
    /// </summary>
    public void InitializeEncountTrapAnime(Quest.TrapType trapType, Action onGetAction)
    {
        string trapAnime = GetTrapAnime(trapType);
        _animeSequenceQueue = new Queue<string>(new[] { "shift", trapAnime });
        _onGetCallback = onGetAction;
    }

    /// <summary>
    /// トラップアニメーションを取得
    /// </summary>
    /// <param name="trapType"></param>
    /// <returns></returns>
    private static string GetTrapAnime(Quest.TrapType trapType)
    {
        // Each trap type maps to its first-level variant (indices 0, 1, 4, 7 and 10 of
        // OpenTrapTypes). A type without an entry makes the indexer throw KeyNotFoundException.
        return TrapAnimeDictionary[trapType];
    }

    private void Start()
    {
        // Places the effect 160 units left of its parent's origin, at unit scale.
        transform.localPosition = new Vector3(-1 * 160, 0, 0);
        transform.localScale = Vector3.one;

        // Null only when no Initialize method ran first; the default queue still starts with
        // shift.
        if (_animeSequenceQueue == null)
        {
            _animeSequenceQueue = new Queue<string>(new[] { "shift", "get" });
        }
    }

    private void Update()
    {
        if (_partsRoot == null)
        {
            // The SpriteStudio root may appear after this component starts, so it is searched for
            // every frame until found. The first queued animation starts once, on the frame the
            // root is found.
            _partsRoot = GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
            if (_partsRoot != null)
            {
                AnimationPlay(_animeSequenceQueue.Dequeue());
            }
        }
    }

    private void AnimationPlay(string animeName)
    {
        // The end handler is assigned before each play, so every finished animation chains into
        // PlayNextAnime.
        _partsRoot.FunctionPlayEnd = PlayNextAnime;
        _partsRoot.HideSetForce(false, false, false);

        // 1 is the value SdCharaEffect passes for non-looping motions, so each queue entry ends
        // and triggers the next one.
        if (!_partsRoot.AnimationPlay(
            _partsRoot.AnimationGetIndexNo(animeName),
            1,
            -1,
            0.0f,
            Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
            String.Empty,
            System.Int32.MinValue,
            String.Empty,
            System.Int32.MaxValue))
        {
        }
    }

    private bool PlayNextAnime(GameObject contGameObject)
    {
        // Once the queue is drained, it returns false and starts nothing further.
        if (_animeSequenceQueue.Count <= 0)
        {
            return false;
        }

        // Example: an enemy chest queue of fadein, get_2 plays fadein first; when fadein ends,
        // this starts get_2 and fires the callback.
        AnimationPlay(_animeSequenceQueue.Dequeue());

        //コールバック用のイベント
        if (_onGetCallback != null)
        {
            // The callback is cleared before the call, so it fires once, and any callback the
            // handler installs through an Initialize method is kept.
            var callback = _onGetCallback;
            _onGetCallback = null;
            callback();
        }

        return true;
    }
}
