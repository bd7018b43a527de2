/*
 * Handles a touch on the home character by moving to the Touch scene. With an active quest, it
 * first plays the return effect and only moves and reinitialises Live2D in the effect's end
 * callback; otherwise it shows a fixed greeting and moves at once.
 */
using UnityEngine;
using UnityEngine.UI;


public class HomeCharacterMessage : MonoBehaviour {

    [SerializeField]
    private Text m_serifText;

    [SerializeField]
    private CharacterChange m_charaChange;

    // 帰宅演出用
    [SerializeField]
    private HomeReternEffect _retnrnEffect;

    public void OnTouchCharacter()
    {
        string serif = "こんばんは！";

        bool questFinished = null != QuestManager.ActiveQuest;

        if( questFinished ) {
            _retnrnEffect.ShowAnimation( () => {
                MonoSingleton<SceneManager>.instance.moveScene( "Touch" );

                m_charaChange.InitLive2d();

                return true;
            } );
        } else {
            if( m_serifText ) {
                m_serifText.text = serif;
            }

            MonoSingleton<SceneManager>.instance.moveScene( "Touch" );
        }
    }
}
