/*
 * Writes the exp, coin and fureaiPoint gains from the stored quest result into three text fields
 * once, at Start, each rounded to a whole number with a fixed prefix.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcquisitionControl : MonoBehaviour 
{

	[SerializeField] Text _expParamText;
	[SerializeField] Text _coinParamText;
	[SerializeField] Text _fureaiParamText;

	void Start () 
	{
		Init();
	}

	void Init()
	{
		var resultData = SingletonMono<GameDataManager>.Instance.QuestResultData;
		_expParamText.text = string.Format("獲得+{0:0}",resultData.exp);
		_coinParamText.text = string.Format("獲得+{0:0}",resultData.coin);
		_fureaiParamText.text = string.Format("獲得+{0:0}",resultData.fureaiPoint);
	}
		
}
