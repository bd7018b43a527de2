/*
 * Shows one dungeon reward entry. SetImage puts the sprite on the main Image for every type except
 * JOP. For JOP it shows the StillImage object and puts the sprite on the job icon instead.
 * setRewardNum reveals the count label as "x" plus the number, so 3 shows "x3".
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonItemNode : MonoBehaviour
{
    public enum DUNGEON_ITEM_TYPE{
        HERO_STONE,
        COIN,
        STILL,
        EQUIPMENT,
        ITEM,
        JOP
    }

    [SerializeField]
    private Image Image;
    [SerializeField]
    private Image JobIconImage;
    [SerializeField]
    private Image StillImage;
    [SerializeField]
    private Text rewardNum;

    public void SetImage(DUNGEON_ITEM_TYPE type, Sprite sprite) {
        switch (type)
        {
            case DUNGEON_ITEM_TYPE.HERO_STONE:
            case DUNGEON_ITEM_TYPE.COIN:
            case DUNGEON_ITEM_TYPE.STILL:
            case DUNGEON_ITEM_TYPE.EQUIPMENT:
			case DUNGEON_ITEM_TYPE.ITEM:
                    Image.sprite = sprite;
                    break;
            // JOP leaves the main Image sprite unchanged.
            case DUNGEON_ITEM_TYPE.JOP:
            {
                StillImage.gameObject.SetActive(true);
                JobIconImage.sprite = sprite;
                break;
            }
        }
    }

    public void setRewardNum(int num)
    {
        rewardNum.gameObject.SetActive(true);
        rewardNum.text = "x" + num;
    }
}
