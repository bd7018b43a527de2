/*
 * Colours a tab's Text child by whether its button was interactable when SetColor last ran: white
 * when interactable, black when not. The reverse and default methods swap these colours, and do
 * nothing while the button is not interactable.
 */
using UnityEngine;

public class TabTextColor : MonoBehaviour
{
    private bool m_defaultInteractable = true;

    private void Start()
    {
        this.SetColor();
    }

    private void Update()
    {
    }

    public void TextColorReverse()
    {
        if (!base.GetComponent<UnityEngine.UI.Button>().interactable)
        {
            return;
        }
        this.SetTextColor(Color.black, Color.white);
    }

    public void TextColorDefault()
    {
        if (!base.GetComponent<UnityEngine.UI.Button>().interactable)
        {
            return;
        }
        this.SetTextColor(Color.white, Color.black);
    }

    public void SetColor()
    {
        // Caches interactable here; later colour changes read this cache, so SetColor must run
        // after each interactable change.
        this.m_defaultInteractable = base.GetComponent<UnityEngine.UI.Button>().interactable;
        this.SetTextColor(Color.white, Color.black);
    }

    private void SetTextColor(Color trueColor, Color falseColor)
    {
        UnityEngine.UI.Text component = base.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>();
        if (this.m_defaultInteractable)
        {
            component.color = trueColor;
        }
        else
        {
            component.color = falseColor;
        }
    }
}
