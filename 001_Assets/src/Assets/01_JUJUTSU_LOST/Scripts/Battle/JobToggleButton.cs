/*
 * Handles a tap on a job button by playing the button sound, flipping toggleValue and switching
 * the job image tint between white and a fixed highlight color, so the image always shows the
 * current state.
 */
using UnityEngine;
using UnityEngine.UI;

public class JobToggleButton : MonoBehaviour
{
    [SerializeField]
    private RawImage jobTexture;  // jobのtexture

    private Color normalColor = Color.white;
    private Color tappedColor = new Color32(206, 80, 115, 255);

    public bool toggleValue
    {
        get; set;
    }

    public void UpdateToggle()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        if (this.toggleValue)
        {
            jobTexture.color = normalColor;
            this.toggleValue = false;
        }
        else
        {
            jobTexture.color = tappedColor;
            this.toggleValue = true;
        }
    }
}
