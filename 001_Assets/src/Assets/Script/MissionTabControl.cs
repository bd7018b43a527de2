/*
 * Keeps the three mission tabs in step with the selected one: its button is made non-interactable,
 * the others interactable, and each tab's TabTextColor is refreshed.
 */
using UnityEngine;

public class MissionTabControl : MonoBehaviour
{
    public enum TAB_TYPE
    {
        TAB_DEFAULT,
        TAB_LIMITED,
        TAB_ACHIEVED
    }
    /// <summary>
    /// Set before this screen starts to preselect a tab; Start applies it once and resets it to the
    /// default.
    /// </summary>
    public static MissionTabControl.TAB_TYPE _tabType = MissionTabControl.TAB_TYPE.TAB_DEFAULT;

    /// <summary>
    /// False during Start, so the preselection plays no button sound.
    /// </summary>
    private bool initialized;

    private void Start()
    {
        this.OnClick((int)MissionTabControl._tabType);
        MissionTabControl._tabType = TAB_TYPE.TAB_DEFAULT;
        this.initialized = true;
    }

    private void Update()
    {
    }

    public void OnClick(int type)
    {
        if (this.initialized)
        {
            (MonoSingleton<AudioManager>.instance).PlayButtonSE(true);
        }
        // Values other than 0, 1 and 2 change nothing.
        switch (type)
        {
            case 0:
                this.SetState(MissionTabControl.TAB_TYPE.TAB_DEFAULT);
                break;
            case 1:
                this.SetState(MissionTabControl.TAB_TYPE.TAB_LIMITED);
                break;
            case 2:
                this.SetState(MissionTabControl.TAB_TYPE.TAB_ACHIEVED);
                break;
        }
    }

    private void SetTabState(string name, bool interact)
    {
        // Needs children named Tab_Default, Tab_Limited and Tab_Achieved, each with a Button and a
        // TabTextColor; the colour refresh reads interactable, so it must follow the change.
        Transform tab = base.transform.Find(name);
        tab.GetComponent<UnityEngine.UI.Button>().interactable = interact;
        tab.GetComponent<TabTextColor>().SetColor();
    }

    private void SetState(MissionTabControl.TAB_TYPE type)
    {
        bool interact = MissionTabControl.TAB_TYPE.TAB_DEFAULT != type;
        bool interact2 = MissionTabControl.TAB_TYPE.TAB_LIMITED != type;
        bool interact3 = MissionTabControl.TAB_TYPE.TAB_ACHIEVED != type;
        this.SetTabState("Tab_Default", interact);
        this.SetTabState("Tab_Limited", interact2);
        this.SetTabState("Tab_Achieved", interact3);
    }
}
