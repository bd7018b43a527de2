/*
 * Shows the step-up banner of a limited gacha: the tier it has reached and how many more draws
 * reach the next tier. setStepup hides the view first and returns, leaving it hidden, when there
 * is no step-up record or the window is closed. Otherwise it works out the tier and the remaining
 * count from the same thresholds as the detail popup, then shows the view again. The rarity word
 * in the labels depends on whether the gacha name contains a given substring.
 */
using System;
using System.Collections;
using DBRecord;
using UnityEngine;
using UnityEngine.UI;

public class GachaStepupView : MonoBehaviour
{
    [SerializeField]
    private Text m_magnifytext;

    [SerializeField]
    private Text m_stepupText;

    [SerializeField]
    private Text m_magnifyTwiceText;

    [SerializeField]
    private Text m_stepupCountText;

    [SerializeField]
    private Text m_stepupTwiceText;

    void Start()
    {
        Vector3 pos = this.gameObject.transform.localPosition;
        // Shifts the view up by 20 units once, at start.
        pos.y += 20;
        this.gameObject.transform.localPosition = pos;
    }

    public void setStepup(int gachaInfoId)
    {
        mstGachaLimited limitedInfo = WebApiUtility.getMstGachaLimited(gachaInfoId);
        this.gameObject.SetActive(false);
        if (null == limitedInfo || 0 == limitedInfo.stepup_magnify_flg)
        {
            return;
        }

        DateTime startTime = DateTime.Parse(limitedInfo.start_datetime);
        DateTime endTime = DateTime.Parse(limitedInfo.end_datetime);
        DateTime nowTime = WebApi.GI().nowSyncTimeServer;
        if (startTime > nowTime || endTime < nowTime)
        {
            return;
        }

        string gachaReality = this.checkGachaReality(WebApiUtility.getMstGacha(gachaInfoId).name);

        int magnify = 1;
        int stepupNumber = 0;

        trnUserGachaCount n = WebApiUtility.getTrnUserGachaCount(gachaInfoId);
        if (n != null)
            stepupNumber = n.count;

        // With magnify_num1 = 10 and magnify_num2 = 10, 14 draws give tier 2 and stepupNumber = 20
        // - 14 = 6 draws to tier 3, while 4 draws give tier 1 and 10 - 4 = 6 draws to tier 2.
        if (stepupNumber >= limitedInfo.magnify_num2 + limitedInfo.magnify_num1)
        {
            magnify = 3;
        }
        else if (stepupNumber >= limitedInfo.magnify_num1)
        {
            magnify = 2;
            stepupNumber = limitedInfo.magnify_num2 + limitedInfo.magnify_num1 - stepupNumber;
        }
        else
        {
            stepupNumber = limitedInfo.magnify_num1 - stepupNumber;
        }

        // The boosted layer shows for tiers 2 and 3 and the draws-left layer for tiers 1 and 2, so
        // tier 2 shows both.
        this.m_magnifytext.gameObject.SetActive(1 < magnify);
        this.m_stepupText.gameObject.SetActive(3 > magnify);

        // レイヤー：倍増中
        if (this.m_magnifytext.gameObject.activeSelf)
        {
            this.m_magnifytext.text = string.Format("{0}確率　 倍中!!", gachaReality);
            // The tier number goes into its own Text field rather than into the formatted string.
            m_magnifyTwiceText.text = magnify.ToString();
        }

        // レイヤー：増加中
        if (this.m_stepupText.gameObject.activeSelf)
        {
            int twiceFontSize = m_stepupText.fontSize * 2;
            this.m_stepupText.text = string.Format("あと　　回で{0}確率　　倍!!", gachaReality, magnify + 1, twiceFontSize);
            // The next tier (magnify + 1) and the remaining draw count are each written to their
            // own Text fields.
            m_stepupTwiceText.text = (magnify + 1).ToString();
            m_stepupCountText.text = stepupNumber.ToString();
        }

        this.gameObject.SetActive(true);
    }

    private void runFloatAnimation()
    {
        // ふわふわさせる
        Hashtable args = new Hashtable();
        // Moves by 20 units over 1 second and back again in a repeating loop, easing in and out.
        args["y"] = 20;
        args["time"] = 1;
        args["loopType"] = "pingPong";
        args["easeType"] = "easeInOutQuad";
        iTween.MoveBy(this.gameObject, args);
    }

    private string checkGachaReality(string gachaName)
    {
        string reality = "ＵＲ";

        // Names containing this substring get the alternate rarity word, and every other name
        // keeps the default.
        if(gachaName.Contains("思い出"))
        {
            reality = "ホロ";
        }

        return reality;
    }
}
