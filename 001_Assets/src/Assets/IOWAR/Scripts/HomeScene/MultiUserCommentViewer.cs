/*
 * Shows a comment in a looping balloon. The balloon grows vertically, the text scrolls left, the
 * balloon shrinks, and after three seconds the cycle repeats. Each step starts the next through
 * iTween's oncomplete, which iTween calls by method name on this GameObject. runTween blocks new
 * comments while a cycle runs, until stopBalloon clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MultiUserCommentViewer : MonoBehaviour
{
    private static readonly string ITWEEN_NAME = "comment";
    [SerializeField]
    private Text m_commentText;
    private bool runTween;

    private void Awake()
    {
        runTween = false;
    }

    public void SetUserComment(string comment)
    {
        // A comment given while the loop runs is dropped, not queued.
        if (runTween == true)
        {
            return;
        }

        runTween = true;
        m_commentText.text = comment;
        RunBalloonSacleIn();
    }

    public void stopBalloon(GameObject obj)
    {
        runTween = false;
        // Deactivating the object also stops the waitAnimeStart coroutine.
        obj.SetActive(false);
    }

    //基準位置からアニメーションを開始する
    void animeEnd()
    {
        StartCoroutine("waitAnimeStart");
    }

    IEnumerator waitAnimeStart()
    {
        yield return new WaitForSeconds(3.0f);
        RunBalloonSacleIn();
    }

    private void RunBalloonSacleIn()
    {
        Hashtable args = new Hashtable();

        //初期化
        m_commentText.transform.localPosition = new Vector2(0.0f, 0.0f);
        this.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);

        args.Add("y", 1);
        args.Add("time", 1);
        args.Add("name", ITWEEN_NAME);
        args.Add("oncomplete", "RunTextScroll");
        args.Add("oncompletetarget", this.gameObject);
        iTween.ScaleTo(this.gameObject, args);
    }

    //文章が流れる処理開始
    private void RunTextScroll()
    {
        Hashtable args = new Hashtable();

        float txtWidth = m_commentText.rectTransform.rect.width;
        float baloonWidth = this.GetComponent<RectTransform>().rect.width;

        // Moves the text left by the wider of the text and the balloon. For example, a 500-wide
        // text in a 300-wide balloon moves 500 over 10 seconds.
        if (baloonWidth >= txtWidth)
        {
            args.Add("x", -(baloonWidth));
        }
        else
        {
            args.Add("x", -(txtWidth));
        }

        args.Add("time", 10);
        args.Add("easetype", "linear");
        args.Add("name", ITWEEN_NAME);
        args.Add("oncomplete", "RunBalloonScaleOut");
        args.Add("oncompletetarget", this.gameObject);
        iTween.MoveBy(m_commentText.gameObject, args);
    }

    private void RunBalloonScaleOut()
    {
        Hashtable args = new Hashtable();

        args.Add("y", 0);
        args.Add("time", 1);
        args.Add("name", ITWEEN_NAME);
        args.Add("oncomplete", "animeEnd");
        args.Add("oncompletetarget", this.gameObject);
        iTween.ScaleTo(this.gameObject, args);
    }
}
