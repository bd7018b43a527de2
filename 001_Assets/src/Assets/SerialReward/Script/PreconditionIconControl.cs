/*
 * Lists a dungeon's entry conditions as icons. Required characters, required jobs and three flags
 * each add an icon, and when none applies a single icon marks the dungeon as unrestricted. Icons
 * load from Resources through MonsterFamilyIcon.
 */
using UnityEngine;
using DBRecord;
using UnityEngine.UI;

public class PreconditionIconControl : MonoBehaviour
{
    [SerializeField]
    GameObject iconPrefab;

    [SerializeField]
    GameObject iconList;

    [SerializeField]
    Button nowEndButton = null;

    /// <summary>
    /// 攻略条件画像セット
    /// </summary>
    public void setPreconditionIconList(mstDungeon dungeon)
    {
        // A null dungeon returns before clearing, so the previous icons stay.
        if (dungeon == null) return;
        clearContent();
        int iconCount = 0;
        iconCount += setPreconditionCharacter(new int[] {
            dungeon.valid_chara_info_id1,
            dungeon.valid_chara_info_id2,
            dungeon.valid_chara_info_id3
        });
        iconCount += setPreconditionJob(new int[] {
            dungeon.valid_job_info_id1,
            dungeon.valid_job_info_id2,
            dungeon.valid_job_info_id3
        });

        //途中リタイア不可
        if (dungeon.not_continue_flg != 0) {
            generateIcon("reserve_icon_01");
            ++iconCount;
        }
        //いま【この】デイリーダンジョンを攻略できない
        if (dungeon.not_now_end_flg != 0) {
            generateIcon("reserve_icon_02");
            ++iconCount;
            // This only ever disables the button; nothing here re-enables it when a later dungeon
            // lacks the flag.
            if(null != nowEndButton)
            {
                nowEndButton.interactable = false;
            }
        }
        //デイリーダンジョン
        if (dungeon.once_day_flg != 0) {
            generateIcon("reserve_icon_03");
            ++iconCount;
        }

        // The count covers the ids that were found and the flags that were set; ids without a
        // master row add nothing.
        if (iconCount == 0) {
            //無条件ダンジョンアイコンを設定
            generateIcon("reserve_icon_00");
        }
    }

    int setPreconditionCharacter(int[] targets)
    {
        int count = 0;
        foreach(int target in targets)
        {
            // Ids without a master row are skipped. Icon names use the row's id padded to two
            // digits, so 3 gives reserve_icon_chara03.
            mstChara preChara = WebApiUtility.getMstChara(target);
            if (preChara != null)
            {
                generateIcon(string.Format("reserve_icon_chara{0:D2}", preChara.id));
                ++count;
            }
        }
        return count;
    }

    int setPreconditionJob(int[] targets)
    {
        int count = 0;
        foreach (int target in targets)
        {
            mstJob preJob = WebApiUtility.getMstJob(target);
            if (preJob != null)
            {
                generateIcon(string.Format("reserve_icon_job{0:D2}", preJob.id));
                ++count;
            }
        }
        return count;
    }

    void generateIcon(string filename)
    {
        GameObject target = GameObject.Instantiate(iconPrefab) as GameObject;
        target.transform.SetParent(iconList.transform);
        MonsterFamilyIcon monsterFamilyIcon = target.GetComponent<MonsterFamilyIcon>();
        // loadIconImage destroys the icon's Image object when no sprite exists at the path.
        monsterFamilyIcon.loadIconImage("new/Icon/Dungeon/" + filename);
    }

    /// <summary>
    /// 子要素のコンテンツを削除
    /// </summary>
    void clearContent()
    {
        foreach (Transform child in iconList.transform)
            GameObject.Destroy(child.gameObject);
    }

}
