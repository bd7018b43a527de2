/*
 * Shows three gacha icons, left, right and centre, along with the centre gacha's name. Each icon
 * loads asynchronously from that gacha's bundle under "title_icon_" plus its image id. A null left
 * or right gacha leaves its image unchanged, while center is read directly for its name and so
 * must not be null.
 */
using DBRecord;
using UnityEngine;
using UnityEngine.UI;

public class GachaSelectControl : MonoBehaviour
{
    [SerializeField]
    private Image m_leftSprite;

    [SerializeField]
    private Image m_rightSprite;

    [SerializeField]
    private Image m_centerSprite;

    [SerializeField]
    private Text m_centerText;

    public void setGachaSelect(mstGacha left, mstGacha right, mstGacha center)
    {
        this.setIcon(this.m_leftSprite, left);
        this.setIcon(this.m_rightSprite, right);
        this.setIcon(this.m_centerSprite, center);
        this.m_centerText.text = center.name;
    }

    private void setIcon(Image img, mstGacha gacha)
    {
        if (gacha == null)
        {
            return;
        }

        AssetBundleManager.instance.loadAssetBundle(
            (ab) =>
            {
                // The sprite is assigned only once the bundle callback runs, so the image keeps
                // its earlier sprite until then.
                var path = "title_icon_" + gacha.image_id;
                img.sprite = ab.Load(path, typeof(Sprite)) as Sprite;
                return true;
            },
            AssetBundleManager.ResourceType.GACHA,
            0,
            gacha.id,
            0);
    }
}
