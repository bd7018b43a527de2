/*
 * Holds the UI references of an equipment detail panel, together with the ids of the node pointed
 * at now, the node pointed at before, and its master data. Init(isOn) switches the panel between a
 * placeholder message and the detail content.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlEquipmentDetail : MonoBehaviour
{
    public Text equipmentName;              // 装備名
    public GameObject body;                 // 身体部分全体
    public Text defaultMessage;             // デフォルトメッセージ:装備情報を表示していないとき
    public Text equipmentDesc;              // 装備説明文
    public Text skillName;                  // スキル名
    public Text limitBreak;                 // 限界突破x/y
    public Text equipmentLevel;             // 装備レベル
    public Text specialAttack;              // 特殊攻撃
    public Image backgroundImage;           // 背景
    public Image equipmentImage;            // 装備画像
    public Image equippedCharaImage;        // 装備中キャラ画像
    public Image equipmentType;             // 装備タイプ
    public Image[] normalGauges;            // 通常のゲージ
    public Image[] limitBreakGauges;        // 限界突破のゲージ
    public Text[] gaugeValues;              // 各ゲージの値
    public int currentId;                   // 現在ポイントを当ててるノードのID
    public int beforeId;                    // 直前にポイントを当ててたノードのID
    public int mstId;                       // 装備品のマスターデータに対応するID


    /// <summary>
    /// データがあればtrue、無ければfalseで初期化する
    /// </summary>
    /// <param name="isOn">表示するかどうか</param>
    public void Init(bool isOn)
    {
        // The default message is shown exactly when the details are hidden. Only these five
        // objects are toggled, and the other references are left as they are.
        defaultMessage.gameObject.SetActive(!isOn);
        equipmentType.gameObject.SetActive(isOn);
        equipmentDesc.gameObject.SetActive(isOn);
        equipmentName.gameObject.SetActive(isOn);
        body.SetActive(isOn);
    }
}
