/*
 * Holds the data and view references for one equipment entry in a scroll list: its stats, names,
 * ordering indexes and the images and texts that show them. Setting MstId also writes the
 * formatted number into mstIdText. Fade flags set from outside make Update move the alpha of the
 * number's CanvasGroup each frame until it passes 1 or 0. UpdateAlpha sets that alpha at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentNode : MonoBehaviour
{
    public Image equippedCharaImage;        // 装備キャラ画像
    public Image attackUpImage;             // 補助画像
    public Image equipmentImage;            // 装備品画像
    public Image equipmentTextImage;        // 装備品文字
    public Image selectedImage;             // 選択時の画像
    public Text equipmentLv;                // 装備品レベル
    public Text limitBreak;                 // 装備の限界突破数
    public ScrollUiButton button;           // ScrollViewのボタン
    public Text mstIdText;                  // 装備品のマスターデータに対応するID(装備品の種類)を表示するもの
    public CanvasGroup mstIdImageCG;        // IdTextを持つimageのCanvasGroup

    public string description;              // 説明
    public string equipmentName;            // 装備名
    public string equipmentSkillName;       // 装備品スキル名

    public int equippedCharaId;             // 装備キャラのID
    public int category;                    // カテゴリー
    public int equipmentType;               // 装備品種類
    public int rarity;                      // レアリティ
    public int limitBreakNum;               // 限界突破数
    public int equipmentLevel;              // 装備品レベル
    public int index;                       // インデックス
    public int originIndex;                 // 初期状態での並び順

    private int mstId;                      // 装備品のマスターデータに対応するID

    public string specialAttack;            // 固有攻撃の名前
    private GameObject go = null;           // 選択時の画像のゲームオブジェクト
    private bool isFadeIn = false;          // フェードイン中フラグ
    private bool isFadeOut = false;         // フェードアウト中フラグ
    private float alpha;                    // 透明度

    public int attack = 0;                  // 装備品の白兵攻撃力
    public int defense = 0;                 // 装備品の防御力
    public int speed = 0;                   // 装備品の速さ値
    public int search = 0;                  // 装備品の探索値

    private bool alreadyHave = false;       // すでに所持している物

    public int MstId
    {
        get { return mstId; }
        set
        {
            mstId = value;
            // D4 pads to at least four digits, so 12 becomes "No.0012" and 12345 stays "No.12345".
            mstIdText.text = string.Format("No.{0:D4}", mstId);
        }
    }

    public bool IsFadeIn
    {
        set { isFadeIn = value; }
    }

    public bool IsFadeOut
    {
        set { isFadeOut = value; }
    }

    public float Alpha
    {
        set { alpha = value; }
    }

    /// <summary>
    /// すでに所持しているかどうか
    /// </summary>
    public bool AlreadyHave
    {
        get { return alreadyHave; }
        set { alreadyHave = value; }
    }

    /// <summary>
    /// 選択時の画像のゲームオブジェクトの表示を切り替える
    /// </summary>
    /// <param name="isEnable"></param>
    public void SetActiveOfSelectedImage(bool isEnable)
    {
        // The GameObject of the selected image is fetched on first use and then cached.
        if (null == go)
        {
            go = selectedImage.gameObject;
        }

        go.SetActive(isEnable);
    }

    void Update()
    {
        if (isFadeIn)
        {
            // Alpha changes by the frame time, so a full fade takes about one second. The flag is
            // cleared and the alpha pinned only once the check sees it past the bound.
            mstIdImageCG.alpha += Time.deltaTime;

            if (1f < mstIdImageCG.alpha)
            {
                isFadeIn = false;
                mstIdImageCG.alpha = 1;
            }
        }

        // Fade-out runs after fade-in in the same frame, so with both flags set the two steps
        // largely offset each other.
        if (isFadeOut)
        {
            mstIdImageCG.alpha -= Time.deltaTime;

            if (0f > mstIdImageCG.alpha)
            {
                isFadeOut = false;
                mstIdImageCG.alpha = 0;
            }
        }
    }

    /// <summary>
    /// 透明度を設定する
    /// </summary>
    /// <param name="alpha"></param>
    public void UpdateAlpha(float alpha)
    {
        // This does not clear the fade flags, so a running fade continues from the new value on
        // the next frame.
        mstIdImageCG.alpha = alpha;
    }
}
