/*
 * Drives the home screen's tutorial steps from the saved tutorial progress held in status. Awake
 * hides and blocks the whole canvas group through SetObjectStatus, then SetTutorial builds the
 * tutorial canvas for the current step, and Start shows it after 1.5 seconds. Steps 0 and 5, and
 * step 4 without the stored key, each create a canvas. Step 5's completion moves on to step 6,
 * which reuses that canvas and ends with a login call routing to Bonus or Home. Status 4 with the
 * END_OF_4 preference already set takes its own path: no tutorial, a visible but guarded home UI,
 * and a tap guide at the coin base.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlTutorialInHome : MonoBehaviour
{
    [SerializeField]
    GameObject[]        objects;
    [SerializeField]
    ControlGlobalNavi   navi;
    [SerializeField]
    CanvasGroup         cg;
    [SerializeField]
    GraphicRaycaster    grc;

    [SerializeField]
    ControlHeaderData   headerController;
    [SerializeField]
    GameObject          questState;
    [SerializeField]
    GameObject          charaIcons;
    [SerializeField]
    GameObject          menu;
    [SerializeField]
    GameObject          baseCoin;
    [SerializeField]
    InitPopup           popupMng;
    [SerializeField]
    GameObject          popup;
    [SerializeField]
    GameObject          banner;

    private const string PATH_TUTORIAL_PREFAB = "Prefabs/Tutorial/Canvas_Tutorial";
    private const string PATH_GUIDE_ICON = "Prefabs/Tutorial/TapGuideIcon";

    private ControlTutorial tutorial;
    private int             status;
    private bool            isTutorialEnd;
    private GameObject      plane;
    private GameObject      live2dCanvas;

    void Awake()
    {
        isTutorialEnd = GameData.IsTutorialEnd();
        if (!isTutorialEnd)
        {
            status = GameData.GetTutorialProgress();
            SetObjectStatus(false);
            SetTutorial();
        }
    }

    void Start()
    {
        if (isTutorialEnd) return;

        // Both objects are looked up by their clone names, so they must already exist in the scene
        // by the time Start runs.
        plane = GameObject.Find("Plane(Clone)");
        live2dCanvas = GameObject.Find("Live2D_Canvas(Clone)");
        navi.SetFooterStatus(ControlGlobalNavi.FOOTER_BTN.ALL);

        // This is the same test as in SetTutorial, where case 4 returned without creating a
        // tutorial, so the Live2D canvas is shown instead of invoking ShowTutorial on a null
        // tutorial.
        if (status == 4 && PlayerPrefs.HasKey(PlayerPrefsUtility.PLAYER_PREFS_TUTORIAL_END_OF_4))
        {
            live2dCanvas.SetActive(true);
        }
        else
        {
            Invoke("ShowTutorial", 1.5f);
        }
    }

    void ShowTutorial()
    {
        tutorial.gameObject.SetActive(true);
    }

    void SetObjectStatus(bool isOn)
    {
        // A zero alpha with the raycaster off hides the canvas group and blocks all input on the
        // canvas.
        if (isOn)   cg.alpha = 1.0f;
        else        cg.alpha = 0.0f;
        grc.enabled = isOn;

        if (status == 4 && PlayerPrefs.HasKey(PlayerPrefsUtility.PLAYER_PREFS_TUTORIAL_END_OF_4))
        {
        }
        else
        {
            for (int i = 0; i < objects.Length; i++)
            {
                objects[i].SetActive(false);
            }
        }

        if (status == 4 && PlayerPrefs.HasKey(PlayerPrefsUtility.PLAYER_PREFS_TUTORIAL_END_OF_4))
        {
            cg.alpha = 1f;
            grc.enabled = true;
            CreateGuardImage(banner);
            CreateGuardImage(questState);
            CreateGuardImage(charaIcons);
            CreateGuardImage(menu);

            // The guide is parented and scaled while inactive and only then activated, so it
            // appears already in place; pivot (0.5, 2.0) moves it off its parent's anchor.
            GameObject guide = Instantiate(
                (GameObject)Resources.Load(PATH_GUIDE_ICON)
            ) as GameObject;

            guide.SetActive(false);
            guide.transform.SetParent(baseCoin.transform);
            guide.transform.localScale = Vector3.one;
            RectTransform rect = guide.GetComponent<RectTransform>();
            rect.pivot = new Vector2(0.5f, 2.0f);
            guide.SetActive(true);
        }
    }

    void CreateGuardImage(GameObject target)
    {
        GameObject image = new GameObject();
        image.name = "GuardObject";
        image.transform.SetParent(target.transform);
        image.transform.localPosition = new Vector3(0,0,0);
        image.transform.localScale = Vector3.one;

        RectTransform rct = target.GetComponent<RectTransform>();

        // A zero-width target gets a 640-unit-wide guard; the height has no such fallback.
        float tmp = rct.rect.width;
        if(tmp == 0)
        {
            tmp = 640f;
        }

        Image img = image.AddComponent<Image>();
        img.rectTransform.sizeDelta = new Vector2(tmp, rct.rect.height);
        img.color = new Color32(0, 0, 0, 0);

        Button btn = image.AddComponent<Button>();
        btn.onClick.AddListener(()=> {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
            popupMng.gameObject.SetActive(true);
            popupMng.SetMessage(InitPopup.POPUP_TYPE.WARNING_TUTORIAL_EQUIPJOB);
            popup.SetActive(true);
        });
    }


    void SetTutorial()
    {
        switch (status)
        {
            case 0:
                GameObject prefab = Instantiate(
                    (GameObject)Resources.Load(PATH_TUTORIAL_PREFAB)
                ) as GameObject;

                tutorial = prefab.transform.GetComponent<ControlTutorial>();
                prefab.transform.GetComponent<Canvas>().worldCamera = Camera.main;

                // Finishing step 0 switches the footer to its QUEST state.
                tutorial.Init(2, () =>
                 {
                     navi.SetFooterStatus(ControlGlobalNavi.FOOTER_BTN.QUEST);
                 });

                break;
            case 4:
                // Once step 4's tutorial has finished, the stored key makes later visits skip it.
                if(PlayerPrefs.HasKey(PlayerPrefsUtility.PLAYER_PREFS_TUTORIAL_END_OF_4))
                {
                    return;
                }

                GameObject prefab2 = Instantiate(
                    (GameObject)Resources.Load(PATH_TUTORIAL_PREFAB)
                ) as GameObject;

                tutorial = prefab2.transform.GetComponent<ControlTutorial>();
                prefab2.transform.GetComponent<Canvas>().worldCamera = Camera.main;

                tutorial.Init(30, () =>
                 {
                     // Storing the key before reloading Home sends the reloaded scene down the
                     // guarded path in SetObjectStatus and Start.
                     PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_TUTORIAL_END_OF_4, 1);
                     MonoSingleton<SceneManager>.instance.moveScene("Home");
                 });
                break;
            case 5:
                GameObject prefab3 = Instantiate(
                    (GameObject)Resources.Load(PATH_TUTORIAL_PREFAB)
                ) as GameObject;

                tutorial = prefab3.transform.GetComponent<ControlTutorial>();
                prefab3.transform.GetComponent<Canvas>().worldCamera = Camera.main;

                tutorial.Init(35,
                    () =>
                    {
                        // After the coach name popup closes, status becomes 6 and SetTutorial
                        // re-enters case 6 on the same tutorial object, then the header is
                        // refreshed.
                        tutorial.ShowCoachNamePopup(()=>{
                            status = 6;
                            SetTutorial();
                            headerController.UpdateHeaderDatas();
                        });
                    });
                break;
            case 6:
                // Case 6 creates no canvas and relies on tutorial having been set by case 5 in
                // this scene.
                tutorial.Init(37,
                    () =>
                    { 
                        // The login response goes to CheckBonus first, so BonusData's ID lists are
                        // filled before they are counted.
                        WebApi.GI().player_Login((LitJson.JsonData org)=>{
                            CheckBonus(org);

                            if (MonoSingleton<BonusData>.instance.LoginRewardRecordIDs.Count != 0 || MonoSingleton<BonusData>.instance.SurpriseRewardRecordIDs.Count != 0)
                            {
                                // ボーナスがあればボーナスへ
                                MonoSingleton<SceneManager>.instance.moveScene("Bonus");
                            }
                            else
                            {
                                // player_Loginでとれる情報はここで終わり
                                MonoSingleton<SceneManager>.instance.moveScene("Home");
                            }

                        }, this, true);
                    });
                break;
        }
    }

    /// <summary>
    /// Collects bonus IDs from the login response. The IDictionary cast is used for Contains, so a
    /// response without BonusInfo returns without touching BonusData. For each entry in the login
    /// and surprise arrays, only its first element is parsed as an int; for login [[12, ...], [15,
    /// ...]] it records 12 and 15.
    /// </summary>
    void CheckBonus(LitJson.JsonData org)
    {
        System.Collections.IDictionary dict = org;
        if (!dict.Contains(KEYS.BonusInfo.ToString()))
        {
            return;
        }

        if (org[KEYS.BonusInfo.ToString()] != null)
        {
            LitJson.JsonData bonusInfo = org[KEYS.BonusInfo.ToString()];

            if (bonusInfo[KEYS.login.ToString()] != null)
            {
                LitJson.JsonData login = bonusInfo[KEYS.login.ToString()];
                for (int i = 0; i < login.Count; i++)
                {
                    MonoSingleton<BonusData>.instance.SetLoginRewardRecordID(int.Parse(login[i][0].ToString()));
                }
            }

            if (bonusInfo[KEYS.surprise.ToString()] != null)
            {
                LitJson.JsonData surprise = bonusInfo[KEYS.surprise.ToString()];
                for (int i = 0; i < surprise.Count; i++)
                {
                    MonoSingleton<BonusData>.instance.SetSurpriseRewardRecordID(int.Parse(surprise[i][0].ToString()));
                }
            }
        }
    }

    /// <summary>
    /// Member names are used through ToString() as JSON keys, so renaming a member changes the key
    /// looked up.
    /// </summary>
    private enum KEYS
    {
        BonusInfo,
        login,
        mst_login_reward_id,
        surprise,
    }
}
