/*
 * Lazily created singleton that maps a resource type and target id to registered bundle records,
 * then loads the matching bundle from its in-memory cache or through AssetLoader and passes it to
 * callbacks. Requests for the same record that arrive while a load is pending are merged: the
 * first one creates a callback list in m_overlapTask, later ones append to it and return, and the
 * list is drained and removed when the bundle arrives. A bundle is kept in the cache only if at
 * least one callback returns true; otherwise it is unloaded. registAssetBundleData fills the
 * lookup table, and loadAssetBundle asks AssetBundleDownloader to build it while the table is
 * empty.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

public class AssetBundleManager {

	//singleton
	private static AssetBundleManager m_instance = null;

	public enum ResourceType
	{
		EQUIP_ICON = 1,//装備アイコン
		STILL_ICON = 2,//スチルアイコン
		ITEM_ICON  = 3,//アイテムアイコン
		STILL_CARD = 4,//スチルカード
		CHARACTER  = 5,//キャラクター立ち絵
		BACKGROUND = 6,//背景
		ENEMY      = 7,//敵
		GACHA      = 8,//ガチャ演出
		BANNER_HOME = 9, //ホームバナー
		VOICE_FUREAI = 10,//触れ合いボイス
		VOICE_SENARIO = 11,//シナリオーボイス
		VOICE_REVIEW = 12,//レビューボイス
		BANNER_WORLD = 13,//街バナー(ワールドバナー)
		BANNER_TRADE = 14,//交換所バナー(トレードバナー)
		ENEMY_ICON   = 15,//モンスターアイコン
		VOICE_MESSAGE = 16,//交換所のメッセージボイス
		VOICE_CHARA   = 17,//個別キャラクターボイス
		CHARACTER_LIVE2D = 18,//Live2Dキャラクター
		VOICE_DUNGEON    = 19,//ダンジョン種別ごとのクリアボイス
		GUIDANCE         = 20,//ダンジョンなどで出現する案内キャラ
	}

	/// <summary>
	/// キャラクター素材の種類を定義クラスです
	/// </summary>
	public enum CharacterAssetType {
		/** 通常CG */
		CHARACTER_ASSET_STAND = 0,
		/** バナーCG */
		CHARACTER_ASSET_BANNER = -1,
		/** フェイスCG */
		CHARACTER_ASSET_FACE = -2,
		/** SDCG */
		CHARACTER_ASSET_SD = -3,
		/** アイコンCG */
		CHARACTER_ASSET_ICON = -4
	}

	//データ受け取りデリゲート
	public delegate bool LoadAssetBundleCallback( AssetBundle ab );

	//マスターデータ
	private Dictionary<AssetBundleManager.ResourceType, Dictionary<int, List<AssetBundleData>>> m_assetBundleData = null;

	//ダウンロードしてきたデータを保存する場所
	private Dictionary<string, AssetBundle> m_assetBundleContainer = null;

	//同じバンドルを同時取得を回避する
	private Dictionary<AssetBundleData, List<LoadAssetBundleCallback>> m_overlapTask = null;

	//constructor
	public AssetBundleManager() {
		// All three tables start empty, and loadAssetBundle treats an empty record table as the
		// signal to build the list.
		m_assetBundleContainer = new Dictionary<string, AssetBundle>();
		m_assetBundleData = new Dictionary<ResourceType, Dictionary<int, List<AssetBundleData>>>();
		m_overlapTask = new Dictionary<AssetBundleData, List<LoadAssetBundleCallback>>();
	}

	//singleton instance
	public static AssetBundleManager instance {
		get {
			// Created on first access, so no setup call is needed before use.
			if (m_instance == null) {
				m_instance = new AssetBundleManager();
			}

			return m_instance;
		}
	}

	/// <summary>
	/// AssetBundleレジストリ
	/// </summary>
	/// <param name="list">登録リスト</param>
	public void registAssetBundleData( AssetBundleManager.ResourceType type, int targetId, List<AssetBundleData> list) {
		// The per-type dictionary is created on first registration of that type.
		if (!m_assetBundleData.ContainsKey(type)) {
			m_assetBundleData[type] = new Dictionary<int, List<AssetBundleData>>();
		}

		// Replaces any earlier list for the same type and id rather than merging into it.
		m_assetBundleData[type][targetId] = list;
	}

	/// <summary>
	/// AssetBundleを読みます(キャッシュから なければダウンロード)
	/// </summary>
	/// <param name="callback">読み込み終わった際にコールされます</param>
	/// <param name="type">キャラクター アイコンなど</param>
	/// <param name="targetId">対象数</param>
	/// <param name="value1">通常CGかどうか。サポートキャラやアイコンかどうか</param>
	/// <param name="value2">素材の種類 レアCG 通常CGなど</param>
	public void loadAssetBundle( LoadAssetBundleCallback callback, AssetBundleManager.ResourceType type, int targetId = 0, int value1 = 0, int value2 = (int)AssetBundleManager.CharacterAssetType.CHARACTER_ASSET_STAND ) {
		//初回ならリストを初期化
		if (m_assetBundleData.Count == 0) {
			// This runs only while no type at all is registered, so it repeats on every call until
			// something has been registered.
			AssetBundleDownloader.instance.generateAssetBundleDataList();
		}

		// Null when the type or id is unregistered or when no record matches both value1 and
		// value2.
		AssetBundleData assetBundleData = canDownloadAssetBundle( type, targetId, value1, value2 );

		//ダウンロードすべきものがない場合
		if (assetBundleData == null) {
			// The callback is never invoked in this case.
			return;
		}

		//同時ダウンロード処理
		if (m_overlapTask.ContainsKey(assetBundleData)) {
			// The key is the record object found in the table, so repeated requests for the same
			// type, id and values reach the same key; this callback runs when the pending load
			// finishes.
			m_overlapTask[assetBundleData].Add( callback );
			return;
		}
		else {
			m_overlapTask.Add( assetBundleData, new List<LoadAssetBundleCallback>() { callback } );
		}

		//保存場所情報
		string path = assetBundleData.url;

		//キャッシュ探す
		if (m_assetBundleContainer.ContainsKey( path )) {
			// The cache is keyed by the record's url, not by the record.
			AssetBundle assetBundle = m_assetBundleContainer[path];

			//受け取る側で破壊しなければキャッシュは削除されない
			bool flag = false;
			List<LoadAssetBundleCallback> callbackList = m_overlapTask[assetBundleData];
			foreach (var c in callbackList) {
				// Using |= instead of || makes every callback run even after one has already
				// returned true.
				flag |= c( assetBundle );
			}

			//誰もハンドリングしてないのでアンロードする
			if (!flag) {
				// unloadAssetBundle also removes the cache entry; passing false leaves assets
				// already taken from the bundle usable.
				unloadAssetBundle( assetBundle, false );
			}

			// Removing the key lets the next request for this record start a new lookup.
			m_overlapTask.Remove( assetBundleData );//key削除
			return;
		}

		//なければダウンロード ローカルも含む
		AssetLoader.GI().requestCacheOrDownloadCoroutine(
		(AssetBundle obj) => {
			//受け取る側で破壊しなければキャッシュはされない
			bool flag = false;
			// The list is read at completion time, so it includes callbacks appended while the
			// download was pending.
			List<LoadAssetBundleCallback> callbackList = m_overlapTask[assetBundleData];
			foreach (var c in callbackList) {
				flag |= c( obj );
			}

			//繰り返し使えるようにキャッシュ
			if (flag) {
				// Stored under the url so later requests take the cache branch above.
				m_assetBundleContainer[path] = obj;
			}
			else {
				//誰もハンドリングしてないのでアンロードする
				obj.Unload( false );
			}

			// Cleared only after every callback has run.
			m_overlapTask.Remove( assetBundleData );//key削除
		},
		path, 0
		);
		return;
	}

	/// <summary>
	/// アセットを破棄する
	/// </summary>
	/// <param name="ab">外部から参照されていなくて破棄しても大丈夫か確認しておく</param>
	/// <param name="unloadAllObjects">true破棄 false参照は壊れない</param>
	public void unloadAssetBundle( AssetBundle ab, bool unloadAllObjects ) {
		//キャッシュから持ってきたキーを削除
		string key = m_assetBundleContainer.First( x => x.Value == ab ).Key;
		// The key comes from a linear scan over the cached bundles, and that First lookup throws
		// InvalidOperationException if ab was never cached.
		m_assetBundleContainer.Remove( key );
		ab.Unload( unloadAllObjects );
	}

	/// <summary>
	/// 強制削除
	/// </summary>
	public void unloadAll() {
		foreach (var c in m_assetBundleContainer) {
			//AssetBundleは参照を持っていると破棄されないので、全部参照はずしてからUnload実行すれば破棄される。メモリ不足を回避するならここで適宜破棄すればよい
			c.Value.Unload( false );
		}
		// Pending callback lists are dropped along with the cache.
		m_assetBundleContainer.Clear();
		m_overlapTask.Clear();
	}

	/// <summary>
	/// デバッグ用
	/// </summary>
	/// <param name="type"></param>
	public void logOutputTargetData(AssetBundleManager.ResourceType type)
	{
		if (m_assetBundleData == null || !m_assetBundleData.ContainsKey(type)) {
			return;
		}

		string debugMessage = string.Empty;
		// Builds one block per target id that lists each record's value1 and url.
		foreach (var c in m_assetBundleData[type]) {
			debugMessage += "tagetId:" + c.Key + "\n";
			foreach (var d in c.Value) {
				debugMessage += string.Format("value:{0}, url:{1}\n", d.value1, d.url);
			}
			debugMessage += "\n\n";
		}
	}

	/// <summary>
	/// AssetBundleのダウンロードチェック
	/// 問題なければ持っていないものをリターンする
	/// </summary>
	/// <param name="type">キャラクター アイコンなど</param>
	/// <param name="targetId">対象数</param>
	/// <param name="value1">通常CG レアCB</param>
	/// <param name="value2">素材の種類 レアCG 通常CGなど</param>
	/// <returns>対象情報</returns>
	private AssetBundleData canDownloadAssetBundle(AssetBundleManager.ResourceType type, int targetId, int value1, int value2)
	{
		// Both the type and the target id must be registered before the list is searched.
		if (!m_assetBundleData.ContainsKey(type) || !m_assetBundleData[type].ContainsKey(targetId)) {
			return null;
		}

		// Find returns the first record in list order that matches both values, or null.
		AssetBundleData targetAssetBundleData = m_assetBundleData[type][targetId].Find(obj => value1 == obj.value1 && value2 == obj.value2);
		return targetAssetBundleData;
	}
}
