/*
 * Shows random tips one at a time in a balloon that grows, holds its text, then shrinks before the
 * next tip. startTips activates the object and starts ShowNextTis, which starts the next run
 * itself when it ends. OnTappedScreen cuts a shown tip short by stopping and restarting that
 * coroutine. m_canTouchTips is true only while a tip's text is fully shown, and m_coroutine holds
 * the most recently started run, so a tap can stop it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using DBRecord;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TipsBalloonControl : MonoBehaviour
{
    [SerializeField]
    private Image m_balloonImage;
    [SerializeField]
    private Text m_text;

    private Coroutine m_coroutine;

    private bool m_canTouchTips;

    private float m_scaleAnimationTime = 0.5f;
    private float m_tipsVisitleTime = 7f;
    private float m_ballonMinScale = 0.2f;
    private List<mstTips> m_tips;
    private Hashtable m_tweenScaleIn;
    private Hashtable m_tweenScaleOut;

    void Start()
    {
        // The object hides itself on first start and stays hidden until startTips activates it.
        // The two iTween tables scale between full size and m_ballonMinScale over
        // m_scaleAnimationTime seconds.
        gameObject.SetActive(false);

        m_text.gameObject.SetActive(false);
        m_balloonImage.transform.localScale = new Vector3(m_ballonMinScale, m_ballonMinScale, 1f);
        m_tweenScaleIn = new Hashtable();
        m_tweenScaleIn.Add("x", 1);
        m_tweenScaleIn.Add("y", 1);
        m_tweenScaleIn.Add("time", m_scaleAnimationTime);
        m_tweenScaleIn.Add("islocal", true);
        m_tweenScaleOut = new Hashtable();
        m_tweenScaleOut.Add("x", m_ballonMinScale);
        m_tweenScaleOut.Add("y", m_ballonMinScale);
        m_tweenScaleOut.Add("time", m_scaleAnimationTime);
        m_tweenScaleOut.Add("islocal", true);
    }

    public void startTips()
    {
        gameObject.SetActive(true);
        m_coroutine = StartCoroutine(ShowNextTis());
    }

    public void OnTappedScreen()
    {
        if (m_canTouchTips)
        {
            if (m_coroutine != null)
            {
                StopCoroutine(m_coroutine);
            }
            m_coroutine = StartCoroutine(ShowNextTis());
        }
    }

    private IEnumerator ShowNextTis()
    {
        yield return null;

        //ツールチップを表示中だった、再生できていない
        if (m_canTouchTips)
        {
            // Reached when a tap interrupts a shown tip: the current tip shrinks away before the
            // next one appears.
            m_text.gameObject.SetActive(false);
            m_canTouchTips = false;
            iTween.ScaleTo(m_balloonImage.gameObject, m_tweenScaleOut);
            yield return new WaitForSeconds(m_scaleAnimationTime);
        }

        //次のチップスを作る
        if (m_tips == null || m_tips.Count == 0)
        {
            // The pool is refilled from mst_tips only when empty, and each shown tip is removed,
            // so every tip appears once before any repeats.
            m_tips = new List<mstTips>(WebApi.GI().masterDataTable.mst_tips);
        }
        if (m_tips == null || m_tips.Count == 0) { yield break; }

        var random = new System.Random();
        var index = random.Next((m_tips.Count));
        m_text.text = m_tips[index].text;
        m_tips.RemoveAt(index);

        iTween.ScaleTo(m_balloonImage.gameObject, m_tweenScaleIn);
        yield return new WaitForSeconds(m_scaleAnimationTime);

        //開始時の待機
        m_text.gameObject.SetActive(true);
        m_canTouchTips = true;
        // A tip stays readable for 7 seconds; with the 0.5 s scale steps on each side, one cycle
        // lasts about 8 s.
        yield return new WaitForSeconds(m_tipsVisitleTime);

        //一定時間たったのでOut
        m_text.gameObject.SetActive(false);
        m_canTouchTips = false;
        iTween.ScaleTo(m_balloonImage.gameObject, m_tweenScaleOut);
        yield return new WaitForSeconds(m_scaleAnimationTime);

        //次のチップスへ
        yield return null;
        m_coroutine = StartCoroutine(ShowNextTis());
    }

    private void OnCompleteScaleout()
    {
        iTween.ScaleTo(m_balloonImage.gameObject, m_tweenScaleIn);
    }
}
