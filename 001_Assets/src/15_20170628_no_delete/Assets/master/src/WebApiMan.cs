using System;
using UnityEngine;

// アセットバンドルDLの通信コールバック定義（WebApi.loadBundleHash / loadBundleObject が呼ぶ）
public class WebApiMan {

	// CRC取得コールバック（0 ならDL不要か取得失敗）
	public delegate void callbackFuncCRC(UInt32 crc);

	// アセットバンドル取得コールバック（失敗時は null）
	public delegate void callbackFuncAssetBundle(AssetBundle obj);
}
