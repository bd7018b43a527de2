/*
 * Builds two text blocks for an item or equipment gacha lineup: one probability line per rarity
 * and a list of prize names grouped by rarity. showDetail walks every rarity entry of every gacha
 * in the param and fills two dictionaries keyed by rarity. addRarity writes each probability line
 * for the chosen rate tier, and prize ids are turned into names through the master tables
 * according to the entry type. The two setters then sort the keys in descending order, so the
 * highest rarity prints first, and write the joined strings into the serialized Text fields.
 */
using System;
using System.Collections.Generic;
using DBRecord;
using UnityEngine;
using UnityEngine.UI;

public class GachaDetailEquipPopup : MonoBehaviour
{
    [SerializeField]
    private Text m_probabilityText;

    [SerializeField]
    private Text m_listText;

    public void showDetail(GachaDetailParam param, int rate)
    {
        // Keyed by rarity; a later entry with the same rarity overwrites the earlier line, so each
        // rarity shows exactly one probability.
        var probabilityList = new Dictionary<int, string>();

        var nameList = new Dictionary<int, List<string>>();

        // 表示用のリスト生成
        foreach (var gachaRarity in param.gacha_list)
        {
            foreach (var rarityList in gachaRarity.rarity_list)
            {
                // 確立表示用
                this.addRarity(ref probabilityList, rarityList, rate);

                // Entries without ids still add a probability line, because addRarity runs before
                // this check.
                if (null == rarityList.id_list)
                    continue;

                // 名前リストを生成
                if (!nameList.ContainsKey(rarityList.rarity))
                {
                    // Names from every gacha that shares a rarity are appended to this one list.
                    nameList.Add(rarityList.rarity, new List<string>());
                }

                foreach (var rarityId in rarityList.id_list)
                {
                    // typeごとのidからマスターを取得してリストに格納
                    switch (rarityList.type)
                    {
                        // Types other than item, equip_material and equip add no name, but the
                        // rarity heading was already created above, so that heading can print with
                        // no names under it.
                        case "item":
                            var item = WebApiUtility.getMstItem(rarityId);
                            if (null != item)
                            {
                                nameList[rarityList.rarity].Add(item.name);
                            }
                            break;
                        case "equip_material":
                        case "equip":
                            var equip = WebApiUtility.getMstEquip(rarityId);
                            if (null != equip)
                            {
                                nameList[rarityList.rarity].Add(equip.name);
                            }
                            break;
                    }
                }
            }
        }

        this.setRarityText(ref probabilityList);
        this.setEquipmentNameText(ref nameList);

    }

    private void addRarity(ref Dictionary<int, string> probabilityList, RarityList rarityList, int rate)
    {
        // 確率text用のリストに追加
        var magnification = rarityList.rarity == 4 && 1 < rate;
        var rateTemp = rarityList.rate;
        // Tier 1, or any value other than 2 and 3, falls back to the base rate field.
        if (rate == 2)
        {
            rateTemp = rarityList.rate2;
        }
        else if (rate == 3)
        {
            rateTemp = rarityList.rate3;
        }
        string str = string.Empty;
        string rarityName = this.getRarityName(rarityList.rarity);
        if (magnification)
        {
            str = string.Format("{0}確率 ・・・ <color=red>{1}%</color>", rarityName, rateTemp.ToString());
        }
        else
        {
            str = string.Format("{0}確率 ・・・ {1}%", rarityName, rateTemp.ToString());
        }
        // The indexer replaces an existing key instead of throwing, as Add would.
        probabilityList[rarityList.rarity] = str;
    }

    private void setRarityText(ref Dictionary<int, string> dict)
    {
        string text = "";

        // 確率の一覧表示
        var list = new List<KeyValuePair<int, string>>(dict);
        // The comparator returns 1 when x.Key is smaller, which gives descending order: keys {1,
        // 4, 2} print as 4, 2, 1.
        list.Sort((x, y) =>
        {
            if (x.Key < y.Key) return 1;
            if (x.Key == y.Key) return 0;
            return -1;
        });

        foreach (var str in list)
        {
            text += str.Value + "\n";
        }

        this.m_probabilityText.text = text;
    }

    private void setEquipmentNameText(ref Dictionary<int, List<string>> dict)
    {
        string text = string.Empty;

        var list = new List<KeyValuePair<int, List<string>>>(dict);

        list.Sort((x, y) =>
        {
            if (x.Key < y.Key) return 1;
            if (x.Key == y.Key) return 0;
            return -1;
        });

        foreach (var param in list)
        {
            text += "◆";
            text += this.getRarityName(param.Key);
            text += "\n";
            foreach (var name in param.Value)
            {
                text += name + "\n";
            }
            text += "\n";
        }
        this.m_listText.text = text;
    }

    private string getRarityName(int rarity)
    {
        string label = null;
        // N and R are padded with two spaces, and any rarity outside 1–4 gets the fallback label.
        switch (rarity)
        {
            case 1:
                label = "N  ";
                break;
            case 2:
                label = "R  ";
                break;
            case 3:
                label = "SR";
                break;
            case 4:
                label = "UR";
                break;
            default:
                label = "その他";
                break;
        }

        return label;
    }
}
