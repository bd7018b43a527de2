/*
 * Keeps the equip-job form guarded during an unfinished tutorial and switches between two hints by
 * polling. Awake activates the guard image, creates an attention icon on settingButton and adds a
 * flick-finger effect under buttons. Update then checks every frame whether settingButton is
 * active and shows exactly one of the two hints.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlTutorialInEquipJobForm : MonoBehaviour
{
    [SerializeField]
    GameObject          guardImage;
    [SerializeField]
    ControlGlobalNavi   navi;
    [SerializeField]
    GameObject          popup;
    [SerializeField]
    InitPopup           popupMng;
    [SerializeField]
    GameObject          settingButton;
    [SerializeField]
    GameObject          buttons;
    [SerializeField]
    GameObject          coinBase;

    private const string PATH_GUIDE_ICON   = "Prefabs/Tutorial/AttentionIcon2";
    private const string PATH_FINGER_ICON  = "Prefabs/Tutorial/FingerFlickEffect";

    private bool isTutorialEnd;
    private GameObject guide;
    private GameObject finger;

    void Awake()
    {
        isTutorialEnd = GameData.IsTutorialEnd();
        if (!isTutorialEnd)
        {
            SetObjectStatus(true);
            navi.SetFooterStatus(ControlGlobalNavi.FOOTER_BTN.ALL);

            guide = Instantiate(
                (GameObject)Resources.Load(PATH_GUIDE_ICON)
            ) as GameObject;
            guide.transform.SetParent(settingButton.transform);
            // These offset pivots shift each icon away from its parent's anchor instead of
            // centring it there.
            guide.GetComponent<RectTransform>().pivot = new Vector2(0.23f, 0.7f);
            guide.transform.localScale = Vector3.one;

            finger = Instantiate(
                (GameObject)Resources.Load(PATH_FINGER_ICON)
            ) as GameObject;
            finger.transform.SetParent(buttons.transform);
            finger.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 2.0f);
            finger.transform.localScale = Vector3.one;
        }
    }

    void Update()
    {
        if (isTutorialEnd) return;

        // While settingButton is hidden, the finger prompts the flick, and the guide is hidden as
        // well.
        if (!settingButton.activeSelf)
        {
            if (!finger.activeSelf) finger.SetActive(true);
            if (guide.activeSelf) guide.SetActive(false);
        }
        else
        {
            if (finger.activeSelf) finger.SetActive(false);
            // The reparent runs only on frames where the guide was off, so it happens once each
            // time settingButton reappears; the guide is its child and moves under coinBase with
            // it.
            if (!guide.activeSelf)
            {
                guide.SetActive(true);
                settingButton.transform.SetParent(coinBase.transform);
            };
        }
    }

    void SetObjectStatus(bool isOn)
    {
        guardImage.SetActive(isOn);
    }

    public void ShowPopup()
    {
        popupMng.SetMessage(InitPopup.POPUP_TYPE.WARNING_TUTORIAL_EQUIPJOB);
        popup.SetActive(true);
    }
}
