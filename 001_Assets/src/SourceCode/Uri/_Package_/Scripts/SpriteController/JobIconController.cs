using UnityEngine;
using UnityEngine.UI;

public class JobIconController : MonoBehaviour
{

    [SerializeField]
    private Sprite[] _sprites;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Job ids are 1-based into _sprites. Id 0 hides the icon, and an id beyond the array length
    /// throws.
    /// </summary>
    public void SetJobSprite(int jobID)
    {
        if (jobID != 0)
        {
            gameObject.SetActive(true);
            GetComponent<Image>().sprite = _sprites[jobID-1];
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
