using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Text.RegularExpressions;

// アセットバンドルの画像を UI に設定するユーティリティクラス
// バンドルは AssetBundleManager が（キャッシュから、無ければダウンロードして）読み込む
public static class AssetBundleUtility
{
	// パーティ枠の背景（キャラクターごと。0 は空き枠）
	private const string PARTY_CHARA_BG_PATH = "new/MultiQuestStart/party_cha_bg";

	/* 背景 */
	// 背景画像を設定する
	public static void setBackgroundImage( RawImage image, string imageId )
	{
		AssetBundleManager.instance.loadAssetBundle( ( AssetBundle ab ) => {
			image.texture = ab.Load( imageId, typeof( Texture ) ) as Texture;
			return false;
		}, AssetBundleManager.ResourceType.BACKGROUND, getBackgroundId( imageId ), 0, 0 );
	}

	// 背景画像ID（"quest_bg009" など）から背景バンドルのID（9）を求める
	public static int getBackgroundId( string imageId )
	{
		Match number = Regex.Match( imageId, "[0-9]+" );
		if( !number.Success ) {
			return 0;
		}
		return int.Parse( number.Value );
	}

	/* キャラクター */
	// ジョブキャラクターの立ち絵を設定する
	public static void setCharacterStandImage( RawImage image, int charaInfoId, int jobInfoId, bool unlock )
	{
		AssetBundleManager.instance.loadAssetBundle( ( AssetBundle ab ) => {
			image.texture = ab.Load( TrnUserDataUtility.generateStandImagePath( charaInfoId, jobInfoId, unlock ), typeof( Texture ) ) as Texture;
			image.enabled = true;
			return false;
		}, AssetBundleManager.ResourceType.CHARACTER, charaInfoId, jobInfoId );
	}

	// キャラクターの顔画像を設定して表示する
	public static void setCharacterFaceImage( Image image, int charaInfoId, string path )
	{
		AssetBundleManager.instance.loadAssetBundle( ( AssetBundle ab ) => {
			image.sprite = ab.Load( path, typeof( Sprite ) ) as Sprite;
			image.gameObject.SetActive( true );
			return false;
		}, AssetBundleManager.ResourceType.CHARACTER, charaInfoId, (int)AssetBundleManager.CharacterAssetType.CHARACTER_ASSET_FACE );
	}

	// パーティ枠のキャラクター画像（バナー）と枠の背景を設定する
	public static void setPartyCahracterImage( Image charaImage, Image backgroundImage, int charaInfoId, int jobInfoId = 0 )
	{
		backgroundImage.sprite = Resources.Load<Sprite>( PARTY_CHARA_BG_PATH + charaInfoId );

		AssetBundleManager.instance.loadAssetBundle( ( AssetBundle ab ) => {
			DBRecord.mstChara mstChara = WebApiUtility.getMstChara( charaInfoId );
			string path = string.Format( "tsq-banner-{0}-{1:D3}", mstChara.identifier, jobInfoId + 1 );
			charaImage.sprite = ab.Load( path, typeof( Sprite ) ) as Sprite;
			charaImage.enabled = true;
			charaImage.gameObject.SetActive( true );
			return false;
		}, AssetBundleManager.ResourceType.CHARACTER, charaInfoId, (int)AssetBundleManager.CharacterAssetType.CHARACTER_ASSET_BANNER );
	}

	/* スチル */
	// スチルの絵を設定する（isShrink なら枠に収まるように縮める）
	public static void setStillTexture( RawImage image, DBRecord.mstStill mstStill, bool isShrink )
	{
		AssetBundleManager.instance.loadAssetBundle( ( AssetBundle ab ) => {
			Texture texture = ab.Load( TrnUserDataUtility.generateStillImagePath( mstStill ), typeof( Texture ) ) as Texture;
			image.texture = texture;
			image.enabled = true;

			if( isShrink && texture != null && 0 < texture.width && 0 < texture.height ) {
				// 縦横比を保ったまま枠より大きくならないようにする
				Vector2 size = image.rectTransform.sizeDelta;
				float scale = Mathf.Min( 1f, Mathf.Min( size.x / texture.width, size.y / texture.height ) );
				image.rectTransform.sizeDelta = new Vector2( texture.width * scale, texture.height * scale );
			}
			return false;
		}, AssetBundleManager.ResourceType.STILL_CARD, mstStill.number, mstStill.id );
	}

	/* アイコン（アイコンのバンドルは使い回すので残しておく） */
	// スチルのアイコンを設定する
	public static void setStillIconImage( Image image, string iconName )
	{
		setIconImage( image, iconName, AssetBundleManager.ResourceType.STILL_ICON );
	}

	// 装備のアイコンを設定する
	public static void setEquipmentIconImage( Image image, string imageId )
	{
		setIconImage( image, imageId, AssetBundleManager.ResourceType.EQUIP_ICON );
	}

	// アイテムのアイコンを設定する
	public static void setItemIconImage( Image image, string imageId )
	{
		setIconImage( image, imageId, AssetBundleManager.ResourceType.ITEM_ICON );
	}

	// スチルのアイコンを RawImage に設定する（プレゼント一覧）
	public static void setStillIconImage( RawImage image, string iconName )
	{
		setIconTexture( image, iconName, AssetBundleManager.ResourceType.STILL_ICON );
	}

	// 装備のアイコンを RawImage に設定する（プレゼント一覧）
	public static void setEquipmentIconImage( RawImage image, string imageId )
	{
		setIconTexture( image, imageId, AssetBundleManager.ResourceType.EQUIP_ICON );
	}

	// アイテムのアイコンを RawImage に設定する（プレゼント一覧）
	public static void setItemIconImage( RawImage image, string imageId )
	{
		setIconTexture( image, imageId, AssetBundleManager.ResourceType.ITEM_ICON );
	}

	private static void setIconImage( Image image, string name, AssetBundleManager.ResourceType type )
	{
		AssetBundleManager.instance.loadAssetBundle( ( AssetBundle ab ) => {
			image.sprite = ab.Load( name, typeof( Sprite ) ) as Sprite;
			return true;
		}, type, 0, 0, 0 );
	}

	private static void setIconTexture( RawImage image, string name, AssetBundleManager.ResourceType type )
	{
		AssetBundleManager.instance.loadAssetBundle( ( AssetBundle ab ) => {
			image.texture = ab.Load( name, typeof( Texture ) ) as Texture;
			return true;
		}, type, 0, 0, 0 );
	}

	/* デバッグ */
	// バンドルに入っているアセット名を一覧でログに出す
	public static void debugAllNameLog( AssetBundle ab, string label )
	{
		StringBuilder names = new StringBuilder( label );
		foreach( string name in ab.GetAllAssetNames() ) {
			names.Append( "\n" ).Append( name );
		}
		Debug.Log( names.ToString() );
	}
}
