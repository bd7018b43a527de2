/*
 * Sets up the dungeon-select screen during an unfinished tutorial. Awake turns off the real
 * selection control and the raycaster, adds a tutorial dungeon node, rewires the start button to
 * open QuestStart and relabels the dungeon. It also requests a background texture from an asset
 * bundle. Start updates the footer and, after 1.5 seconds, ShowTutorial restores input and puts a
 * tap guide on the start button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlTutorialInDungeonSelect : MonoBehaviour
{
    [SerializeField]
    Button              startButton;
    [SerializeField]
    Text                dungeonName;
    [SerializeField]
    ControlGlobalNavi   navi;
    [SerializeField]
    GraphicRaycaster    grc;
    [SerializeField]
    GameObject          scrollbar;
    [SerializeField]
    GameObject          content;
    [SerializeField]
    DungeonSelectControl selectControl;
    [SerializeField]
    InitItemPopup       itemPopup;
    [SerializeField]
    GameObject          monsterIcon;
    [SerializeField]
    GameObject          monsterIconParent;
    [SerializeField]
    RawImage            backgroundImage;

    private const string PATH_TUTORIAL_PREFAB = "Prefabs/Tutorial/Canvas_Tutorial";
    private const string PATH_NODE_PREFAB       = "Prefabs/Tutorial/DungeonNodeForTutorial";
    private const string PATH_GUIDE_ICON        = "Prefabs/Tutorial/TapGuideIcon";

    private bool        isTutorialEnd;
    private GameObject  node;

    void Awake()
    {
        isTutorialEnd = GameData.IsTutorialEnd();
        if (!isTutorialEnd)
        {
            SetDisable();
            SetTutorial();

            AssetBundleManager.instance.loadAssetBundle((AssetBundle ab) =>
            {
                // バンドルにパッケージされているオブジェクト名一覧を出力
                AssetBundleUtility.debugAllNameLog(ab, "background : ");

                backgroundImage.texture = ab.Load("quest_bg009s", typeof(Texture)) as Texture;

                return false;
            },
            AssetBundleManager.ResourceType.BACKGROUND,
            AssetBundleUtility.getBackgroundId("quest_bg009"),
            0, 0);
        }
    }

    void Start()
    {
        if (isTutorialEnd) return;

        Invoke("ShowTutorial", 1.5f);
        navi.SetFooterStatus(ControlGlobalNavi.FOOTER_BTN.ALL);
    }

    void ShowTutorial()
    {
        // Raycasts have been off since SetDisable, so taps on this screen start working only here,
        // 1.5 seconds after Start.
        grc.enabled = true;

        GameObject guide = Instantiate(
            (GameObject)Resources.Load(PATH_GUIDE_ICON)
        ) as GameObject;
        guide.transform.SetParent(startButton.transform);
        guide.transform.localScale = startButton.transform.localScale;
    }

    void CreateNode()
    {
        node = Instantiate(
            (GameObject)Resources.Load(PATH_NODE_PREFAB)
            ) as GameObject;

        node.transform.SetParent(content.transform);
        node.transform.localScale = content.transform.localScale;

        // Assigning a fresh event discards the still image's prefab listeners, so its tap only
        // plays the button sound and opens the item popup with id -1.
        Button stillBtn = node.transform.FindChild("StillImage").GetComponent<Button>();
        stillBtn.onClick = null;
        stillBtn.onClick = new Button.ButtonClickedEvent();
        stillBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

            int id = -1;
            itemPopup.InitPopup(id);
        });

        // The node's own button gets only the sound and leads nowhere, leaving the start button as
        // the way forward.
        Button button = node.GetComponent<Button>();
        button.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        });
    }

    void SetDisable()
    {
        // Disabling DungeonSelectControl stops its per-frame Unity callbacks while the tutorial
        // owns the screen.
        selectControl.enabled = false;
        grc.enabled = false;
        scrollbar.SetActive(false);

        CreateNode();
    }

    void SetTutorial()
    {
        // Adds one monster-family icon under monsterIconParent; setIconImage picks its sprite by
        // name.
        GameObject monster = Instantiate(monsterIcon) as GameObject;
        monster.transform.SetParent(monsterIconParent.transform);
        monster.GetComponent<MonsterFamilyIcon>().setIconImage("mon_family_icon01");

        // RemoveAllListeners clears only listeners added in code, so the button's code-added
        // handler is now just the move to QuestStart.
        startButton.onClick.RemoveAllListeners();
        startButton.onClick.AddListener(() =>
        {
            MonoSingleton<SceneManager>.instance.moveScene("QuestStart");
        });

        dungeonName.text = "チュートリアルクエスト";
    }
}
