/*
 * Fills a dungeon's monster list with one family icon per distinct tribe. setMonsterIconList
 * clears the old icons and gathers the tribe ids of every enemy in the dungeon's enemy group plus
 * its boss. It then instantiates the prefab for each tribe and lets MonsterFamilyIcon load the
 * sprite from the bundle.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DBRecord;

public class MonsterIconControl : MonoBehaviour
{
	[SerializeField]GameObject monsterFamilyIconPrefab;
	
	[SerializeField]
	Transform monsterIconList;

	[SerializeField]
	Animation searchStartButtonAnim;

	void Start ()
	{
		if( null != searchStartButtonAnim )
		{
			searchStartButtonAnim.wrapMode = WrapMode.Loop;
		}
	}

	/// <summary>
	/// モンスター知識リストを表示
	/// </summary>
	public void setMonsterIconList(mstDungeon mstDungeon){

		clearContent();

		GameObject content = this.transform.FindChild("MonsterIconList").gameObject;

        //mst_enitity_group検索
        mstEnemyGroup[] mstEnityGroupList = WebApi.GI().masterDataTable.mst_enemy_group;

        //TribeIdの検索用辞書
        Dictionary<int, int> tribeIdDic = new Dictionary<int, int>();

        // For every group row matching the dungeon's group, all enemies are scanned for that row's
        // enemy id. The dictionary serves as a set of tribe ids, and its value 1 is never read.
        foreach (mstEnemyGroup mstEnityGroup in mstEnityGroupList)
        {
            if (mstEnityGroup.group_id == mstDungeon.enemy_group_id)
            {
                mstEnemy[] mstEnemyList = WebApi.GI().masterDataTable.mst_enemy;

                foreach (mstEnemy mstEnemy in mstEnemyList)
                {
                    if (mstEnemy.id == mstEnityGroup.enemy_id && tribeIdDic.ContainsKey(mstEnemy.tribe_info_id) == false)
                    {
                        tribeIdDic.Add(mstEnemy.tribe_info_id, 1);
                    }
                }
            }
        }

        // The boss is added separately, so its tribe appears even when the boss is not in the
        // enemy group.
        int bossEnemyId = mstDungeon.boss_id;

        mstEnemy[] mstEnemyList_temp = WebApi.GI().masterDataTable.mst_enemy;

        foreach (mstEnemy mstEnemy in mstEnemyList_temp)
        {
            if (mstEnemy.id == bossEnemyId && tribeIdDic.ContainsKey(mstEnemy.tribe_info_id) == false)
            {
                tribeIdDic.Add(mstEnemy.tribe_info_id, 1);
            }
        }
            


        foreach (int tribeId in tribeIdDic.Keys)
        {
            GameObject target = GameObject.Instantiate(monsterFamilyIconPrefab) as GameObject;
            target.transform.SetParent(monsterIconList);

            // Tribe ids are padded to two digits, so tribe 7 loads mon_family_icon07.
            string iconFileName = string.Format("mon_family_icon{0:00}", tribeId);

            MonsterFamilyIcon monsterFamilyIcon = target.GetComponent<MonsterFamilyIcon>();
            monsterFamilyIcon.setIconImage(iconFileName);
        }
    }


	/// <summary>
	/// 子要素のコンテンツを削除
	/// </summary>
	private void clearContent(){
		foreach (Transform child in monsterIconList) {
			GameObject.Destroy(child.gameObject);
		}
	}
}
