/*
 * Shows the total number of traps from the current quest result as a four-digit count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ResultTrapControl : MonoBehaviour {

    [SerializeField]
    private Text _TrapCountText;

    QuestResultData _resultData;

    // Use this for initialization
    void Start() {
        _resultData = SingletonMono<GameDataManager>.Instance.QuestResultData;
        Init();
    }

    /// <summary>
    /// Adds up every "num" entry across all trap dictionaries. Missing data gives a total of 0.
    /// </summary>
    void Init()
    {
        List<Dictionary<string,int>> trapNumList = new List<Dictionary<string, int>>();
        if (_resultData != null && _resultData.trapNumList != null)
        {
            trapNumList = _resultData.trapNumList;
        }
        int TrapNum = 0;
        foreach(Dictionary<string, int> list in trapNumList)
        {
            foreach(KeyValuePair<string, int> param in list)
            {
                if (param.Key == "num")
                {
                    int num = param.Value;
                    TrapNum += num;
                }
            }
        }
        // Pads to four digits, so a total of 7 shows as "0007 回".
        _TrapCountText.text = string.Format("{0:0000} 回", TrapNum);
    }
}
