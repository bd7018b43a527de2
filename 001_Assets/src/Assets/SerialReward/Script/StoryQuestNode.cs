/*
 * Fills one story quest list entry. It shows a locked look when the player has no record for the
 * dungeon, and otherwise shows the dungeon's name, a clear mark and any limited-period text.
 */
using UnityEngine;
using UnityEngine.UI;
using DBRecord;
using System;
using DBNumber = System.Int32;

public class StoryQuestNode : MonoBehaviour {
    [SerializeField]
    Text Title;

    [SerializeField]
    Image BallonIcon;

    //クリア報酬アイコン
    [SerializeField]
    Image ResultImage;

    /// <summary>
    /// 限定期間アイテム 期間差分
    /// </summary>
    [SerializeField]
    GameObject LimitedTimeDffer;

	void Start () {
		
	}

	void Update () {
		
	}

    public void setStoryQuestNode(mstDungeon mstDungeon, trnUserDungeon trnDungeon, mstWorld mstWorld) {
        // Locked entries are tinted to half alpha and return before the title is set.
        if (trnDungeon == null) {
            // 未解放ステージ
            Color color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            GetComponent<Image>().color = color;
            Title.color = color;
            BallonIcon.color = color;
            GetComponent<ScrollUiButton>().normalColor = color;
            return;
        }

        //ステージ名設定
        Title.text = mstDungeon.name;

        //クリア報酬アイコン表示
        if (trnDungeon != null && trnDungeon.clear_flg == 1)
        {
            // The clear mark is only switched on here, never off.
            ResultImage.gameObject.SetActive(true);
        }

        //期間表示.
        string LimitDateText = DungeonNode.GetLimitDateText(mstWorld, mstDungeon);
        // A null or empty period text hides the period panel.
        if (!String.IsNullOrEmpty(LimitDateText)) {
            LimitedTimeDffer.gameObject.SetActive(true);
            Text Limited = LimitedTimeDffer.transform.Find("Text").GetComponent<Text>();
            Limited.text = LimitDateText;
        } else {
            LimitedTimeDffer.gameObject.SetActive(false);
        }
    }
}
