/*
 * Handles the still-image list screen's buttons, toggles and content list. ButtonCallback receives
 * an int from UI buttons and opens the popup, shows the detail object or closes the popup.
 * updateType flips a ToggleStatus on the clicked object and redraws its image. Start caches the
 * content parent's ResetContentPosition through Init, which AddContent needs when it rebuilds the
 * list nodes and sets the scrollbar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ControlStill : MonoBehaviour {

    private const int MAX_CONTENT=20;

    private enum BTN_STILL
    {
	    DESCRIPTION = 0,
	    CHANGE,
	    SEE,
	    EQUIP,
	    CONFIRM
    }

    private enum POPUP_SORT_CONDITION
    {
	    NEW=0,
	    GET,
    }

    // handle in the canvas
    [SerializeField] private Object contentNodeForStill_pre;
    [SerializeField] private GameObject parentOfContentForStill;
    [SerializeField] private GameObject scrollbar;
    [SerializeField] private PopupController popup;
    [SerializeField] private GameObject detail;

    // private variable
    private ResetContentPosition resetContent;

    private void Start () {
	    Init();

    }

    public void ButtonCallback(int btn)
	{

		// The int is cast straight to BTN_STILL, so 0 to 4 map to DESCRIPTION through CONFIRM in
		// declaration order; any other value matches no case and does nothing.
		switch ((BTN_STILL)btn)
		{

		case BTN_STILL.DESCRIPTION:
			break;

		case BTN_STILL.CHANGE:
		    MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		    popup.gameObject.SetActive(true);
			break;

		case BTN_STILL.SEE:
			detail.SetActive(true);
			break;

		case BTN_STILL.EQUIP:
			break;

		case BTN_STILL.CONFIRM:
		    // decide selected
		    popup.ClosePopup();
			break;
		}

    }

    public void updateType(GameObject obj)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        // obj must carry a ToggleStatus; both branches invert the stored value and then refresh
        // the image so the picture matches the new state.
        ToggleStatus ts   = obj.GetComponent<ToggleStatus>();
        bool         flag = ts.GetValue();

        if (flag)
        {
            // on -> off
            ts.SetValue(false);
            ts.UpdadeImage();
        }
        else
        {
            ts.SetValue(true);
            ts.UpdadeImage();
        }
    }

    private void Init () {
	    // AddContent calls ResetPosition on this cached reference, so Init must run first.
	    resetContent = parentOfContentForStill.GetComponent<ResetContentPosition>();
    }

    // add content function
    private void AddContent () {
	    // destroy child
	    foreach (Transform child in parentOfContentForStill.transform) {
		    // Existing nodes are removed first so a repeated call does not stack a second batch on
		    // top of the first.
		    GameObject.Destroy(child.gameObject);
	    }
	    // count number of content
	    int count = 25;
	    int size = Screen.height;
        
	    for (int i=0; i<count; i++) {
        GameObject gameObj = (GameObject)Instantiate (contentNodeForStill_pre);
        // set parent
        gameObj.transform.parent = parentOfContentForStill.transform;
        // set scale to active local scale
        gameObj.transform.localScale = parentOfContentForStill.transform.localScale;
      }

	    // With count fixed at 25 and MAX_CONTENT at 20, 25 > 20, so the scrollbar is shown; it is
	    // hidden only when count is 20 or less.
	    if (count <= MAX_CONTENT) {
		    // inactive scroll removal
		    scrollbar.SetActive(false);
	    } else {
		    // active scroll removal
		    scrollbar.SetActive (true);
	    }

	    // reset content position to first
	    resetContent.ResetPosition();
    }
}
