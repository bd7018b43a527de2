/*
 * Sizes a speech balloon to fit its text and then pops it in with an animation. On Start it plays
 * the balloon sound, estimates how many extra text lines the string needs, and settingBaloon
 * enlarges and shifts the balloon and its "Image" child by that many font-size heights before
 * scaling it up from 0.1 with iTween. Initialize stores a talk index and a callback, and these are
 * used only when the tween finishes, when OnCompleteTween passes the index back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class BaloonControl : MonoBehaviour
{
    [SerializeField]
    private GameObject baloonText;

    private int _talkCount;
    private Action<int> _tweenEndCallback;

    /// <summary>
    /// Character count treated as one display line when estimating wrapped lines.
    /// </summary>
    private int TextMaxLenght = 15;

    public void Initialize(int talkCount, Action<int> tweenEndCallback)
    {
        _talkCount = talkCount;
        _tweenEndCallback = tweenEndCallback;
    }

    private void Start()
    {
        MonoSingleton<AudioManager>.instance.PlayInterfaceSE(AudioManager.SE_TYPE_IF.BALLOON_1, loop: false);
        checkText(); 
    }

    private void checkText()
    {
        Text text = baloonText.GetComponent<Text>();

        // Counts extra lines, not total lines, so a short single-line text gives 0 and the balloon
        // keeps its prefab height.
        int line = 0;

        string newLineStr = Environment.NewLine;

        //改行してある場合
        if (text.text.Contains(newLineStr)) {
            //最初の改行を探す
            int lineFlagPos = text.text.IndexOf(newLineStr);

            int prePos = 0;

            //改行しているだけ実行する
            while (0 <= lineFlagPos) {
                // Each break found adds one line.
                line++;

                //次の文字へ
                int nextPos = lineFlagPos + newLineStr.Length;

                //長さ以内だったら
                if (nextPos < text.text.Length)
                {
                    //もし,現在行が最大文字数より大きい or 前行が最大文字数より大きかったら
                    if ((text.text.IndexOf(newLineStr, nextPos) < 0 ? text.text.Length : text.text.IndexOf(newLineStr, nextPos)) - lineFlagPos > TextMaxLenght || lineFlagPos - prePos > TextMaxLenght) {
                        line++;
                    }

                    prePos = lineFlagPos;   //保存
                    lineFlagPos = text.text.IndexOf(newLineStr, nextPos);   //今行の改行を探す
                }
                else {
                    // A break that is the last character of the text ends the loop without looking
                    // further.
                    break;
                }
            }

            settingBaloon(line);
        }
        else {
            //一行あたりの
            line = (int)(Math.Floor((double)text.text.Length / TextMaxLenght));
            settingBaloon(line);
        }
    }

    private void settingBaloon(int line)
    {
        // For example, 2 lines at fontSize 24 give 48: the balloon grows by 48, moves down by 24
        // and the text image moves up by 24, so the top edge stays put while the text stays
        // centred.
        float textHeight = line * baloonText.GetComponent<Text>().fontSize;

        RectTransform baloonImgSize = GetComponent<RectTransform>();
        RectTransform baloonTextSize = transform.FindChild("Image").GetComponent<RectTransform>();

        // 行数分の高さを吹き出しの中に入れる
        baloonImgSize.sizeDelta =  new Vector2(baloonImgSize.sizeDelta.x, baloonImgSize.sizeDelta.y + textHeight);
        
        // 吹き出しの位置を行数分下げる
        baloonImgSize.localPosition = new Vector2 (baloonImgSize.localPosition.x, baloonImgSize.localPosition.y - (textHeight / 2f));
        
        // 文字の位置を行数分上げる
        baloonTextSize.localPosition = new Vector2(baloonTextSize.localPosition.x, baloonTextSize.localPosition.y + (textHeight / 2f));

        // 吹き出し初期化
        baloonImgSize.localScale = new Vector2(0.1f, 0.1f);

        // アニメーションで表示
        Action onCompleteTween = OnCompleteTween;
        // The tween scales to 1 from the 0.1 set just above, over half a second.
        Hashtable animationArg = new Hashtable()
            {
                {"x", 1},
                {"y", 1},
                {"time", 0.5},
                {"easetype", iTween.EaseType.easeOutElastic},
                {"oncomplete", onCompleteTween.Method.Name},
                {"oncompletetarget", gameObject}
            };

        iTween.ScaleTo(gameObject, animationArg); 
    }

    private void OnCompleteTween()
    {
        // The callback is null when Initialize was never called, and then the tween ends silently.
        if(_tweenEndCallback != null)
        {
            _tweenEndCallback(_talkCount);
        }
    }

}
