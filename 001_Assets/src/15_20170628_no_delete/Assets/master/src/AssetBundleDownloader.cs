/*
 * Builds the list of asset bundles to download from the resource version master table, drops the
 * ones that the saved version file already records at the same or a newer version, then fetches a
 * CRC for each remaining bundle and downloads it. downloadFullAsset drives the whole flow as a
 * coroutine. It calls generateAssetBundleDataList, which sends each version row to the builder
 * method for its resource type and registers the results with AssetBundleManager. It then calls
 * loadDownloadedResourceVersion and AssetBundleDataExamination. After that it runs a CRC pass and
 * a download pass, waiting for one request at a time. Saved version data is a nested dictionary
 * keyed by type string and then target id string, stored as JSON by saveVersion and
 * saveVersionFile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DBRecord;
using LitJson;

// DL本クラス
public class AssetBundleDownloader {

	// シングルトン
	private static AssetBundleDownloader m_instance;
	public  static AssetBundleDownloader instance {
		get {
			// The shared instance is created lazily on first access and then reused; the
			// constructor stays public, so other instances can still be created directly.
			m_instance = (m_instance == null) ? new AssetBundleDownloader() : m_instance;
			return m_instance;
		}
	}

	// DLコールバック
	public delegate void DownloadNumCallback(int total);
	/// <summary>
	/// progressCallback fires once for each bundle that downloads successfully in the second pass.
	/// </summary>
	public delegate void DownloadProgressCallback();
	/// <summary>
	/// completeCallback fires once after both passes have finished, whether or not some bundles
	/// failed.
	/// </summary>
	public delegate void DownloadCompleteCallback();

	// コンストラクタ
	public AssetBundleDownloader(){
	}

	// DL
	public IEnumerator downloadFullAsset(DownloadNumCallback numCallback, DownloadProgressCallback progressCallback, DownloadCompleteCallback completeCallback) {
		// DL対象リスト
		Dictionary<int, List<AssetBundleData>> list = generateAssetBundleDataList();

		// 削除対象リスト
		Dictionary<string, Dictionary<string, int>> delList = loadDownloadedResourceVersion();
		// When there is no usable version file, delList is null and the examination returns at
		// once, so every listed bundle is downloaded.
		AssetBundleDataExamination (ref list, ref delList);

		// CRC取得済みリスト
		Dictionary<int, List<AssetBundleData>> crcList = new Dictionary<int, List<AssetBundleData>> ();

		// CRC取得
		int total = 0;
		foreach (KeyValuePair<int, List<AssetBundleData>> list_i in list) {
			// Each dictionary key is a resource type number, and the base URL is looked up per
			// type.
			string base_url = WebApi.GI ().getResourceUrl (list_i.Key.ToString ());
			// count starts as the number of bundles of this type and is decreased in the callback
			// for each bundle whose CRC comes back as 0, so total counts only the bundles that go
			// on to the download pass.
			int count = list_i.Value.Count;

			// Iterating backwards adds bundles to crcList in reverse order; the download loop also
			// runs backwards, so downloads follow the original list order.
			for (int i = list_i.Value.Count - 1; 0 <= i; --i) {
				AssetBundleData bundle = list_i.Value [i];
				uint hash = WebApiUtility.getBundleHashCode (base_url, bundle.crc, bundle.url);

				// CRCをメモる
				bundle.crc = hash;

				// The callback clears this flag, and the coroutine waits on it, so only one CRC
				// request is outstanding at a time.
				bool isCRCDLWaitng = true;
				// bundle is declared inside the loop body, so each callback captures its own
				// bundle.
				WebApiMan.callbackFuncCRC callback_ = delegate (UInt32 crc) {
					isCRCDLWaitng = false;
					// A CRC of 0 drops the bundle: it is not added to crcList and does not count
					// toward total.
					if (0 == crc) {
						count = count - 1;
						return;
					}
					// The CRC returned by the server replaces the hash stored just above.
					bundle.crc = crc;
					// A type key appears in crcList only once at least one of its bundles gets a
					// nonzero CRC.
					if (!crcList.ContainsKey (list_i.Key)) {
						crcList.Add (list_i.Key, new List<AssetBundleData> ());
					}
					crcList [list_i.Key].Add (bundle);
				};
				WebApi.GI ().loadBundleHash (base_url, hash, bundle.url, callback_);
				// WaitWhile checks the flag each frame and resumes once the callback has run.
				yield return new WaitWhile (() => isCRCDLWaitng);
			}
			// Example: a type with 5 bundles where one CRC comes back as 0 adds 4 to total.
			total += count;
		}

		// DLファイル数のコールバック呼び出し
		numCallback (total);

		// DLとキャッシュ登録
		foreach (KeyValuePair<int, List<AssetBundleData>> list_i in crcList) {
			// Only bundles that got a nonzero CRC in the first pass are downloaded here.
			string base_url = WebApi.GI ().getResourceUrl (list_i.Key.ToString ());

			for (int i = list_i.Value.Count - 1; 0 <= i; --i) {
				AssetBundleData bundle = list_i.Value [i];

				bool isDLWaitng = true;
				WebApiMan.callbackFuncAssetBundle callbackFunc = delegate (AssetBundle obj) {
					isDLWaitng = false;
					if (null != obj) {
						// Unload(false) frees the bundle itself without destroying objects already
						// loaded from it, so downloaded bundles are not kept in memory by this
						// loop.
						obj.Unload (false);
						progressCallback ();
					} else {
						// A failed download lowers total, but numCallback has already received the
						// earlier value and nothing later in this method reads total.
						total = total - 1;
					}
				};
				// bundle.crc now holds the CRC returned in the first pass.
				WebApi.GI ().loadBundleObject (base_url, bundle.crc, bundle.url, callbackFunc);
				yield return new WaitWhile (() => isDLWaitng);
			}
		}

		// 完了コールバック呼び出し
		completeCallback ();
	}

	// 情報表示
	static private void printDebugLog(ref Dictionary<int, List<AssetBundleData>> list) {
		// Collects one line per bundle URL across every type into a local string.
		string tmp = string.Empty;
		foreach (KeyValuePair<int, List<AssetBundleData>> list_i in list) {
			foreach (AssetBundleData bundle_i in list_i.Value) {
				tmp += "\ndownload path : " + bundle_i.url;
			}
		}
	}
		
	// バージョン情報のファイルパス
	public static string getVersionFilePath(){
		// Load and save both use this path, so the version file is read and written at one
		// location.
		return SaveFileManager.getSavePath (SaveFileManager.FILENAME_RESOURCE_VERSION);
	}

	// バージョン情報
	private Dictionary<string, Dictionary<string, int>> loadDownloadedResourceVersion(){
		// The method returns null when the file is missing, when it is empty, or when reading or
		// parsing throws; the catch block swallows every exception.
		Dictionary<string, Dictionary<string, int>> versionDic = null;
		try{
			// ファイルパス取得
			string path = getVersionFilePath();

			// ファイル存在チェック
			if(System.IO.File.Exists(path))
			{
				// ファイル読込
				string rawJson = SaveFileManager.load(path);
				if (!string.IsNullOrEmpty (rawJson)) {
					// Expected shape, for example {"3":{"12":5}}: resource type 3, target id 12,
					// saved at version 5.
					versionDic = JsonMapper.ToObject<Dictionary<string, Dictionary<string, int>>> (rawJson);
				}
			}
		}
		catch (System.Exception){
		}
		return versionDic;
	}

	// バージョン情報保存
	private void saveVersion(ref Dictionary<string, Dictionary<string, int>> versions, List<AssetBundleData> assetBundleDataList){
		// Merges each bundle's version into versions under its type string and target id string.
		foreach (var assetBundleData in assetBundleDataList){
			string type = assetBundleData.type.ToString();
			string targetId = assetBundleData.targetId.ToString();
			if (!versions.ContainsKey (type)) {
				versions.Add (type, new Dictionary<string, int> ());
			}
			// Assigning through the indexer overwrites earlier entries, so when a type and target
			// repeat in the input, the last bundle's version wins.
			versions[type][targetId] = assetBundleData.version;
		}
		// The whole dictionary is written on each call, not just the entries added here.
		saveVersionFile (ref versions);
	}

	private void saveVersionFile(ref Dictionary<string, Dictionary<string, int>> versions){
		//パス
		string path = getVersionFilePath();

		//内容
		string json = JsonMapper.ToJson(versions);

		//書き込み
		SaveFileManager.save (json, path);
	}


	// アセットバンドルパス作成
	private static string makeAssetBundlePath(mstResourceVersion version, string identity) {
		// Example: path "res", resource_version 7 and identity "equipIcons" give
		// "res/7/equipIcons".
		return string.Format ("{0}/{1}/{2}", version.path, version.resource_version, identity);
	}

	// DLリスト作成
	public Dictionary<int, List<AssetBundleData>> generateAssetBundleDataList() {
		// バンドルデータ作成メソッドの辞書
		Dictionary<AssetBundleManager.ResourceType, List<addDownloadResourceData>> addDownloadResourceDataDic = new Dictionary<AssetBundleManager.ResourceType, List<addDownloadResourceData>> () {
			{ AssetBundleManager.ResourceType.EQUIP_ICON, new List<addDownloadResourceData>(){resourceDataEquipIcon}},
			{ AssetBundleManager.ResourceType.STILL_ICON, new List<addDownloadResourceData>(){resourceDataStillIcon}},
			{ AssetBundleManager.ResourceType.ITEM_ICON, new List<addDownloadResourceData>(){resourceDataItemIcon}},
			{ AssetBundleManager.ResourceType.STILL_CARD, new List<addDownloadResourceData>(){resourceDataStillCard}},
			{ AssetBundleManager.ResourceType.CHARACTER, new List<addDownloadResourceData>(){resourceDataCharacter}},
			{ AssetBundleManager.ResourceType.BACKGROUND, new List<addDownloadResourceData>(){resourceDataBackground}},
			{ AssetBundleManager.ResourceType.ENEMY, new List<addDownloadResourceData>(){resourceDataEnemy}},
			{ AssetBundleManager.ResourceType.GACHA, new List<addDownloadResourceData>(){resourceDataGacha}},
			{ AssetBundleManager.ResourceType.BANNER_HOME, new List<addDownloadResourceData>(){resourceDataBannerHome}},
			{ AssetBundleManager.ResourceType.VOICE_FUREAI, new List<addDownloadResourceData>(){resourceDataVoiceFureai}},
			{ AssetBundleManager.ResourceType.VOICE_SENARIO, new List<addDownloadResourceData>(){resourceDataVoiceSenario}},
			{ AssetBundleManager.ResourceType.VOICE_REVIEW, new List<addDownloadResourceData>(){resourceDataVoiceReview}},
			{ AssetBundleManager.ResourceType.BANNER_WORLD, new List<addDownloadResourceData>(){resourceDataBannerWorld}},
			{ AssetBundleManager.ResourceType.BANNER_TRADE, new List<addDownloadResourceData>(){resourceDataBannerTrade}},
			{ AssetBundleManager.ResourceType.ENEMY_ICON, new List<addDownloadResourceData>(){resourceDataEnenmyIcon}},
			{ AssetBundleManager.ResourceType.VOICE_MESSAGE, new List<addDownloadResourceData>(){resourceDataVoiceMessage}},
			{ AssetBundleManager.ResourceType.VOICE_CHARA, new List<addDownloadResourceData>(){resourceDataVoiceChara}},
			{ AssetBundleManager.ResourceType.CHARACTER_LIVE2D, new List<addDownloadResourceData>(){resourceDataCharacterLive2D}},
			{ AssetBundleManager.ResourceType.VOICE_DUNGEON, new List<addDownloadResourceData>(){resourceDataVoiceDungeon}},
			{ AssetBundleManager.ResourceType.GUIDANCE, new List<addDownloadResourceData>(){resourceDataGuidance}},
		};

		// リストを作成されているローディングだけ実行
		Dictionary<int, List<AssetBundleData>> list = new Dictionary<int, List<AssetBundleData>>();

		{
			// DL用リソースリストを作成
			foreach (mstResourceVersion version in WebApi.GI().masterDataTable.mst_resource_version) {
				// The type key is added before the builder check, so a type with no builder still
				// gets an empty list; the CRC pass then adds 0 to total for it.
				if (!list.ContainsKey (version.type)) {
					list.Add (version.type, new List<AssetBundleData> ());
				}


				// 同じリソースを持つリストを取得
				AssetBundleManager.ResourceType key = (AssetBundleManager.ResourceType)version.type;
				// Version rows whose type has no entry in the builder dictionary produce no
				// bundles.
				if (!addDownloadResourceDataDic.ContainsKey(key)) {
					continue;
				}

				// Each entry here holds a single builder, but the loop runs every builder listed
				// for the type.
				foreach (var addDownloadResourceData_i in addDownloadResourceDataDic[key]) {

					// A fresh list per builder means registAssetBundleData receives only this
					// version row's bundles, not the whole type's list.
					List<AssetBundleData> list2 = new List<AssetBundleData> ();
					addDownloadResourceData_i (version, ref list2);

					// ゲーム開始後に利用できるようにアセットバンドル管理にデータを登録しておく
					AssetBundleManager.instance.registAssetBundleData ((AssetBundleManager.ResourceType)version.type, version.target_id, list2);

					// Several version rows of the same type add their bundles to one list.
					list [version.type].AddRange (list2);
				}
			}
		}

		return list;
	}

	// DL済みのバンドルをDL対象リストから削除する
	private void AssetBundleDataExamination(ref Dictionary<int, List<AssetBundleData>> list, ref Dictionary<string, Dictionary<string, int>> versions){
		// A null value means no version file was loaded, so nothing is removed.
		if (null == versions) {
			return;
		}
		// 大分類ループ
		foreach (KeyValuePair<string, Dictionary<string, int>> type_i in versions) {
			string rawType = type_i.Key;
			// int.Parse throws on a key that is not numeric, and nothing here catches it, so the
			// exception leaves downloadFullAsset.
			int type = int.Parse (type_i.Key);

			// 中分類ループ
			foreach (KeyValuePair<string, int> target_i in type_i.Value) {
				string rawTargetId = target_i.Key;
				int targetId = int.Parse (target_i.Key);
				int version  = target_i.Value;

				// 大分類のペアリスト取得
				if (!list.ContainsKey (type)) {
					// This check sits inside the inner loop because the type entry can be removed
					// below while its remaining targets are still being processed.
					continue;
				}

				List<AssetBundleData> delList = new List<AssetBundleData>();
				// Matches are collected first and removed afterwards, so the list is not changed
				// while it is being indexed.
				for (int i = list [type].Count - 1; 0 <= i; i--) {
					AssetBundleData bundle = list [type] [i];
					// Example: with {"3":{"12":5}} saved, a type 3 target 12 bundle at version 5
					// is removed, while one at version 6 stays and is downloaded.
					if (bundle.type.Equals(type) && bundle.targetId.Equals(targetId) && bundle.version <= version) {
						delList.Add (bundle);
					}
				}
				if(null == delList){
					continue;
				}
				foreach(var data in delList){
					list [type].Remove (data);
				}

				// バンドルが空なら要素を削除
				if (list [type].Count == 0) {
					// An emptied type is removed entirely, so the CRC pass never sees it.
					list.Remove (type);
				}
			}
		}
	}

	// ダウンロード対象リストを追加
	public delegate void addDownloadResourceData(mstResourceVersion version, ref List<AssetBundleData> list);

	// 装備アイコン
	private void resourceDataEquipIcon (mstResourceVersion version, ref List<AssetBundleData> list){
		// One bundle per version row with a fixed identity. The fifth constructor argument carries
		// a per-builder number (still id, job id, chara id, world id, dungeon id, gacha id or page
		// number), and the sixth is nonzero only for fureai voice levels.
		list.Add(new AssetBundleData(version.type, version.resource_version, makeAssetBundlePath (version, "equipIcons"), version.target_id, 0, 0));
	}

	// スチルアイコン
	private void resourceDataStillIcon (mstResourceVersion version, ref List<AssetBundleData> list){
		list.Add(new AssetBundleData(version.type, version.resource_version, makeAssetBundlePath (version, "stillIcons"), version.target_id, 0, 0));
	}

	// アイテムアイコン
	private void resourceDataItemIcon (mstResourceVersion version, ref List<AssetBundleData> list){
		list.Add(new AssetBundleData(version.type, version.resource_version, makeAssetBundlePath (version, "itemIcons"), version.target_id, 0, 0));
	}

	// スチル
	private void resourceDataStillCard (mstResourceVersion version, ref List<AssetBundleData> list){
		// One bundle for each still whose number equals the row's target id; no match gives no
		// bundles.
		foreach (mstStill still in WebApi.GI().masterDataTable.mst_still) {
			if (still.number == version.target_id) {
				string tmp = makeAssetBundlePath (version, "still_" + still.id);
				list.Add(new AssetBundleData(version.type, version.resource_version, tmp, version.target_id, still.id, 0));
			}
		}
	}

	// カード立ち絵
	private void resourceDataCharacter(mstResourceVersion version, ref List<AssetBundleData> list){
		// アイコン
		list.Add(new AssetBundleData(version.type, version.resource_version, makeAssetBundlePath (version, "icon_" + version.target_id), version.target_id, -4, 0));

		// SDキャラ
		list.Add(new AssetBundleData(version.type, version.resource_version, makeAssetBundlePath (version, "sdchara_" + version.target_id), version.target_id, -3, 0));

		// ブリーフィング顔アップ
		list.Add(new AssetBundleData(version.type, version.resource_version, makeAssetBundlePath (version, "face_" + version.target_id), version.target_id, -2, 0));

		// バナー
		list.Add(new AssetBundleData(version.type, version.resource_version, makeAssetBundlePath (version, "banner_" + version.target_id), version.target_id, -1, 0));

		// 立ち絵
		mstChara cc = WebApiUtility.getMstChara (version.target_id);
		// Job 0 comes first, then every job id. Example: with jobs 1 and 2, the names end in _000,
		// _001 and _002, because {1:D3} pads to three digits.
		List<int> jobList = new List<int> ();
		jobList.Add (0);
		foreach (var job in WebApi.GI ().masterDataTable.mst_job) {
			jobList.Add (job.id);
		}
		foreach (int job_i in jobList) {
			string tmp = makeAssetBundlePath (version, string.Format ("stand_cha_{0}_{1:D3}", cc.identifier, job_i));
			// The four fixed bundles above use -4 to -1 in this argument, while stand images use 0
			// and the job ids.
			list.Add(new AssetBundleData(version.type, version.resource_version, tmp, version.target_id, job_i, 0));
		}
	}

	// 背景
	private void resourceDataBackground(mstResourceVersion version, ref List<AssetBundleData> list){
		// D3 pads the target id, so 5 gives quest_bg005.
		string tmp = makeAssetBundlePath (version, string.Format ("quest_bg{0:D3}", version.target_id));
		list.Add(new AssetBundleData(version.type, version.resource_version, tmp, version.target_id, 0, 0));
	}

	// エネミー立ち絵
	private void resourceDataEnemy(mstResourceVersion version, ref List<AssetBundleData> list){
		// D2 pads to at least two digits: 7 gives mon07, while 123 stays mon123.
		string enemyIdentity = string.Format("mon{0:D2}", version.target_id);
		string path = makeAssetBundlePath (version, enemyIdentity);
		list.Add(new AssetBundleData(version.type, version.resource_version, path, version.target_id, 0, 0));
	}

	// ガチャキャラ
	private void resourceDataGacha(mstResourceVersion version, ref List<AssetBundleData> list){
		// A null gacha table yields no bundles for this row.
		if (WebApi.GI ().masterDataTable.mst_gacha == null) {
			return;
		}
		// Every gacha row gets a bundle, whatever the version row's target id.
		foreach (var bundle in WebApi.GI().masterDataTable.mst_gacha) {
			string tmp = makeAssetBundlePath (version, "gacha_" + bundle.id);
			list.Add(new AssetBundleData(version.type, version.resource_version, tmp, version.target_id, bundle.id, 0));
		}
	}

	// ホームバナー
	private void resourceDataBannerHome(mstResourceVersion version, ref List<AssetBundleData> list){
		// Fixed identity, one bundle per version row.
		list.Add(new AssetBundleData(version.type, version.resource_version, makeAssetBundlePath (version, "banner_home"), version.target_id, 0, 0));
	}

	// クエストバナー
	private void resourceDataBannerWorld(mstResourceVersion version, ref List<AssetBundleData> list){
		// Fixed identity, one bundle per version row.
		list.Add(new AssetBundleData(version.type, version.resource_version, makeAssetBundlePath (version, "banner_world"), version.target_id, 0, 0));
	}

	// トレードバナー
	private void resourceDataBannerTrade(mstResourceVersion version, ref List<AssetBundleData> list){
		// Fixed identity, one bundle per version row.
		list.Add(new AssetBundleData(version.type, version.resource_version, makeAssetBundlePath (version, "banner_exchange"), version.target_id, 0, 0));
	}

	// 敵アイコン
	private void resourceDataEnenmyIcon(mstResourceVersion version, ref List<AssetBundleData> list){
		// Fixed identity, one bundle per version row.
		list.Add(new AssetBundleData(version.type, version.resource_version, makeAssetBundlePath (version, "enemyIcon"), version.target_id, 0, 0));
	}

	// ボイス : ふれあい
	private void resourceDataVoiceFureai(mstResourceVersion version, ref List<AssetBundleData> list){
		foreach (mstChara cc in WebApi.GI().masterDataTable.mst_chara) {
			foreach (mstFureaiLevel level in WebApi.GI().masterDataTable.mst_fureai_level) {
				// Every chara is paired with each fureai level of this costume whose
				// next_level_exp is above 0. Example: 2 charas and 3 such levels give 6 bundles.
				if (level.mst_costume_id == version.target_id && 0 < level.next_level_exp) {
					string voicePath = makeAssetBundlePath (version, string.Format ("voice_fureai_{0}_{1}_{2}", cc.id, version.target_id, level.level));
					list.Add(new AssetBundleData(version.type, version.resource_version, voicePath, version.target_id, cc.id, level.level));
				}
			}
		}
	}
	// ボイス : シナリオ
	private void resourceDataVoiceSenario(mstResourceVersion version, ref List<AssetBundleData> list){
		foreach (mstWorld bundle in WebApi.GI().masterDataTable.mst_world) {
			// Worlds with no text info are skipped; otherwise the text info itself is the bundle
			// identity.
			if (string.IsNullOrEmpty (bundle.world_text_info)) {
				continue;
			}
			string tmp = makeAssetBundlePath (version, bundle.world_text_info);
			list.Add(new AssetBundleData(version.type, version.resource_version, tmp, version.target_id, bundle.id, 0));
		}
	}
	// ボイス:レビュー
	private void resourceDataVoiceReview(mstResourceVersion version, ref List<AssetBundleData> list){
		// 投稿ボイス
		foreach (mstChara cc in WebApi.GI().masterDataTable.mst_chara) {
			// One bundle per chara, keyed by chara id.
			string tmp = makeAssetBundlePath (version, "review_voice_" + cc.id);
			list.Add(new AssetBundleData(version.type, version.resource_version, tmp, version.target_id, cc.id, 0));
		}
	}

	// メッセージボイス
	private void resourceDataVoiceMessage(mstResourceVersion version, ref List<AssetBundleData> list){
		foreach (mstChara cc in WebApi.GI().masterDataTable.mst_chara) {
			// One bundle per chara, keyed by chara id.
			string tmp = makeAssetBundlePath (version, "message_voice_" + cc.id);
			list.Add(new AssetBundleData(version.type, version.resource_version, tmp, version.target_id, cc.id, 0));
		}
	}

	private void resourceDataVoiceChara(mstResourceVersion version, ref List<AssetBundleData> list){
		// キャラ図鑑
		foreach (mstChara cc in WebApi.GI().masterDataTable.mst_chara) {
			// One bundle per chara, keyed by chara id.
			string tmp = makeAssetBundlePath (version, "chara_voice_" + cc.id);
			list.Add(new AssetBundleData(version.type, version.resource_version, tmp, version.target_id, cc.id, 0));
		}
	}

	// Live2D
	private void resourceDataCharacterLive2D(mstResourceVersion version, ref List<AssetBundleData> list) {
		foreach (mstChara cc in WebApi.GI().masterDataTable.mst_chara) {
			// Example: chara 4 with target id 2 gives live2d_4_2.
			string tmp = makeAssetBundlePath (version, string.Format("live2d_{0}_{1}", cc.id, version.target_id));
			list.Add (new AssetBundleData (version.type, version.resource_version, tmp, version.target_id, cc.id, 0));
		}
	}

	// ダンジョン開始・終了メッセージ
	private void resourceDataVoiceDungeon(mstResourceVersion version, ref List<AssetBundleData> list) {
		foreach (var dungeon in WebApi.GI ().masterDataTable.mst_dungeon) {
			// 開始・終了メッセージ
			string messageId = string.Empty;
			// 開始
			if (version.target_id == 0) {
				messageId = dungeon.start_text_id;
			}
			// 終了
			if (version.target_id == 1) {
				messageId = dungeon.end_text_id;
			}
			// 空じゃなければ開始or終了メッセージバンドルに登録する
			if (!string.IsNullOrEmpty (messageId)) {
				string path = makeAssetBundlePath (version, messageId);
				list.Add (new AssetBundleData (version.type, version.resource_version, path, version.target_id, dungeon.id, 0));
			}
		}
	}

	// チュートリアル
	private void resourceDataGuidance(mstResourceVersion version, ref List<AssetBundleData> list){
		// pageNos removes duplicates, so each distinct page_no gets exactly one bundle, in the
		// order pages first appear.
		List<int> pageNos = new List<int> ();
		foreach (var guidance in WebApi.GI().masterDataTable.mst_guidance) {
			if (pageNos.FindIndex (delegate(int pageNo) {
				return pageNo == guidance.page_no;
			}) == -1) {
				pageNos.Add (guidance.page_no);
				string tmp = makeAssetBundlePath (version, "guidance_" + guidance.page_no);
				list.Add (new AssetBundleData (version.type, version.resource_version, tmp, version.target_id, guidance.page_no, 0));
			}
		}
	}
}
