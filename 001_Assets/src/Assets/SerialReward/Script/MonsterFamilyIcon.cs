/*
 * Shows one icon image, loaded either from the enemy icon asset bundle or from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterFamilyIcon : MonoBehaviour {
	[SerializeField]
	Image image;

	void Start () {
		
	}
	
	void Update () {
		
	}

	/// <summary>
	/// アイコン画像セット
	/// </summary>
	/// <param name="fileName"></param>
	public void setIconImage(string fileName){
		AssetBundleManager.instance.loadAssetBundle( ( ab ) => {
            // The callback returns true in every case. With no Image assigned it stops here, and a
            // sprite missing from the bundle leaves the current one in place.
            if( image == null )
            {
                return true;
            }
            
			Sprite iconImage
				= ab.Load(fileName, typeof(Sprite)) as Sprite;

			if(iconImage != null){
				image.sprite = iconImage;
			} else {

			}
            return true;
		}, AssetBundleManager.ResourceType.ENEMY_ICON );
	}

    /// <summary>
    /// ローカルからアイコンを読み込む
    /// </summary>
    public void loadIconImage(string filePath)
    {
        if (string.IsNullOrEmpty(filePath)) return;

        image.sprite = Resources.Load<Sprite>(filePath);
        if (null == image.sprite) Destroy(image.gameObject);
    }
}
