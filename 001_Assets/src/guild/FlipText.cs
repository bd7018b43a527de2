/*
 * Shows a fraction as a percentage rounded down to tens; for example, 0.57 becomes "50%".
 */
using UnityEngine;
using UnityEngine.UI;

public class FlipText : MonoBehaviour {

	public Text TextTarget; 

	void Start () {
	}
	
	void Update () {
	
	}

    public void setPercentage(float percentage)
	{
		percentage *= 10;
		percentage = Mathf.FloorToInt(percentage);
		percentage *= 10;
		string str = percentage + "%";
		TextTarget.text = str;
	}
}
