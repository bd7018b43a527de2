/*
 * Stores the footer navigation entry for the current scene; Start is empty.
 */
using UnityEngine;

public class FooterControl : MonoBehaviour
{
	public enum NAVI_TYPE
	{
		NONE,
		RETURN,
		HOME,
		QUEST,
		ROOM,
		GACHA,
		MENU
	}

	public FooterControl.NAVI_TYPE m_currentScene;

	private void Start()
	{
	}
}
