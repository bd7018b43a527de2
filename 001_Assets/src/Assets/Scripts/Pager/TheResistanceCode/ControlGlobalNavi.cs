/*
 * Drives the header and footer navigation bar. On Start it resolves the current scene name, fills
 * the header texts, starts the subtitle strip and marks the footer tab that owns the scene. The
 * scene name is mapped to a footer button through its position in sceneList. It also picks an
 * entry in guidanceList, whose guidance panels are shown once after the tutorial, or again when
 * the guidance button is pressed. SetFooterStatus, footerButonAllActive and SetFooterInteractable
 * are called from outside to grey out, restore or lock the six footer buttons. During the
 * tutorial, SetFooterStatus leaves one button live with a tap guide on it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DBDefinitions;

// フッター・ヘッダーボタンの有効化・無効化 //
public class ControlGlobalNavi : MonoBehaviour
{
	/// <summary>
	/// Values double as indexes into buttonList, which SetFooterStatus builds in the same order;
	/// ALL (6) matches no index and selects the grey-out-everything branch.
	/// </summary>
	public enum FOOTER_BTN
	{
		RETURN = 0,
		HOME,
		QUEST,
		ROOM,
		GACHA,
		MENU,
		ALL
	}
	
	private const string SCENE_HOME = "Home";
    private const string SCENE_HOME_TOUCH = "Touch";
    private const string SCENE_QUEST_AREA_SELECT= "AreaSelect";
	private const string SCENE_QUEST_DUNGEON_SELECT = "DungeonSelect";
	private const string SCENE_QUEST_TALK = "Talk";
	private const string SCENE_QUEST_START = "QuestStart";
	private const string SCENE_QUEST_SEARCH = "Quest";
    private const string SCENE_QUEST_RESULT = "Result";
	private const string SCENE_QUEST_REVIEW = "Review";
	private const string SCENE_ROOM= "Room";
	private const string SCENE_ROOM_JOB_ABILITY = "JobAbility";
	private const string SCENE_ROOM_JOB_CHANGE= "JobChange";
	private const string SCENE_ROOM_EQUIPMENT = "EquipmentList";
	private const string SCENE_ROOM_STILL = "Still";
	private const string SCENE_ROOM_ITEM = "Item";
	private const string SCENE_ROOM_PARTY_STILL = "MemoryForm";
    private const string SCENE_ROOM_COACH_INFO = "CoachInfo";
    private const string SCENE_ROOM_COACH_INFO_DETAIL = "CoachInfoDetail";
	private const string SCENE_ROOM_EQUIPMENT_JOB = "EquipJobForm";
	private const string SCENE_ROOM_MISSION = "Mission";
	private const string SCENE_ROOM_ALBUM = "Album";
	private const string SCENE_GACHA = "Gacha";
	private const string SCENE_MENU = "Menu";
	private const string SCENE_MENU_FRIEND = "Friend";
	private const string SCENE_MENU_PRESENT = "Present";
	private const string SCENE_MENU_STONE_PURCHASE = "HeroStonePurchase";
	private const string SCENE_MENU_TRADE = "Exchange";
	private const string SCENE_MENU_USER_SETTING = "Setting";
	private const string SCENE_MENU_INPUT_CODE = "";       //不要
	private const string SCENE_MENU_LAW = "";              //不要

    private const string SCENE_MULTI_DUNGEON_SELECT = "MultiDungeonSelect";
    private const string SCENE_MULTI_ROOM_SELECT = "MultiQuestRoomSelect";
    private const string SCENE_MULTI_QUEST_START = "MultiQuestStart";
    private const string SCENE_MULTI_EDIT_SETTING = "MultiEditSetting";

	/// <summary>
	/// Resources path of the tap-guide icon that SetFooterStatus attaches to the one button left
	/// active.
	/// </summary>
	private const string PATH_GUIDE_ICON = "Prefabs/Tutorial/TapGuideIcon";
	/// <summary>
	/// Shown as the header title by InitValue; it is not used to identify the scene, which Start
	/// takes from SceneManager.
	/// </summary>
	[SerializeField] private string sceneName;
	[SerializeField] private Text textSceneName;
	[SerializeField] private Text textUserName;
	[SerializeField] private Text textCoin;
	[SerializeField] private Text textStone;
	[SerializeField] private Text textFriend;

    //ボタン//
    [SerializeField] private Button btnReturn;
    [SerializeField] private Button btnHome;
    [SerializeField] private Button btnQuest;
    [SerializeField] private Button btnRoom;
    [SerializeField] private Button btnGacha;
    [SerializeField] private Button btnMenu;
    /// <summary>
    /// Activated by SetFooterStatus to cover the header while the footer is locked down.
    /// </summary>
    [SerializeField] private GameObject headerGuard;
	[SerializeField] private ControlSubtitle controlSubtitle;

    /// <summary>
    /// Highest sceneList index for each footer tab, read by GetButton: 0–1 Home, 2 Gacha (exact
    /// match only), 3–13 Quest, 14–25 Room, 26–33 Menu. Any edit to sceneList order must move these
    /// bounds with it.
    /// </summary>
    private const int TYPE_HOME = 1;
	private const int TYPE_GACHA = 2;
	private const int TYPE_QUEST = 13;
	private const int TYPE_ROOM = 25;
	private const int TYPE_MENU = 33;

	/// <summary>
	/// Scene name resolved in Start; it drives GetButton, BaseSceneNow and both guidance lookups.
	/// </summary>
	private string currentScene;
	private List<string> sceneList;
	private List<Button> buttonList;
	private List<GuidanceSet> guidanceList;

	/// <summary>
	/// Grey tint put on locked buttons, and the white tint that footerButonAllActive and
	/// SetFooterStatus restore.
	/// </summary>
	private Color32 disableColor;
	private Color32 originColor;

	/// <summary>
	/// One guidance entry: the scene it belongs to, a guidance number used both in the PlayerPrefs
	/// seen-key and in texture names, and how many textures the panel has.
	/// </summary>
	private struct GuidanceSet
	{
		public string _sceneName;
		public int _guidanceNo;
		public int _guidanceNum;

		public GuidanceSet(string sceneName, int guidanceNo, int guidanceNum)
		{
			_sceneName = sceneName;
			_guidanceNo = guidanceNo;
			_guidanceNum = guidanceNum;
		}
	}

	//コンストラクタ
	public ControlGlobalNavi()
	{
		sceneList = new List<string>();
        sceneList.Add(SCENE_HOME);
        sceneList.Add(SCENE_HOME_TOUCH);
        sceneList.Add(SCENE_GACHA);
        sceneList.Add(SCENE_QUEST_AREA_SELECT);
        sceneList.Add(SCENE_QUEST_DUNGEON_SELECT);
		sceneList.Add(SCENE_QUEST_TALK);
		sceneList.Add(SCENE_QUEST_START);
		sceneList.Add(SCENE_QUEST_SEARCH);
        sceneList.Add(SCENE_QUEST_RESULT);
        sceneList.Add(SCENE_QUEST_REVIEW);
        sceneList.Add(SCENE_MULTI_DUNGEON_SELECT);
        sceneList.Add(SCENE_MULTI_ROOM_SELECT);
        sceneList.Add(SCENE_MULTI_QUEST_START);
        sceneList.Add(SCENE_MULTI_EDIT_SETTING);
		sceneList.Add(SCENE_ROOM);
		sceneList.Add(SCENE_ROOM_ALBUM);
		sceneList.Add(SCENE_ROOM_COACH_INFO);
        sceneList.Add(SCENE_ROOM_COACH_INFO_DETAIL);
        sceneList.Add(SCENE_ROOM_EQUIPMENT);
		sceneList.Add(SCENE_ROOM_EQUIPMENT_JOB);
		sceneList.Add(SCENE_ROOM_ITEM);
		sceneList.Add(SCENE_ROOM_JOB_ABILITY);
		sceneList.Add(SCENE_ROOM_JOB_CHANGE);
		sceneList.Add(SCENE_ROOM_MISSION);
		sceneList.Add(SCENE_ROOM_PARTY_STILL);
		sceneList.Add(SCENE_ROOM_STILL);
		sceneList.Add(SCENE_MENU);
		sceneList.Add(SCENE_MENU_FRIEND);
        sceneList.Add("");                  //INDEX28は不要
        sceneList.Add("");                  //INDEX29は不要
        sceneList.Add(SCENE_MENU_PRESENT);
		sceneList.Add(SCENE_MENU_STONE_PURCHASE);
		sceneList.Add(SCENE_MENU_TRADE);
		sceneList.Add(SCENE_MENU_USER_SETTING);

		// Example: Gacha, 500, 3 loads textures guidance_500_1 to guidance_500_3; a count of 1
		// uses the plain name guidance_{no} instead.
		guidanceList = new List<GuidanceSet>();
		guidanceList.Add(new GuidanceSet(SCENE_GACHA, 500, 3));
		guidanceList.Add(new GuidanceSet(SCENE_ROOM_PARTY_STILL, 460, 1));
		guidanceList.Add(new GuidanceSet(SCENE_ROOM_MISSION, 240, 1));
		guidanceList.Add(new GuidanceSet(SCENE_ROOM_EQUIPMENT_JOB, 480, 2));
		guidanceList.Add(new GuidanceSet(SCENE_ROOM_STILL, 440, 1));
		guidanceList.Add(new GuidanceSet(SCENE_ROOM_EQUIPMENT, 430, 2));
		guidanceList.Add(new GuidanceSet(SCENE_ROOM_JOB_CHANGE, 420, 1));
		guidanceList.Add(new GuidanceSet(SCENE_ROOM_JOB_ABILITY, 410, 1));
		guidanceList.Add(new GuidanceSet(SCENE_QUEST_AREA_SELECT, 300, 1));
		guidanceList.Add(new GuidanceSet(SCENE_QUEST_SEARCH, 310, 4));
		guidanceList.Add(new GuidanceSet(SCENE_MENU_FRIEND, 230, 1));
		guidanceList.Add(new GuidanceSet(SCENE_ROOM_ITEM, 450, 1));
		guidanceList.Add(new GuidanceSet(SCENE_MENU_TRADE, 520, 1));

		disableColor = new Color32 (100, 100, 100, 255);
		originColor = new Color32 (255, 255, 255, 255);
	}

	void Start()
	{        
        // Prefer the scene name tracked by the SceneManager object; fall back to Unity's loaded
        // level name when no such object exists.
        GameObject manager = GameObject.Find("SceneManager");
        if (manager)
        {
            currentScene = manager.GetComponent<SceneManager>().GetCurrentScene();
        }
        else
        {
            currentScene = Application.loadedLevelName;
        }

		//初期化
		InitValue();

		// The navi's own RectTransform width is handed to the subtitle strip as the screen width
		// for its scroll bounds.
		float screenWidth = 0;
		Rect r = GetComponent<RectTransform>().rect;
		screenWidth = r.width;

		//字幕があるシーンじゃないと処理しない
		if (controlSubtitle.gameObject.activeInHierarchy) 
		{
			controlSubtitle.Init(screenWidth);
		}

        //Quest情報にアクセスできなかった時はBtn押下時の動作なし//
        if (null != QuestManager.Instance)
        {
            // When a quest is in progress for the selected tab (single quest on NORMAL, multi
            // quest on COOP), the Quest button bypasses its inspector target. Its first persistent
            // listener is switched off, and a runtime listener sends the player straight to the
            // Quest scene.
            if ((QuestManager.ActiveQuest != null && SingletonMono<GameDataManager>.Instance.QuestTab == AreaSelectTabControl.selectTab.NORMAL)
                || QuestManager.MultiQuest != null && SingletonMono<GameDataManager>.Instance.QuestTab == AreaSelectTabControl.selectTab.COOP)
            {

                //----クエスト押下時の遷移を変更----//
                btnQuest.onClick.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.Off);
                btnQuest.onClick.AddListener
                (
                    () =>
                    {
                        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                        MonoSingleton<SceneManager>.instance.moveScene(SCENE_QUEST_SEARCH);
                    }
                );
            }
        }
        
        
        SetFooterButtonImage();

		//チュートリアルが終わってるか
		bool isTutorialEnd = GameData.IsTutorialEnd();
		if(isTutorialEnd)
		{
			// Only the first guidanceList entry for the scene is considered; the break after it
			// runs whether or not that entry was already seen. The callback below reads
			// guidanceIndex itself, not a copy, so the break also keeps that variable fixed on the
			// matched entry.
			for(int guidanceIndex = 0; guidanceList.Count > guidanceIndex; guidanceIndex++)
			{
				if(currentScene == guidanceList[guidanceIndex]._sceneName)
				{
					int guidanceNo = guidanceList[guidanceIndex]._guidanceNo;

					// The seen-flag key is the PlayerPrefs prefix followed by the guidance number,
					// e.g. prefix + 500 for Gacha; a missing key reads as 0, meaning unseen.
					int guidanceGetFlg = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_GUIDANCE_ID + guidanceNo, 0);
					//見たことない？
					if(0 == guidanceGetFlg)
					{
						// The flag is stored before the panel is built, so the automatic display
						// is not repeated on later visits.
						PlayerPrefs.SetInt(
							PlayerPrefsUtility.PLAYER_PREFS_GUIDANCE_ID + guidanceNo, 
							1);
						GameObject prefabGuidance = (GameObject)Instantiate(Resources.Load(GuidanceControl.PATH_GUIDANCE));
						Transform trGuidance = prefabGuidance.transform;
						trGuidance.SetParent(transform);
						// SetParent keeps world values by default, so position, corner offsets and
						// scale are reset here to stretch the panel over this navi's rect.
						trGuidance.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
						trGuidance.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);
						trGuidance.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);

						trGuidance.localScale = new Vector3(1f, 1f, 1f);
					
						GuidanceControl guidanceControl = prefabGuidance.GetComponent<GuidanceControl>();

						//チュートリアル・ガイダンスを表示させるべきか
						AssetBundleManager.instance.loadAssetBundle((AssetBundle loadedAsset) =>
						{
							//表示させるべきT
							int guidnaceNum = guidanceList[guidanceIndex]._guidanceNum;
							// Texture count comes from the entry; e.g. Room Equipment (430, 2)
							// fills two slots from guidance_430_1 and guidance_430_2.
							Texture[] guidanceArray = new Texture[guidnaceNum];

							if(1 == guidnaceNum)
							{
								guidanceArray[0] = loadedAsset.Load(string.Format("guidance_{0}", guidanceNo), typeof(Texture)) as Texture;
							}
							else
							{
								for(int enumNo = 0; guidnaceNum > enumNo; enumNo++)
								{
									guidanceArray[enumNo] = loadedAsset.Load(string.Format("guidance_{0}_{1}", guidanceNo, (enumNo + 1)), typeof(Texture)) as Texture;
								}
							}
							guidanceControl.AddPanel(guidanceArray);
							return false;
						}, AssetBundleManager.ResourceType.GUIDANCE, 0, guidanceNo);
					}
					//既に見たことあるので何もした
					break;
				}
			}
		}
	}

	//初期化//
	void InitValue()
	{
		// The header shows the serialized sceneName and the name of the first record in the
		// player's user table.
		textSceneName.text = sceneName;
		textUserName.text = WebApi.GI().trnUserTable.trn_user_player[0].name.ToString();
	}

	/// <summary>
	/// Marks the footer tab owning the current scene. On a top-level scene its button is made
	/// non-interactable; on a sub-scene it stays clickable but shows its disabled sprite.
	/// SetFooterStatus later treats either state as a button that must stay greyed.
	/// </summary>
	void SetFooterButtonImage()
	{
		//現在のシーンよりFooterを判定　BaseSceneでなければ有効化//
		Button baseButton = GetButton();

		//Homeが無効な時にバグる
		if (BaseSceneNow())
		{
			baseButton.interactable = false ;
		}
		else
		{
			baseButton.image.sprite = baseButton.spriteState.disabledSprite;
		}		
	}

	/// <summary>
	/// True for the five scenes that the footer tabs open directly.
	/// </summary>
	bool BaseSceneNow()
	{
		switch (currentScene)
		{
			case SCENE_HOME:
            case SCENE_MENU:
            case SCENE_QUEST_AREA_SELECT:
			case SCENE_ROOM:
			case SCENE_GACHA:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Finds the current scene's index in sceneList and maps it to a tab by the TYPE_ range bounds.
	/// An unmatched name leaves the index at 0 and so yields btnHome. Example: Still is index 25;
	/// it fails the Home, Gacha and Quest checks, then meets TYPE_ROOM 25 &gt;= 25 and gives
	/// btnRoom.
	/// </summary>
	Button GetButton()
	{
		int sceneListCount = sceneList.Count;
		int sceneNo = 0;

		for(int i=0; i<sceneListCount; i++)
		{
			if(sceneList[i]==currentScene)
			{
				sceneNo = i;
				break;
			}
		}

		if (TYPE_HOME >= sceneNo)
		{
			return btnHome;
		}
		else if(TYPE_GACHA == sceneNo)
		{
			return btnGacha;
		}
		else if (TYPE_QUEST >= sceneNo)
		{
			return btnQuest;
		}
		else if (TYPE_ROOM >= sceneNo)
		{
			return btnRoom;
		}
		else if (TYPE_MENU >= sceneNo)
		{
			return btnMenu;
		}
		return null;
	}
	//---------- Public Method ----------//

	//スターンモードのための「もっとほしい」処理 
	public void CallHeroStonePurchaseScene()
	{
		// Does nothing when already on the purchase scene, so repeated presses there don't reload
		// it.
		if(SCENE_MENU_STONE_PURCHASE != MonoSingleton<SceneManager>.instance.GetCurrentScene())
		{
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
			MonoSingleton<SceneManager>.instance.moveScene(SCENE_MENU_STONE_PURCHASE);
		}
	}

	/// <summary>
	/// Locks the footer for tutorial use. ALL greys every button. Any other value greys all but the
	/// button whose index equals the value; that button gets a tap-guide icon and a click that
	/// records the QUEST tutorial step and then opens AreaSelect, whichever button it is.
	/// </summary>
	public void SetFooterStatus(FOOTER_BTN btn)
	{
	    // Built on first call in FOOTER_BTN order, so (int)btn indexes it directly;
	    // SetFooterInteractable also rebuilds it.
	    if (buttonList == null)
	    {
            buttonList = new List<Button>(){btnReturn, 
                                            btnHome, 
                                            btnQuest, 
                                            btnRoom, 
                                            btnGacha, 
                                            btnMenu};
	    }

		// InterHandの操作を防ぐ
		headerGuard.SetActive(true);
		
		if (FOOTER_BTN.ALL == btn)
		{
			for (int i = 0; i < buttonList.Count; i++)
			{
				// Buttons already marked as the current tab (non-interactable or showing the
				// disabled sprite) are forced fully disabled with the disabled sprite. The others
				// keep their sprite and instead have the Button component turned off, which also
				// stops clicks.
				if(false == buttonList[i].interactable 
				   || buttonList[i].image.sprite == buttonList[i].spriteState.disabledSprite)
				{
					buttonList[i].interactable = false;
					buttonList[i].image.sprite = buttonList[i].spriteState.disabledSprite ;
					 
					//ImageのColorは白になってるのに表示が灰色のことがある
					buttonList[i].image.color = disableColor;                            

				}
				else
				{
					buttonList[i] .enabled= false ;
					buttonList[i].image.color = disableColor; 
				}
			}
		}
		else
		{
			// Example: QUEST gives 2, so btnQuest stays live and the other five are greyed.
			int target = (int)btn;

			for(int i = 0; i < buttonList.Count; i++)
			{
				if ( target == i)
				{
					// The icon takes the button's scale so it matches the button's size.
					GameObject objTutorialIcon = (GameObject)Instantiate(Resources.Load(PATH_GUIDE_ICON));
					objTutorialIcon.transform.SetParent(buttonList[i].transform);
					objTutorialIcon.transform.localScale = buttonList[i].transform.localScale;

					//いったんボタン押せるようにして
					buttonList[i].image.color = originColor;
					buttonList[i].enabled = true;
					buttonList[i].interactable = true;

					buttonList[i].onClick = null;			//Dummy ButtonClickedEventがnullだとエラーになる
					// A fresh event replaces every listener, inspector ones included, so only the
					// tutorial action below runs.
					buttonList[i].onClick = new Button.ButtonClickedEvent();
					//背景生成のためクエストセレクトのボタン処理と左右違う
					buttonList[i].onClick.AddListener
					( 
						() =>
						{
							MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
							// The scene change runs from the callback handed to
							// UpdateTutorialProgress rather than directly in the click.
							WebApi.GI().UpdateTutorialProgress(
								() =>
								{
									MonoSingleton<SceneManager>.instance.moveScene(SCENE_QUEST_AREA_SELECT);
								}
							, (int) TutorialProgress.QUEST );
						}
					);
					// Skips the greying below for the live button.
					continue;
				}

				// Same greying rule as the ALL branch.
				if ( false == buttonList[i].interactable 
				    || buttonList[i].image.sprite == buttonList[i].spriteState.disabledSprite)
				{
					buttonList[i].interactable = false;
					buttonList[i].image.sprite = buttonList[i].spriteState.disabledSprite;
					buttonList[i].image.color = disableColor;
				}
				else
				{
					buttonList[i].enabled = false;
					buttonList[i].image.color = disableColor;
				}
			}
		}
	}
	
	/// <summary>
	/// Undoes the greying from SetFooterStatus on all six buttons: white tint, component enabled,
	/// interactable. Sprites, listeners and the tap-guide icon are left as they are.
	/// </summary>
	public void footerButonAllActive()
	{
		List<Button> buttons = new List<Button>(){btnReturn, 
			btnHome, 
			btnQuest, 
			btnRoom, 
			btnGacha, 
			btnMenu};
		
		foreach(Button button in buttons)
		{
			button.image.color = originColor;
			button.enabled = true;
			button.interactable = true;
		}
	}
	
	//ガイダンスボタン押下用//
	public void OnPushedGuidanceButton()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		// Same panel setup as in Start, but with no seen-flag check, so the current scene's
		// guidance opens on every press; scenes without an entry only get the button sound.
		for(int guidanceIndex = 0; guidanceList.Count > guidanceIndex; guidanceIndex++)
		{
			if(currentScene == guidanceList[guidanceIndex]._sceneName)
			{
				int guidanceNo = guidanceList[guidanceIndex]._guidanceNo;

				GameObject prefabGuidance = (GameObject)Instantiate(Resources.Load(GuidanceControl.PATH_GUIDANCE));
				Transform trGuidance = prefabGuidance.transform;
				trGuidance.SetParent(transform);
				trGuidance.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
				trGuidance.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);
				trGuidance.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
				trGuidance.localScale = new Vector3(1f, 1f, 1f);
				
				GuidanceControl guidanceControl = prefabGuidance.GetComponent<GuidanceControl>();
				
				//チュートリアル・ガイダンスを表示させるべきか
				AssetBundleManager.instance.loadAssetBundle((AssetBundle loadedAsset) =>
				                                            {
					//表示させるべきT
					int guidnaceNum = guidanceList[guidanceIndex]._guidanceNum;
					Texture[] guidanceArray = new Texture[guidnaceNum];
					
					if(1 == guidnaceNum)
					{
						guidanceArray[0] = loadedAsset.Load(string.Format("guidance_{0}", guidanceNo), typeof(Texture)) as Texture;
					}
					else
					{
						for(int enumNo = 0; guidnaceNum > enumNo; enumNo++)
						{
							guidanceArray[enumNo] = loadedAsset.Load(string.Format("guidance_{0}_{1}", guidanceNo, (enumNo + 1)), typeof(Texture)) as Texture;
						}
					}
					guidanceControl.AddPanel(guidanceArray);
					return false;
				}, AssetBundleManager.ResourceType.GUIDANCE, 0, guidanceNo);
				break;
			}
		}	
	}

	/// <summary>
	/// Sets interactable on all six buttons at once, rebuilding buttonList in FOOTER_BTN order each
	/// time. Tint, sprite and the enabled flag are left alone, so buttons switched off by
	/// SetFooterStatus stay unclickable even when passed true.
	/// </summary>
	public void SetFooterInteractable (bool flg)
	{
		buttonList = new List<Button>(){btnReturn, 
			btnHome, 
			btnQuest, 
			btnRoom, 
			btnGacha, 
			btnMenu};

		foreach(Button button in buttonList)
		{
			button.interactable = flg;
		}
	}
}
