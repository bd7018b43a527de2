/*
 * Holds references to one present row's UI parts, plus that present's id and count. ControlPresent
 * sets the id and count when it builds the row and reads the id when the row's take button is
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PresentNode : MonoBehaviour
{
    public RawImage presentImage;
    public Image frontImage;
    public Image backgroundImage;
    public Text date;
    public Text presentName;
    public Text description;
    public Button button;
    public Text buttonText;

    private int count = 0;
    private bool isDone = false;
    private int id = 0;

    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    public bool IsDone
    {
        get { return isDone; }
        set { isDone = value; }
    }

    public int Id
    {
        get { return id; }
        set { id = value; }
    }
}
