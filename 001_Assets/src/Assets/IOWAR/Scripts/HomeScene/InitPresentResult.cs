/*
 * Popup text holder: SetMessage always sets the name text, and changes the title only when a
 * non-empty title is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitPresentResult : MonoBehaviour
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text presentName;

    public void SetMessage(string name, string title = "")
    {
        this.presentName.text = name;
        if (string.Empty != title)
        {
            this.title.text = title;
        }
    }
}
