/*
 * A select-all toggle in the job icon field that sets every interactable job toggle to its own
 * state and colors its label to match. It is reset to off and white each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectAllButton : MonoBehaviour {

    private GameObject parentObj;

    [SerializeField]
    private Text text;

    private bool canSelecetAll;

    void Start() {
        // The parent is the job icon field that holds the toggles.
        parentObj = transform.parent.gameObject;
    }

    void Update() {
    }

    void OnEnable() {
        GetComponent<Toggle>().isOn = false;
        text.color = text.color = Color.white;

    }

    public void selectAllButton() {
        bool isOn = GetComponent<Toggle>().isOn;

        int child = parentObj.transform.childCount;
        for (int i = 0; i < child; i++) {
            // Skips itself, found by the name given when it was created.
            if (parentObj.transform.GetChild(i).name == "SelectAll") {
                continue;
            }
            GameObject obj = parentObj.transform.GetChild(i).FindChild("JopIcon").gameObject;
            ToggleImageSimple script = obj.GetComponent<ToggleImageSimple>();

            // The locked current-job toggle is never changed.
            if (!script.interactable) {
                continue;
            }

            if (isOn) {
                script.setFlag(true);
                // Same color as a selected job icon; the label changes only inside the loop, so
                // with no interactable icons it keeps its color.
                text.color = text.color = new Color32(206, 80, 99, 255);
            } else {
                script.setFlag(false);
                text.color = text.color = Color.white;
            }
        }
    }
}
