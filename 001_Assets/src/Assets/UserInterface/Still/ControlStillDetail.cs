/*
 * Holds the UI references for one still's detail panel and switches between that panel and a
 * default message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlStillDetail : MonoBehaviour {

    // handle in the canvas
    public GameObject body;
    public Text defaultMessage;

    public Text    stillName  ;
    public Text    stillDesc  ;
    public Text    limitBreak ;
    public Text    targetMember;
    public Text    targetJob;
    public Image   stillFrameImage;
    public Image   stillImage ;
    public GameObject equippedImage ;
    public Image   heartImage;

    public int currentId;
    public int mstId;
    public int beforeId = -1;

    /// <summary>
    /// Exactly one of body and defaultMessage is active: true shows the body, false shows the
    /// message.
    /// </summary>
    public void Init (bool isOn) {
	    body.gameObject.SetActive (isOn);
	    defaultMessage.gameObject.SetActive(!isOn);
    }
}
