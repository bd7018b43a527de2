/*
 * Opens a gacha lineup popup. It sets the title from the gacha master, works out the current rate
 * tier and hands the data to one of two child panels. The type of the first rarity entry picks the
 * panel: "still" activates the still panel, and any other type activates the equipment panel, with
 * the other panel hidden. calcGachaMagnify turns the limited-gacha master and the user's draw
 * count into tier 1, 2 or 3.
 */
using System;
using DBRecord;
using UnityEngine;
using UnityEngine.UI;

public class GachaDetailPopupControl : MonoBehaviour
{
    [SerializeField]
    private Text m_title;

    [SerializeField]
    private GachaDetailStillPopup m_popupStill;

    [SerializeField]
    private GachaDetailEquipPopup m_popupEquip;

    public void showDetail(int mstGachaId, GachaDetailParam param)
    {
        // Returns early and leaves the popup untouched when there is no gacha or the first gacha
        // has no rarity entries, because the type check below reads gacha_list[0].rarity_list[0].
        if (param.gacha_list == null || param.gacha_list.Length == 0 || param.gacha_list[0].rarity_list.Length == 0)
        {
            return;
        }

        var gacha = WebApiUtility.getMstGacha(mstGachaId);
        this.m_title.text = gacha.name + " ラインナップ";

        var gachaLimit = WebApiUtility.getMstGachaLimited(mstGachaId);
        var rate = this.calcGachaMagnify(gachaLimit);

        if (param.gacha_list[0].rarity_list[0].type.Equals("still"))
        {
            this.m_popupStill.gameObject.SetActive(true);
            this.m_popupEquip.gameObject.SetActive(false);
            this.m_popupStill.setSelectGachaList(param, rate);
        }
        else
        {
            this.m_popupStill.gameObject.SetActive(false);
            this.m_popupEquip.gameObject.SetActive(true);
            this.m_popupEquip.showDetail(param, rate);
        }
    }

    private int calcGachaMagnify(mstGachaLimited limited)
    {
        // The tier is 1 when there is no limited record, when the step-up flag is 0, or when
        // server time falls outside the start/end window.
        if (null == limited || 0 == limited.stepup_magnify_flg)
        {
            return 1;
        }

        DateTime startTime = DateTime.Parse(limited.start_datetime);
        DateTime endTime = DateTime.Parse(limited.end_datetime);
        DateTime nowTime = WebApi.GI().nowSyncTimeServer;
        if (startTime > nowTime || endTime < nowTime)
        {
            return 1;
        }

        int magnify = 1;
        int stepupNumber = 0;

        // A user with no count record is treated as having made 0 draws.
        trnUserGachaCount n = WebApiUtility.getTrnUserGachaCount(limited.mst_gacha_id);
        if (n != null)
            stepupNumber = n.count;

        // The thresholds add up: with magnify_num1 = 10 and magnify_num2 = 10, counts 0–9 give
        // tier 1, 10–19 give tier 2, and 20 or more give tier 3.
        if (stepupNumber >= limited.magnify_num2 + limited.magnify_num1)
        {
            magnify = 3;
        }
        else if (stepupNumber >= limited.magnify_num1)
        {
            magnify = 2;
        }

        return magnify;
    }
}
