/*
 * Shared helper for the debug panels. tryParse and errorCheck validate numeric text fields.
 * errorPopUp and successPopUp fill in and open one serialized popup, whose OK button closes it
 * through PopupController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class DebugInputManager : MonoBehaviour {
    [SerializeField] private GameObject _PopUp;
    /// <summary>
    /// Sentinel returned by tryParse on failure; successful results pass through Mathf.Abs and are
    /// never negative, so the default -1 cannot be mistaken for a valid value.
    /// </summary>
    public int _Error = -1;

    public int tryParse(string str, int lengthMax) {
        int num = 0;

        bool CanIntParse = int.TryParse(str, out num);
        // Length counts every character, including a minus sign: with lengthMax 2, "99" and "-9"
        // pass (the latter comes back as 9) while "100" returns _Error.
        if (!CanIntParse || lengthMax < str.Length) {
            return _Error;
        }
        num = Mathf.Abs(num);
        return num;

    }

    public bool errorCheck(int inputData) {
        bool input = false;
        if (inputData.Equals(_Error)) {
            input = true;
        }
        return input;
    }

    public void errorPopUp(string masseage) {
        GameObject popupObj = _PopUp;
        // The popup object needs children at PopupBase/ButtonOK, PopupBase/Title and
        // PopupBase/Text for these lookups to find their components.
        Button answerBtn = popupObj.transform.FindChild("PopupBase/ButtonOK").GetComponent<Button>();
        answerBtn.onClick.AddListener(() => OnPressOkButton());
        popupObj.transform.FindChild("PopupBase/Title").GetComponent<Text>().text = "エラー";
        popupObj.transform.FindChild("PopupBase/Text").GetComponent<Text>().text = masseage;
        popupObj.SetActive(true);
    }

    public void successPopUp(string masseage) {
        GameObject popupObj = _PopUp;
        Button answerBtn = popupObj.transform.FindChild("PopupBase/ButtonOK").GetComponent<Button>();
        answerBtn.onClick.AddListener(() => OnPressOkButton());
        popupObj.transform.FindChild("PopupBase/Title").GetComponent<Text>().text = "確認";
        popupObj.transform.FindChild("PopupBase/Text").GetComponent<Text>().text = masseage;
        popupObj.SetActive(true);
    }

    public void OnPressOkButton() {
        MonoSingleton<AudioManager>.instance.PlayInterfaceSE(AudioManager.SE_TYPE_IF.POSITIVE, false);
        _PopUp.GetComponent<PopupController>().ClosePopup();
    }

    public void backHome() {
    }
}
