using System;

/// <summary>
/// バフアイコン引数
/// </summary>
public class BuffIconArgs
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BuffIconArgs(BuffIconType type, float rate)
    {
        // Both values can be set only here. Rate's sign and size choose the icon in StatusIcon.
        this.Type = type;
        this.Rate = rate;
    }

    /// <summary>
    /// アイコン種類
    /// </summary>
    public BuffIconType Type { get; private set; }

    /// <summary>
    /// 係数
    /// </summary>
    public float Rate { get; private set; }
}
