/*
 * Makes up to ten ToggleButtons act as one group where only one stays on. Start collects the
 * assigned toggles into toggleList. SetToggle then turns the touched toggle on and every other one
 * off. A touch on a toggle that is already on changes nothing, so the group never ends up with
 * none on through a click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlToggleGroup : MonoBehaviour {

    [SerializeField] private ToggleButton toggle_1;
    [SerializeField] private ToggleButton toggle_2;
    [SerializeField] private ToggleButton toggle_3;
    [SerializeField] private ToggleButton toggle_4;
    [SerializeField] private ToggleButton toggle_5;
    [SerializeField] private ToggleButton toggle_6;
    [SerializeField] private ToggleButton toggle_7;
    [SerializeField] private ToggleButton toggle_8;
    [SerializeField] private ToggleButton toggle_9;
    [SerializeField] private ToggleButton toggle_10;

    /// <summary>
    /// This list is filled only in Start, so a SetToggle call before Start loops over an empty list
    /// and changes nothing.
    /// </summary>
    private List<ToggleButton> toggleList = new List<ToggleButton>();

	void Start () {
	    InitList();
        SetDefault(toggle_1);
	}

    public void SetToggle (ToggleButton toggleComponent)
    {
	    // 触ったトグルがONなら処理を続行しない
	    if (toggleComponent.toggleValue)
	    {
	        return;
	    }

        foreach (ToggleButton target in toggleList)
        {
            // Toggles are matched by GameObject name, not by reference, so two toggles that share
            // a name would both be switched on.
            if (target.name == toggleComponent.name)
            {
	            target.UpdateToggleFromParent(true);
            }
            else
            {
	            target.UpdateToggleFromParent(false);
            }
        }
    }

    private void InitList ()
    {
        // Unity's bool test on an Object skips unassigned fields, so the list keeps only assigned
        // toggles, in order from 1 to 10.
        if (toggle_1) { toggleList.Add(toggle_1); }
        if (toggle_2) { toggleList.Add(toggle_2); }
        if (toggle_3) { toggleList.Add(toggle_3); }
        if (toggle_4) { toggleList.Add(toggle_4); }
        if (toggle_5) { toggleList.Add(toggle_5); }
        if (toggle_6) { toggleList.Add(toggle_6); }
        if (toggle_7) { toggleList.Add(toggle_7); }
        if (toggle_8) { toggleList.Add(toggle_8); }
        if (toggle_9) { toggleList.Add(toggle_9); }
        if (toggle_10) { toggleList.Add(toggle_10); }
    }

	/// <summary>
	/// Start passes toggle_1 here, but the body is empty, so no toggle state is set at startup.
	/// </summary>
	private void SetDefault (ToggleButton tb) {
	}


}
