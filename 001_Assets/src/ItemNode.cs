/*
 * Holds one item list entry's UI references and item data, filled in by the list builder, and
 * toggles its selection highlight, caching the highlight object on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemNode : MonoBehaviour
{
    public Text itemNum;
    public Image itemImage;
    public Image itemFrameImage;
    public Image selectedImage;
    public ScrollUiButton button;
    public string itemName;
    public int itemCategory;
    public string itemDescription;
    public int index;
    public int originIndex;
    public int num;
    public int id;
    public int price;

    private GameObject go;

    public int itemType;

    public void SetActiveOfSelectedImage(bool isEnable)
    {
        if (!go)
        {
            go = selectedImage.gameObject;
        }

        go.SetActive(isEnable);
    }
}
