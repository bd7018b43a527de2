/*
 * Shows the stand panel of a selected gacha. setDetail loads the banner and word images from the
 * gacha's bundle, hides the word image when the bundle has no such sprite, and refreshes the
 * step-up view inside the same callback. A separate group of checks compares the gacha master with
 * the user's draw record to toggle the lineup, probability and free symbols.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DBRecord;

public class GachaStandControl : MonoBehaviour
{
    [SerializeField]
    private Image m_detailImage;

    [SerializeField]
    private Image m_wordImage;

    [SerializeField]
    private GachaDecorateSymbol m_lineupSymbol;

    [SerializeField]
    private GachaDecorateSymbol m_ProbabilitySymbol;

    [SerializeField]
    private GachaDecorateSymbol m_freeSymbol;

    [SerializeField]
    private GachaStepupView m_stepupView;

    public void setDetail(mstGacha gacha)
    {
        AssetBundleManager.instance.loadAssetBundle(
            (ab) =>
            {
                var detailPath = "gacha_banner_" + gacha.image_id;
                this.m_detailImage.sprite = ab.Load(detailPath, typeof(Sprite)) as Sprite;

                var wordPath = "words_image_" + gacha.image_id;
                this.m_wordImage.sprite = ab.Load(wordPath, typeof(Sprite)) as Sprite;
                // The as cast turns a missing or non-sprite asset into null, which switches the
                // word image off; native sizing only applies when the image is shown.
                this.m_wordImage.gameObject.SetActive(null != this.m_wordImage.sprite);
                if (this.m_wordImage.gameObject.activeSelf)
                {
                    this.m_wordImage.SetNativeSize();
                }

                // Runs inside the bundle callback, after both images are set.
                this.m_stepupView.setStepup(gacha.id);
                return true;
            },
            AssetBundleManager.ResourceType.GACHA,
            0,
            gacha.id,
            0);
    }

    private void setCampaignSymbol(mstGacha gacha)
    {
        this.checkAddLineup(gacha);
        this.checkProbabilityUp(gacha);
        this.checkFreeGacha(gacha);
    }

    private void checkAddLineup(mstGacha gacha)
    {
        // 最後にガチャを引いた後にマスターが更新されていればラインナップ追加演出を表示する
        var gachaCount = WebApiUtility.getTrnUserGachaCount(gacha.id);
        var addLineup = false;
        if (null != gachaCount)
        {
            // マスターの最終更新日時
            var gachaLastUpdate = DateTime.ParseExact(gacha.last_update_datetime, "yyyy-MM-dd HH:mm:ss", null);

            // ガチャ引いた最終日時
            var lastExec = DateTime.ParseExact(gachaCount.last_execute_datetime, "yyyy-MM-dd HH:mm:ss", null);

            // True only when the master was updated after the user's last draw; a user with no
            // draw record never sees the symbol.
            addLineup = gachaLastUpdate > lastExec;
        }

        this.m_lineupSymbol.gameObject.SetActive(addLineup);
    }

    private void checkProbabilityUp(mstGacha gacha)
    {
        var gachaCount = WebApiUtility.getTrnUserGachaCount(gacha.id);
        var probUp = false;

        if (null != gachaCount)
        {
            // Label thresholds: 20 or more draws picks the three-times text, and 10–19 picks the
            // two-times text.
            if (gachaCount.count >= 20)
            {
                this.m_ProbabilitySymbol.setText("確率3倍中！");
            }
            else if (gachaCount.count >= 10)
            {
                this.m_ProbabilitySymbol.setText("確率2倍中！");
            }
        }

        this.m_ProbabilitySymbol.gameObject.SetActive(probUp);
    }

    private void checkFreeGacha(mstGacha gacha)
    {
        var gachaCount = WebApiUtility.getTrnUserGachaCount(gacha.id);
        var isFreeGacha = false;
        if (null != gachaCount)
        {
        }

        this.m_freeSymbol.gameObject.SetActive(isFreeGacha);
    }
}
