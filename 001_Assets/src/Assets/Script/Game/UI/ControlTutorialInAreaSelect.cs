/*
 * Locks the area-select screen during an unfinished tutorial and steers the player to a single
 * tutorial node. Awake disables the real buttons, greys their texts, and turns off the tab control
 * and the GraphicRaycaster. It then builds the node and creates the tutorial canvas. Start covers
 * the banner with an invisible guard button and shows the canvas after 1.5 seconds. Taps come back
 * only through the tutorial's completion callback, which re-enables the raycaster, clamps
 * scrolling and pins a tap guide onto the node, so CreateNode must have run before that callback
 * fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlTutorialInAreaSelect : MonoBehaviour
{
    [SerializeField]
    Button[]                buttons;
    [SerializeField]
    Text[]                  texts;
    [SerializeField]
    AreaSelectTabControl    tabController;
    [SerializeField]
    GameObject              content;
    [SerializeField]
    ControlGlobalNavi       navi;
    [SerializeField]
    GraphicRaycaster        grc;
    [SerializeField]
    Button                  normalTab;
    [SerializeField]
    Mask                    mask;
    [SerializeField]
    ScrollRect              scrollrect;
    [SerializeField]
    Image                   maskImage;
    [SerializeField]
    GameObject              scrollbar;
    [SerializeField]
    GameObject              banner;
    [SerializeField]
    InitPopup               popupMng;
    [SerializeField]
    GameObject              popup;

    private const string    PATH_TUTORIAL_PREFAB    = "Prefabs/Tutorial/Canvas_Tutorial";
    private const string    PATH_TAB_BG             = "new/Friend/tab1";
    private const string    PATH_NODE_PREFAB        = "Prefabs/Tutorial/AreaNodeForTutorial";
    private const string    PATH_GUIDE_ICON         = "Prefabs/Tutorial/TapGuideIcon";

    /// <summary>
    /// Grey applied to every Text in texts while the screen is locked; alpha stays full so the
    /// labels remain readable.
    /// </summary>
    private Color32         disableColor            = new Color32(100, 100, 100, 255);
    private ControlTutorial tutorial;
    private bool            isTutorialEnd;
    private GameObject      node;

    void Awake()
    {
        // Cached so Start can skip all its setup when the tutorial is already finished.
        isTutorialEnd = GameData.IsTutorialEnd();
        if (!isTutorialEnd)
        {
            SetDisable();
            SetTutorial();
        }
    }

    void Start()
    {
        if (isTutorialEnd) return;

        CreateGuardImage(banner);

        Invoke("ShowTutorial", 1.5f);
        navi.SetFooterStatus(ControlGlobalNavi.FOOTER_BTN.ALL);
    }

    void ShowTutorial()
    {
        tutorial.gameObject.SetActive(true);
    }

    void CreateNode()
    {
        // The node comes from Resources and is parented under the scroll content, copying the
        // content's scale so it matches the list; tapping it plays the button sound and moves to
        // DungeonSelect.
        node = Instantiate(
            (GameObject)Resources.Load(PATH_NODE_PREFAB)
            ) as GameObject;

        node.transform.SetParent(content.transform);
        node.transform.localScale = content.transform.localScale;

        Button button = node.GetComponent<Button>();
        button.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            MonoSingleton<SceneManager>.instance.moveScene("DungeonSelect");
        });
    }

    void SetDisable()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].interactable = false;
        }

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = disableColor;
        }

        // With the raycaster off, no control on this canvas receives taps until the tutorial
        // callback turns it back on.
        tabController.enabled               = false;
        grc.enabled                         = false;
        // The normal tab stays visible but inert, showing the tab1 sprite with black text.
        normalTab.image.sprite              = Resources.Load<Sprite>(PATH_TAB_BG);
        normalTab.enabled                   = false;
        normalTab.GetComponentInChildren<Text>().color = Color.black;

        scrollbar.SetActive(false);

        CreateNode();
    }

    void SetTutorial()
    {
        // Disabling the mask and zeroing its image alpha removes the viewport's clipping and its
        // visible background.
        mask.enabled = false;
        maskImage.color = new Color32(255, 255, 255, 0);

        GameObject canvas = Instantiate(
            (GameObject)Resources.Load(PATH_TUTORIAL_PREFAB)
            ) as GameObject;

        tutorial = canvas.transform.GetComponent<ControlTutorial>();
        canvas.transform.GetComponent<Canvas>().worldCamera = Camera.main;

        GameObject guide = Instantiate(
            (GameObject)Resources.Load(PATH_GUIDE_ICON)
            ) as GameObject;

        // The completion callback restores input and clamped scrolling. It also attaches the guide
        // to the node; the guide is created here but stays unparented until then.
        tutorial.Init(5,
                      () =>
                      {
                          grc.enabled = true;
                          scrollrect.movementType = ScrollRect.MovementType.Clamped;

                          guide.transform.SetParent(node.transform);
                          guide.transform.localScale = node.transform.localScale;
                      }
        );
    }

    /// <summary>
    /// Adds a transparent Image child sized to the target's rect. As the last child it draws on top
    /// and, being a raycast target even at zero alpha, catches taps meant for the target and opens
    /// the tutorial warning popup instead.
    /// </summary>
    void CreateGuardImage(GameObject target)
    {
        GameObject image = new GameObject();
        image.name = "GuardObject";
        image.transform.SetParent(target.transform);
        image.transform.localPosition = new Vector3(0, 0, 0);
        image.transform.localScale = Vector3.one;

        RectTransform rct = target.GetComponent<RectTransform>();

        Image img = image.AddComponent<Image>();
        img.rectTransform.sizeDelta = new Vector2(rct.rect.width, rct.rect.height);
        img.color = new Color32(0, 0, 0, 0);

        Button btn = image.AddComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            popupMng.gameObject.SetActive(true);
            popupMng.SetMessage(InitPopup.POPUP_TYPE.WARNING_TUTORIAL_EQUIPJOB);
            popup.SetActive(true);
        });
    }
}
