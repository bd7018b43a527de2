/*
 * Sets the result screen background from the dungeon whose id matches the quest result's
 * DungeonId. It then shows either the success or the failure mask and title, depending on whether
 * endType equals CLEAR.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ResultControl : MonoBehaviour 
{
	[SerializeField]
	private RawImage _bgImage;
	[SerializeField]
	private GameObject _MaskFailure;
	[SerializeField]
	private GameObject _MaskSuccess;
	[SerializeField]
	private GameObject _TitleBgSuccess;
	[SerializeField]
	private GameObject _TitleBgFailure;

	void Start () 
	{
		Init();
	}

	void Init()
	{
		var resultData = SingletonMono<GameDataManager>.Instance.QuestResultData;
		var dungeon = WebApi.GI().masterDataTable.mst_dungeon.FirstOrDefault(dungeon1 => dungeon1.id == resultData.DungeonId);
		// When no dungeon matches, nothing is changed, so the masks and titles keep the visibility
		// set in the scene.
		if(dungeon == null)
		{
			return;
		}

		// ダンジョン背景
		AssetBundleUtility.setBackgroundImage(_bgImage, dungeon.image_id);

		if (resultData.endType == (int)Script_DungeonScene.END_TYPE.CLEAR)
		{
			_MaskFailure.SetActive(false);
			_TitleBgFailure.SetActive(false);
			_MaskSuccess.SetActive(true);
			_TitleBgSuccess.SetActive(true);
		}
		else
		{
			_MaskFailure.SetActive(true);
			_TitleBgFailure.SetActive(true);
			_MaskSuccess.SetActive(false);
			_TitleBgSuccess.SetActive(false);
		}
	}
}
