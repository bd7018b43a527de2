using System.Collections.Generic;

/// <summary>
/// 接続先の設定。AppInit（ConnectionManager）が起動時にサーバー種別を決め、URL はここから引く。
/// </summary>
public class Config : Singleton<Config>
{
	private const string HOST_LOGIN = "login host";

	private AppInit.ServerType serverType_ = AppInit.ServerType.RELEASE;
	private string urlRoot_;
	private string urlStore_ = string.Empty;
	private Dictionary<string, string> hosts_ = new Dictionary<string, string>();

	// 通信内容を暗号化するか（SimpleLoader.getAesKey() の鍵は伏せられたプレースホルダーで AES の鍵長にならないため、平文）
	public bool isConnectCrypt = false;

	// 起動時に AppInit から呼ばれる
	public void setServerType(AppInit.ServerType serverType)
	{
		serverType_ = serverType;
		urlRoot_ = AppInit.getUrlRoot(serverType);
	}

	public AppInit.ServerType getServerType()
	{
		return serverType_;
	}

	// API の接続先（末尾は "/"）
	public string getUrlRoot()
	{
		if (urlRoot_ == null)
		{
			urlRoot_ = AppInit.getUrlRoot(serverType_);
		}
		return urlRoot_;
	}

	// System/getAccessUrl で受け取った接続先に切り替える
	public void setUrlRoot(string urlRoot)
	{
		if (string.IsNullOrEmpty(urlRoot)) return;
		urlRoot_ = urlRoot.EndsWith("/") ? urlRoot : urlRoot + "/";
	}

	// アセットバンドルの取得先。ログインで受け取った resource_url、まだなければ API と同じサーバーの assets
	public string getAssetUrlRoot()
	{
		string host;
		if (hosts_.TryGetValue(HOST_LOGIN, out host) && !string.IsNullOrEmpty(host))
		{
			return host.TrimEnd('/');
		}
		return getUrlRoot() + "assets";
	}

	public void setHost(string name, string host)
	{
		hosts_[name] = host;
	}

	// ストアの URL（強制アップデート時に開く）
	public string getUrlStore()
	{
		return urlStore_;
	}

	public void setUrlStore(string url)
	{
		urlStore_ = url;
	}
}
