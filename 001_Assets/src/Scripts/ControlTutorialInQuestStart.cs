/*
 * Sets up the quest-start screen for the tutorial. Only while the tutorial is unfinished, Awake
 * blocks party input, builds a dedicated start node and a tutorial canvas, and shows a return time
 * 120 seconds ahead. A nonzero chara_data_id_2 in the first party entry chooses the path. That
 * path puts the guide on the start button and shows message 13 at once; otherwise message 10 runs,
 * and its callback re-enables input and points the guide at the third member. Start reveals the
 * tutorial canvas after 1.5 seconds, and the item, return and kick buttons are rewired to show a
 * tutorial message.
 */
using QuaviRex.DataModel.Master;
using UnityEngine;
using System;
using UnityEngine.UI;

public class ControlTutorialInQuestStart : MonoBehaviour
{
    private const string PATH_TUTORIAL_PREFAB = "Prefabs/Tutorial/Canvas_Tutorial";
    private const string PATH_GUIDE_ICON = "Prefabs/Tutorial/TapGuideIcon";
    private const string PATH_NODE_PREFAB = "Prefabs/Tutorial/NewSelectDungeonForTutorial";

    [SerializeField]
    private ControlGlobalNavi navi;

    [SerializeField]
    private InitItemPopup itemPopup;

    [SerializeField]
    private GameObject startController;

    [SerializeField]
    private GraphicRaycaster grc;

    [SerializeField]
    private GameObject thirdMember;

    [SerializeField]
    private ScrollUiButton thirdMemberButton;
    [SerializeField]

    private ScrollUiButton[] buttons;

    [SerializeField]
    private ScrollUiButton[] kickButtons;

    [SerializeField]
    private GraphicRaycaster canvasParty;

    /// <summary>
    /// Not serialized. CreateNode fills it from the node's StartButton/Time child, so Awake can
    /// write to it only after SetTutorial.
    /// </summary>
    private Text returnTime;

    [SerializeField]
    private Script_SpriteStudio_DrawManagerView _fullScreenEffectView;
    
    [SerializeField]
    private QuestStartEffect _questStartEffect;
    private ControlTutorial tutorial;
    private GameObject node;
    private ScrollUiButton startButton;
    private bool isTutorialEnd;
    private bool isPartyFull;

    /// <summary>
    /// Awake has already set isTutorialEnd, so a finished tutorial skips the delayed canvas and the
    /// footer change.
    /// </summary>
    void Start()
    {
        if (isTutorialEnd)
        {
            return;
        }
        Invoke("ShowTutorial", 1.5f);
        navi.SetFooterStatus(ControlGlobalNavi.FOOTER_BTN.ALL);
    }

    void Awake()
    {
        isTutorialEnd = GameData.IsTutorialEnd();
        if (!isTutorialEnd)
        {
            // A zero chara_data_id_2 in the first party entry counts as not full; any other value
            // counts as full.
            if (WebApi.GI().trnUserTable.trn_user_party[0].chara_data_id_2 == 0)
            {
                isPartyFull = false;
            }
            else
            {
                isPartyFull = true;
            }

            // SetDisable blocks input first. SetTutorial then builds the node, which assigns
            // returnTime, and only after that is the text written.
            SetDisable();
            SetTutorial();
            // Return time is 120 seconds after server time; for example, 13:58 shows 14:00.
            TimeSpan timeSpan = new TimeSpan(0, 0, 120);
            DateTime ret = (WebApi.GI().nowSyncTimeServer + timeSpan);
            returnTime.text = string.Format("帰還時間 {0}", ret.ToString("HH:mm"));
        }
    }

    private void ShowTutorial()
    {
        tutorial.gameObject.SetActive(true);
    }

    /// <summary>
    /// Places the node under the party canvas at the start controller's x and z, with y fixed at
    /// -560, and passes the effect views to its button control.
    /// </summary>
    private void CreateNode()
    {
        node = (GameObject)Instantiate(Resources.Load(PATH_NODE_PREFAB));
        node.transform.SetParent(canvasParty.transform);
        node.transform.localScale = Vector3.one;
        Vector3 pos = startController.transform.localPosition;
        pos.y = -560;
        node.transform.localPosition = pos;

        GameObject buttons = node.transform.FindChild("Buttons").gameObject;
        QuestStartButtonControl controlStartButton = buttons.GetComponent<QuestStartButtonControl>();
        controlStartButton.SetEffectObjects(_fullScreenEffectView, _questStartEffect);

        returnTime = node.transform.FindChild("Buttons/StartButton/Time").GetComponent<Text>();
        startButton = node.transform.FindChild("Buttons/StartButton").GetComponent<ScrollUiButton>();
        // The party is checked again at tap time. If the slot is still empty, message 2 shows.
        // Otherwise progress is reported, and only in the server callback are both raycasters
        // disabled and the start effect played.
        startButton.onClick.AddListener(delegate
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            if (WebApi.GI().trnUserTable.trn_user_party[0].chara_data_id_2 == 0)
            {
                tutorial.SetMessage(2);
            }
            else
            {
                WebApi.GI().UpdateTutorialProgress(delegate {
                    grc.enabled = false;
                    canvasParty.enabled = false;
                    controlStartButton.CallShowQuestStartEffect();
                    
               }, 0);
            }            
        });

        Button treasureBoxTap = node.transform.FindChild("TreasureBoxBase").GetComponent<Button>();
        treasureBoxTap.onClick.AddListener(delegate 
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            int dungeonId = -1;
            itemPopup.InitPopup(dungeonId);
        });

        ScrollUiButton item1 = node.transform.FindChild("Buttons/ExpUpButton").GetComponent<ScrollUiButton>();
        ScrollUiButton item2 = node.transform.FindChild("Buttons/RareDropUpButton").GetComponent<ScrollUiButton>();
        ScrollUiButton item3 = node.transform.FindChild("Buttons/Return").GetComponent<ScrollUiButton>();
        ScrollUiButton[] items = { item1, item2, item3 };
        // The exp-up, rare-drop and return buttons lose their existing listeners and show message
        // 1 instead.
        for (int index = 0; index < items.Length; index++)
        {
            items[index].onClick.RemoveAllListeners();
            items[index].onClick.AddListener(delegate
            {
                tutorial.SetMessage(1);
            });
        }
    }

    /// <summary>
    /// Stops raycasts on both canvases, hides the original start controller and disables every
    /// listed button.
    /// </summary>
    private void SetDisable()
    {
        grc.enabled = false;
        canvasParty.enabled = false;
        startController.SetActive(false);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].enabled = false;
        }
    }

    private void SetTutorial()
    {
        // CreateNode must run first so that startButton exists when the full-party path parents
        // the guide to it.
        CreateNode();
        for (int i = 0; i < kickButtons.Length; i++)
        {
            kickButtons[i].onClick.RemoveAllListeners();
            kickButtons[i].onClick.AddListener(delegate { tutorial.SetMessage(1); });
        }

        GameObject tutorialCanvas = (GameObject)Instantiate(Resources.Load(PATH_TUTORIAL_PREFAB));
        tutorial = tutorialCanvas.transform.GetComponent<ControlTutorial>();
        tutorialCanvas.transform.GetComponent<Canvas>().worldCamera = Camera.main;

        GameObject guide = (GameObject)Instantiate(Resources.Load(PATH_GUIDE_ICON));

        int messageId = 10;
        // The full path shows message 13 at once with input re-enabled. The other path leaves
        // input blocked until message 10's callback and then parents the guide to thirdMember.
        if (isPartyFull)
        {
            messageId = 13;
            tutorial.Init(messageId, null);
            tutorialCanvas.SetActive(true);
            thirdMemberButton.enabled = false;
            grc.enabled = true;
            canvasParty.enabled = true;
            guide.transform.SetParent(startButton.transform);
            guide.transform.localScale = startButton.transform.localScale;
        }
        else
        {
            tutorial.Init (messageId, delegate {
                grc.enabled = true;
                canvasParty.enabled = true;
                guide.transform.SetParent (thirdMember.transform);
                guide.transform.localScale = thirdMember.transform.localScale;
            });
        }
    }
}
