/*
 * Sets up a home quest button for either the normal or the multi quest. Start picks the quest that
 * matches the inspector type and sets the sprite to start, progress or result. It adds a click
 * listener that sets the area tab and moves to AreaSelect or Quest. For an existing quest it
 * activates HomeQuestTimeUpdate, whose callback switches to the result sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HomeQuestStateController : MonoBehaviour {

    [SerializeField]
    private QuestType m_questType;

    [SerializeField]
    private Image m_questButtonImage;

    [SerializeField]
    private Button m_questButton;

    [SerializeField]
    private Image m_questOuterCircleImage;

    [SerializeField]
    HomeQuestTimeUpdate m_timeUpdate;

    [SerializeField]
    private Sprite m_searchStart;

    [SerializeField]
    private Sprite m_searchProgress;

    [SerializeField]
    private Sprite m_searchResult;

    /// <summary>
    /// The inspector value chooses between QuestManager.ActiveQuest with the normal tab and
    /// QuestManager.MultiQuest with the coop tab.
    /// </summary>
    private enum QuestType {
        NORMAL,
        MULTI
    };

	// Use this for initialization
	void Start () {
        Quest quest = QuestManager.ActiveQuest;
        AreaSelectTabControl.selectTab tab = AreaSelectTabControl.selectTab.NORMAL;

        if( m_questType == QuestType.MULTI ) {
	        quest = QuestManager.MultiQuest;
            tab = AreaSelectTabControl.selectTab.COOP;
        }

        setQuestButtonState( quest, tab );
	}
	
    private void setQuestButtonState( Quest quest, AreaSelectTabControl.selectTab tab ) {
        Sprite imageSprite = m_searchStart;

        string moveSceneName = "AreaSelect";

        // With no quest, the button shows the start sprite and leads to AreaSelect; with one, it
        // leads to the Quest scene.
        if ( quest != null ) {
            moveSceneName = "Quest";
            // The timer starts even for an already finished quest; it then reports completion on
            // its first update.
            setQuestTime( quest.EndTime );
            if( quest.Finished ) {
                imageSprite = m_searchResult;
            } else {
                imageSprite = m_searchProgress;
            }
        }

        setButtonImage( imageSprite );
        // The listener is added once in Start, so the tab and scene name are fixed at that moment
        // and do not follow later quest changes.
        m_questButton.onClick.AddListener( () => {
            MonoSingleton<AudioManager>.instance.PlayButtonSE();
            SingletonMono<GameDataManager>.Instance.QuestTab = tab;
            MonoSingleton<SceneManager>.instance.moveScene( moveSceneName );
        } );
    }

    /// <summary>
    /// HomeQuestTimeUpdate reads the quest itself every frame; this callback only swaps in the
    /// result sprite once it sees no running quest.
    /// </summary>
    private void setQuestTime( DateTime finishTime ) {
        m_timeUpdate.gameObject.SetActive( true );
        
        m_timeUpdate.setFinishTime( finishTime, ()=> {
            setButtonImage( m_searchResult );
        } );
    }

    private void setButtonImage( Sprite sprite ) {
        m_questButtonImage.sprite = sprite;
    }
}
