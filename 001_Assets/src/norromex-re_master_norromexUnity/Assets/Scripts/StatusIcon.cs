/*
 * Shows a character's active buffs and debuffs one icon at a time on a RawImage. Initialize stores
 * a function that returns the current BuffIconArgs, and each UpdateIcons call rebuilds the texture
 * list from it. Each icon is chosen by stat, sign and size of the rate. When icons appear, the
 * object is activated and its StatusIcon animation starts from the first icon. ChangeNextIcon
 * steps the shown index around the list, and an empty list stops the animation and hides the
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class StatusIcon : MonoBehaviour
{
    /// <summary>
    /// Inspector-set textures; each array holds three strength levels, indexed by the level that
    /// GetIconImage computes.
    /// </summary>
    [Serializable]
    private class IconResources
    {
        [SerializeField]
        internal Texture OtherEffectIcon;

        [SerializeField]
        internal Texture[] AttackUpIcons = new Texture[3];

        [SerializeField]
        internal Texture[] AttackDownIcons = new Texture[3];

        [SerializeField]
        internal Texture[] DefenseUpIcons = new Texture[3];

        [SerializeField]
        internal Texture[] DefenseDownIcons = new Texture[3];

        [SerializeField]
        internal Texture[] SpeedUpIcons = new Texture[3];

        [SerializeField]
        internal Texture[] SpeedDownIcons = new Texture[3];

        [SerializeField]
        internal Texture[] SearchUpIcons = new Texture[3];

        [SerializeField]
        internal Texture[] SearchDownIcons = new Texture[3];
    }

    [SerializeField]
    private IconResources _iconResources;

    /// <summary>
    /// ステータスアイコン
    /// </summary>
    private RawImage _rawImage;

    /// <summary>
    /// アニメーション
    /// </summary>
    private Animation _animation;

    /// <summary>
    /// バフステータス更新関数
    /// </summary>
    private Func<BuffIconArgs[]> _getBuffStatusFunc;

    /// <summary>
    /// アイコンテクスチャ
    /// </summary>
    private readonly List<Texture> _iconTextures = new List<Texture>();

    /// <summary>
    /// 現在表示中のアイコンINDEX
    /// </summary>
    private int _showIconIndex;

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        _rawImage = GetComponent<RawImage>();
        // Animation component on the same object, which UpdateIcons plays and stops.
        _animation = GetComponent<Animation>();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(Func<BuffIconArgs[]> getBuffStatusFunc)
    {
        _getBuffStatusFunc = getBuffStatusFunc;
        // Builds the icons immediately from the new provider.
        UpdateIcons();
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset()
    {
        // After Reset, UpdateIcons only empties the list until Initialize supplies a provider
        // again.
        _getBuffStatusFunc = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// アイコン更新
    /// </summary>
    public void UpdateIcons()
    {
        // Cleared first, so with no provider the list is empty and the method returns without
        // changing what is shown.
        _iconTextures.Clear();

        if (_getBuffStatusFunc == null)
        {
            return;
        }

        var buffIconArgsList = _getBuffStatusFunc();
        // One texture per entry, in the provider's order; two entries of the same type give two
        // icons.
        foreach (var buffIconArgs in buffIconArgsList)
        {
            _iconTextures.Add(GetIconImage(buffIconArgs.Type, buffIconArgs.Rate));
        }

        if (_iconTextures.Any())
        {
            // Only a hidden object is restarted, so refreshes while visible keep the current index
            // and animation.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                _showIconIndex = 0;
                _animation.Play("StatusIcon");
            }

            // If the list shrank, the index moves to the last icon: showing index 3 with two icons
            // left shows index 1.
            if (_iconTextures.Count <= _showIconIndex)
            {
                _showIconIndex = _iconTextures.Count - 1;
            }
            _rawImage.texture = _iconTextures[_showIconIndex];
        }
        else
        {
            _animation.Stop();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// アイコンのテクスチャを取得
    /// </summary>
    /// <param name="buffIconType"></param>
    /// <param name="rate"></param>
    /// <returns></returns>
    private Texture GetIconImage(BuffIconType buffIconType, float rate)
    {
        // The level uses the size of the rate: 0.15 gives 0, -0.3 gives 1, and 0.5 or more gives
        // 2.
        var nonSignedRate = Mathf.Abs(rate);
        var level = 0;
        if (nonSignedRate < 0.2f)
        {
            level = 0;
        }
        else if (nonSignedRate < 0.5f)
        {
            level = 1;
        }
        else
        {
            level = 2;
        }

        switch (buffIconType)
        {
            case BuffIconType.Attack:
                // A rate of zero or more picks the Up icon, so 0 shows the weakest Up icon. An
                // Attack rate of -0.6 gives AttackDownIcons[2].
                return 0.0f <= rate 
                    ? _iconResources.AttackUpIcons[level] 
                    : _iconResources.AttackDownIcons[level];
            case BuffIconType.Defence:
                return 0.0f <= rate 
                    ? _iconResources.DefenseUpIcons[level] 
                    : _iconResources.DefenseDownIcons[level];
            case BuffIconType.Speed:
                return 0.0f <= rate 
                    ? _iconResources.SpeedUpIcons[level] 
                    : _iconResources.SpeedDownIcons[level];
            case BuffIconType.Search:
                return 0.0f <= rate 
                    ? _iconResources.SearchUpIcons[level] 
                    : _iconResources.SearchDownIcons[level];
            default:
                // Types other than the four stats share one icon, whatever the rate.
                return _iconResources.OtherEffectIcon;
        }
    }

    /// <summary>
    /// 次のアイコンに変更
    /// </summary>
    private void ChangeNextIcon()
    {
        _showIconIndex++;
        // Wraps to the first icon after the last: with three icons, index 2 moves to 0.
        if (_iconTextures.Count <= _showIconIndex)
        {
            _showIconIndex = 0;
        }
        _rawImage.texture = _iconTextures[_showIconIndex];
    }
}
