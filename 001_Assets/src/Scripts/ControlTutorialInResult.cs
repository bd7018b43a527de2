/*
 * Runs the result-screen tutorial as a chain of three steps, tracked by status, showing messages
 * 21, 23 and 25. Each step destroys the previous tutorial canvas and creates a fresh one. Awake
 * sets the background and victory BGM, hides the result header and canvas, and runs step 1. The
 * callbacks of the first two messages schedule the next step by name after 3 and 2 seconds. Step 1
 * reveals the results with input blocked, step 2 places an attention icon on the fureai frame, and
 * step 3 hides that icon and re-enables input once its message's callback runs.
 */
using QuaviRex.DataModel.Master;
using UnityEngine;
using UnityEngine.UI;

public class ControlTutorialInResult : MonoBehaviour
{
    private const string PATH_TUTORIAL_PREFAB = "Prefabs/Tutorial/Canvas_Tutorial";
    private const string PATH_GUIDE_ICON = "Prefabs/Tutorial/TapGuideIcon";
    private const string PATH_ATTENTION_ICON = "Prefabs/Tutorial/AttentionIcon";

    [SerializeField]
    private Image resultHeaderImage;

    [SerializeField]
    private RawImage backgroundImage;

    [SerializeField]
    private Text resultHeaderText;

    [SerializeField]
    private GameObject resultCanvas;
    
    [SerializeField]
    private GraphicRaycaster grc;

    [SerializeField]
    private Image fureaiFrame;

    [SerializeField]
    private Button nextButton;

    [SerializeField]
    private GameObject time;

    [SerializeField]
    private GameObject rank;

    private ControlTutorial tutorial;
    private bool isTutorialEnd;
    /// <summary>
    /// Holds the step that the next SetTutorial call runs. Each case increments it, so the
    /// scheduled Invoke("SetTutorial") always moves forward.
    /// </summary>
    private int status;
    private GraphicRaycaster treasureGrc;
    private GameObject guide;

    void Awake()
    {
        isTutorialEnd = GameData.IsTutorialEnd();

        AssetBundleUtility.setBackgroundImage(this.backgroundImage, "quest_bg009");
        
        // Skips restarting the victory BGM when it is already playing.
        if ( "bgm_result_win" != MonoSingleton<AudioManager>.instance.playingBGMName() )
        {
            MonoSingleton<AudioManager>.instance.PlayBGMForQuest( AudioManager.QUEST_BGM_TYPE.RESULT_VICTORY );
        }

        SetObjectStatus(false);
        status = 1;
        SetTutorial();
        // On next, stores the raycaster of the object named Canvas_ResultTreasure and disables
        // this component.
        nextButton.onClick.AddListener(delegate {
            treasureGrc = GameObject.Find("Canvas_ResultTreasure").GetComponent<GraphicRaycaster>();
            enabled = false;
        });
        time.SetActive(false);
        rank.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the result header image, header text and result canvas together.
    /// </summary>
    private void SetObjectStatus(bool isOn)
    {
        resultHeaderImage.enabled = isOn;
        resultHeaderText.gameObject.SetActive(isOn);
        resultCanvas.SetActive(isOn);
    }

    private void CallbackNextButton()
    {
    }

    private void SetTutorial()
    {
        switch (status)
        {
            case 1:
                GameObject tutorialCanvas = (GameObject)Instantiate(Resources.Load(PATH_TUTORIAL_PREFAB));
                tutorial = tutorialCanvas.transform.GetComponent<ControlTutorial>();
                tutorialCanvas.transform.GetComponent<Canvas>().worldCamera = Camera.main;
                // When message 21's callback runs, the results appear with the main raycaster off,
                // and step 2 follows three seconds later.
                tutorial.Init(21, delegate
                {
                    SetObjectStatus(true);
                    grc.enabled = false;
                    Invoke("SetTutorial", 3f);
                });
                tutorial.gameObject.SetActive(true);
                status++;
                break;
            case 2:
                // The previous canvas is deactivated and destroyed before its replacement is
                // created, so only one tutorial canvas exists at a time.
                tutorial.gameObject.SetActive(false);
                Destroy(tutorial.gameObject);
                GameObject tutorialCanvasSecond = (GameObject)Instantiate(Resources.Load(PATH_TUTORIAL_PREFAB));
                tutorial = tutorialCanvasSecond.transform.GetComponent<ControlTutorial>();
                tutorialCanvasSecond.transform.GetComponent<Canvas>().worldCamera = Camera.main;
                tutorial.Init(23, delegate {
                    // The attention icon is created here, in step 2's callback, and step 3 hides
                    // it.
                    guide = (GameObject)Instantiate(Resources.Load(PATH_ATTENTION_ICON));
                    guide.transform.SetParent(fureaiFrame.transform);
                    guide.transform.localScale = fureaiFrame.transform.localScale;
                    Invoke("SetTutorial", 2f);
                });
                tutorial.gameObject.SetActive(true);
                status++;
                break;
            case 3:
                tutorial.gameObject.SetActive(false);
                Destroy(tutorial.gameObject);
                GameObject tutorialRewardCanvas = (GameObject)Instantiate(Resources.Load(PATH_TUTORIAL_PREFAB));
                tutorial = tutorialRewardCanvas.transform.GetComponent<ControlTutorial>();
                tutorialRewardCanvas.transform.GetComponent<Canvas>().worldCamera = Camera.main;
                // Main-canvas input stays off until message 25's callback runs.
                tutorial.Init(25, delegate {
                    grc.enabled = true;
                });
                guide.SetActive(false);
                tutorial.gameObject.SetActive(true);
                status++;
                break;
        }
    }
}
