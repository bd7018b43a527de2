using UnityEngine;
using UnityEngine.UI;
using DBRecord;

/// <summary>
/// ガチャ用石詳細情報
/// </summary>
public class ControlGachaStillDetail : ControlStillDetail
{
    /// <summary>
    /// 限界突破記号アイコン
    /// </summary>
    public Image limitBreakSymbolIcon;
    /// <summary>
    /// 限界突破進捗表示テキスト
    /// </summary>
    public Text limitBreakProgress;
    /// <summary>
    /// 職種アイコン表示用RawImage
    /// </summary>
    public RawImage JobIconImage;

}
