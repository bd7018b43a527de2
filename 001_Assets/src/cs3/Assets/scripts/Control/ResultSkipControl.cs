using UnityEngine;
using UnityEngine.UI;
using InControl;

public class ResultSkipControl : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Public so it can be bound as a UI event. The body is empty.
    /// </summary>
    public void OnPressSkip ()
	{
	}
}
