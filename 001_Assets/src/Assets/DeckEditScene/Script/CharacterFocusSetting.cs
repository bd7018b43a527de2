/*
 * Manages a row of focus toggles. Add spawns one toggle under Circles and moves the Left and Right
 * markers to the edges of the grown row, and OnChangeFocus turns on the toggle at one index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterFocusSetting : MonoBehaviour {
    List<Toggle> m_toggleList = new List<Toggle>();

    void Start()
    {
    }

    public void Add()
    {
        Transform frame = transform.Find("Circles");
        GameObject asset = Instantiate(Resources.Load("Prefabs/EquipJobForm/FocusToggle")) as GameObject;
        asset.transform.SetParent(frame);
        asset.transform.localScale = frame.localScale;
        m_toggleList.Add(asset.GetComponent<Toggle>());

        float spacing = transform.Find("Circles").GetComponent<HorizontalLayoutGroup>().spacing;
        Transform right = transform.Find("Right");
        Transform left = transform.Find("Left");
        // Row width is count times (width + spacing). Three toggles 20 wide with spacing 10 give
        // 90, so the markers sit 45 on either side of the frame's center.
        float childWidth = asset.GetComponent<RectTransform>().sizeDelta.x * m_toggleList.Count + spacing * m_toggleList.Count;
        if( right )
        {
            Vector3 pos = right.position;
            pos.x = frame.position.x + childWidth / 2;
            right.position = pos;
        }
        if ( left )
        {
            Vector3 pos = left.position;
            pos.x = frame.position.x - childWidth / 2;
            left.position = pos;
        }
    }

    public void OnChangeFocus( int focus )
    {
        for( int i = 0; i < m_toggleList.Count; ++i )
        {
            Toggle toggle = m_toggleList[i];
            // An index outside the list leaves every toggle off.
            toggle.isOn = (focus == i);

        }
    }
}
