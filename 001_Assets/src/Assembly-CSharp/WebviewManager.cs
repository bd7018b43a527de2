/*
 * Opens an in-app web view for server pages and reacts to the tags a page sends back. ShowWebview
 * picks a page path by kind, builds the URL under the configured root, forwards the session
 * cookie, and routes every page tag to ExecuteTag together with the caller's callback. ExecuteTag
 * either closes the view, moves to a scene, opens a mailer or browser, or jumps to a gacha. On
 * each closing path it hides the view and the background, runs the callback, runs PlayerUpdate,
 * then destroys the view object. ShowWebview or ShowDetailPage must run before any tag arrives,
 * because ExecuteTag uses webview directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class WebviewManager : MonoBehaviour
{
	private const string URL_DEV = "http://dev.example/develop/public_html/wv/l/";
    private const string URL_MST = "http://dev.example/master/public_html/wv/l/";
    // テスト用URLパス
    private const string URL_BASE = "http://192.168.100.234/park/";
    private const string BELDARIA_TEST_URL = "https://test.example/test.html";

    /// <summary>
    /// Relative page paths; GetFullUrl joins each one as root/wv/path.
    /// </summary>
    private const string URL_TRADE = "l/exchange/index";
    private const string URL_NEWS = "l/information/index";
    private const string URL_NEWS_DETAIL = "l/information/detail";
	private const string URL_CONTACT_US = "l/main_contact_us";
	private const string URL_POLICY = "l/agreement/index";
    private const string URL_POLICY_BEFORE_LOGIN = "nl/agreement/index";
    private const string URL_LAW_1 = "l/settlement/index";
    private const string URL_LAW_2 = "l/transaction/index";
    private const string URL_EXTENSION = ".html";
	private const string URL_INPUT_CODE = "l/code/index";
	private const string URL_HELP = "l/help/index";
    private const string URL_MAINTENANCE = "nl/maintenance/index?device_type=2";
    private const string URL_MAINTENANCE_EMERGENCY = "nl/maintenance/index_emergency";

	/// <summary>
	/// Close and the transition names arrive as bare tags, while mailto, webto and gacha arrive as
	/// name:payload.
	/// </summary>
	private const string TAG_CLOSE = "close";
	private const string TAG_WEBTO = "webto";
	private const string TAG_MAILTO = "mailto";
	private const string TAG_DETAIL = "detail";
    private const string TAG_BACK = "back";

	private const string TAG_TRANSITION_TITLE = "title";
	private const string TAG_TRANSITION_QUEST_NORMAL = "quest_normal";
	private const string TAG_TRANSITION_QUEST_EVENT = "quest_event";
    private const string TAG_TRANSITION_QUEST_MULTI = "quest_multi";
    private const string TAG_TRANSITION_GACHA = "gacha";
	private const string TAG_TRANSITION_MISSION_NORMAL = "mission_normal";
	private const string TAG_TRANSITION_MISSION_LIMITED = "mission_limited";
	private const string TAG_TRANSITION_TOUCH = "touch";
	private const string TAG_TRANSITION_PRESENT = "present";

	private const string COLON = ":";
	private const string MAIL_SUBJECT = "「たんさくえすと！」お問い合せ";
	private const string NEW_LINE_STRING = "\n";

	private const string CAUTION_STATEMENT = "※以下は削除しないでください\n";


	[SerializeField] private GameObject backgroundImage;

	/// <summary>
	/// Created lazily by the Show methods and destroyed by closing tags; Unity's null check reports
	/// it as null once that destroy completes.
	/// </summary>
	private WebViewObject webview;
	private bool isInitialized;
	private string url;

	public enum WEBVIEW {
		TRADE,
		NEWS,
		CONTACT_US,
		POLICY,
        POLICY_BEFORE_LOGIN,
        LAW_1,
        LAW_2,
		INPUT_CODE,
		HELP,
        MAINTENANCE,
        MAINTENANCE_EMERGENCY,
	}

	/// <summary>
	/// Recorded so PlayerUpdate knows which kind of page was closed; ShowDetailPage leaves it
	/// unchanged.
	/// </summary>
	private WEBVIEW currentPage;

	public void ShowWebview(
		WebviewManager.WEBVIEW webviewKind,
		int id = 0,
		Action callback = null)
	{
		currentPage = webviewKind;

		// An existing view object is reused, and a new one is made only when none exists or the
		// old one has been destroyed.
		if(webview == null) {
			webview = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		}

        bool isTestMode = false;
		switch( webviewKind) {
		case WEBVIEW.TRADE:
			// A positive id opens a single entry; for example, id 5 gives the trade URL followed
			// by ?id=5, while 0 or a negative id opens the index.
			if(id > 0) {
				url = GetFullUrl(URL_TRADE) + "?id=" + id.ToString();
			} else {
				url = GetFullUrl(URL_TRADE);
			}
			break;
		case WEBVIEW.NEWS:
			// For news, an id switches to the detail page path rather than only adding a query to
			// the index.
			if(id > 0) {
				url = GetFullUrl(URL_NEWS_DETAIL) + "?id=" + id.ToString();
			} else {
				url = GetFullUrl(URL_NEWS);
			}
			break;
		case WEBVIEW.CONTACT_US:
			url = GetFullUrl(URL_CONTACT_US);
			break;
		case WEBVIEW.POLICY:
			url = GetFullUrl(URL_POLICY);
			break;
		case WEBVIEW.POLICY_BEFORE_LOGIN:
            url = GetFullUrl(URL_POLICY_BEFORE_LOGIN);
			break;
        case WEBVIEW.LAW_1:
            url = GetFullUrl(URL_LAW_1);
            break;
        case WEBVIEW.LAW_2:
            url = GetFullUrl(URL_LAW_2);
            break;
		case WEBVIEW.INPUT_CODE:
			url = GetFullUrl(URL_INPUT_CODE);
			break;
		case WEBVIEW.HELP:
			url = GetFullUrl(URL_HELP);
			break;
        case WEBVIEW.MAINTENANCE:
            url = GetFullUrl(URL_MAINTENANCE);
            break;
        case WEBVIEW.MAINTENANCE_EMERGENCY:
            url = GetFullUrl(URL_MAINTENANCE_EMERGENCY);
            break;
		}


        // Each Init call registers a handler that passes tags, along with this call's callback, on
        // to ExecuteTag.
        webview.Init((string tag) => {
			ExecuteTag(tag, callback);
		});

        if( !isTestMode ) {
            // The cookie is taken from the COOKIE entry of the API header; with no header or no
            // entry, an empty cookie map is sent.
            var headerDic = WebApi.GI().GetHeader();
            Dictionary<string, string> cookieDic;
            if( headerDic == null ) {
                cookieDic = new Dictionary<string, string>();
            } else {
                string cookieStr;
                if( !headerDic.TryGetValue( "COOKIE", out cookieStr ) ) {
                    cookieStr = string.Empty;
                }
                cookieDic = ParseCookie( cookieStr );
            }

            var headerDic2 = new Dictionary<string, string>();
            headerDic2.Add( "dummy", "testvalue" );

            webview.LoadURL(url, cookieDic, headerDic2);
        } else {
            webview.LoadURL( url );
        }

        // The background image is shown along with the view and is hidden together with it on
        // every closing tag.
        webview.SetVisibility(true);
		backgroundImage.SetActive(true);
	}

	/// <summary>
	/// Posts to the caller's URL with the full API header instead of a cookie map; its tag handler
	/// passes no callback, and currentPage keeps its earlier value.
	/// </summary>
	public void ShowDetailPage(string detailPageUrl) {

		if(webview == null) {
			webview = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		}

		webview.Init((string tag) => {
			ExecuteTag(tag);
		});

		var headerDic = WebApi.GI().GetHeader();
		webview.PostUrl(detailPageUrl, headerDic);

		webview.SetVisibility(true);
		backgroundImage.SetActive(true);
	}



	public static Dictionary<string,string> ParseCookie( string cookieStr ) {
        // Split with a count of 2 yields at most two segments, and each segment is split at its
        // first '=' only, so "a=1; b=x=y" gives a → "1" and b → "x=y".
        var strList = cookieStr.Split( new char[] { ';' }, 2 );
        var elements = new List<string>();
        foreach( var str in strList ) {
            // Empty segments, such as the one after a trailing ';', are skipped.
            if( string.IsNullOrEmpty( str ) ) {
                continue;
            }

            elements.Add( str.Trim() );
        }

        var dic = new Dictionary<string, string>();
        foreach( var str in elements ) {
            var pair = str.Split( new char[] { '=' }, 2 );

            // 配列0番目がkeyで、1番目がvalue
            if( 2 <= pair.Length ) {
                dic.Add( pair[0], pair[1] );
            }
        }

        return dic;

	}


	static string GetFullUrl(string url) {
        // Joins the configured root, a wv segment and the page path with slashes, so root R and
        // path p give R/wv/p.
        return string.Format( "{0}/wv/{1}", Singleton<Config>.GI().getUrlRoot(), url );
	}

	private void OnlyForTest() {
		webview.SetVisibility(false);
		backgroundImage.SetActive(false);
	}

	/// <summary>
	/// Entry point for buttons wired in the inspector; the int is cast to WEBVIEW, so 0 opens TRADE
	/// and 1 opens NEWS.
	/// </summary>
	public void ShowWebviewFromInspector(int webviewKind) {

		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		if(webview == null) {
			webview = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		}

		ShowWebview((WEBVIEW)webviewKind);
	}

	// セキュリティホール対応
    private void PlayerUpdate()
    {
        // After a page closes, trade pages run a player check and then refresh ControlExchange if
        // that object exists in the scene. Code input and news pages run the check with nothing
        // after it, and other pages do nothing.
        switch(currentPage)
        {
			case WEBVIEW.TRADE:
				WebApi.GI().PlayerCheck(() => {
					GameObject cctrl =  GameObject.Find("ControlExchange");
					if(cctrl != null)
					{
						cctrl.GetComponent<ControlExchange>().updateExchange(); 
					}

				});
				break;
			case WEBVIEW.INPUT_CODE:
			case WEBVIEW.NEWS:
			WebApi.GI().PlayerCheck(() => { });
				break;
			default:
				break;
        }
    }

	private void ExecuteTag(string tag, Action callback = null) {

		// Tags with no colon are close or scene transitions; tags with a colon carry a payload
		// after the first colon.
		if( !tag.Contains( COLON ) ) {
			if( TAG_CLOSE == tag ) {
				webview.SetVisibility(false);
				backgroundImage.SetActive(false);

				if( callback != null ) {
					callback();
				}

				PlayerUpdate();

				Destroy(webview.gameObject);
				return;
			}

			// buf holds the name of the scene to move to.
			var buf = string.Empty;

			switch( tag ) {
			case TAG_TRANSITION_TITLE:
				// Returns at once: on this path the view is not hidden or destroyed, and neither
				// the callback nor PlayerUpdate runs.
				WebApi.BackToTitle();
				return;
			case TAG_TRANSITION_QUEST_NORMAL:
				TransitionData.SetTransitionType(TransitionData.TD_TYPE.QUEST_NORMAL);
				buf = "AreaSelect";
				break;

			case TAG_TRANSITION_QUEST_EVENT:
				TransitionData.SetTransitionType(TransitionData.TD_TYPE.QUEST_EVENT);
				buf = "AreaSelect";
				break;
		    
		    case TAG_TRANSITION_QUEST_MULTI:
				TransitionData.SetTransitionType(TransitionData.TD_TYPE.QUEST_MULTI);
				buf = "AreaSelect";
				break;

			case TAG_TRANSITION_MISSION_NORMAL:
				buf = "Mission";
				break;
			case TAG_TRANSITION_MISSION_LIMITED:
				// Presets the Mission tab before the move; the normal mission tag does not set it.
				MissionTabControl._tabType = MissionTabControl.TAB_TYPE.TAB_LIMITED;
				buf = "Mission";
				break;
			case TAG_TRANSITION_TOUCH:
				buf = "Touch";
				break;
			case TAG_TRANSITION_PRESENT:
				buf = "Present";
				break;
			}

			// While a quest is active, all three quest tags go to the Quest scene instead and
			// reset the transition type that was just set.
			if( ( buf == "AreaSelect" ) && ( null != QuestManager.Instance ) && ( QuestManager.ActiveQuest != null ) ) {
				MonoSingleton<SceneManager>.instance.moveScene( "Quest" );
				TransitionData.InitTransitionType();
			}
			else {
				MonoSingleton<SceneManager>.instance.moveScene( buf );
			}

			webview.SetVisibility(false);
			backgroundImage.SetActive(false);

			// The callback runs before PlayerUpdate and before the view object is destroyed.
			if( callback != null ) {
				callback();
			}

			PlayerUpdate();

			Destroy(webview.gameObject);
		} else {
			// The text before the first colon picks the handler, and each payload starts just
			// after that colon, hence Length + 1; for example, "gacha:12" gives gacha id 12.
			switch( tag.Remove( tag.IndexOf( COLON, StringComparison.Ordinal ) ) ) {
			case TAG_MAILTO:
				var mailAddress = tag.Substring(TAG_MAILTO.Length + 1);
				// The mailto and webto tags leave the view open; only gacha tears it down.
				OpenMailer(mailAddress);
				break;

			case TAG_WEBTO:
				var webUrl = tag.Substring(TAG_WEBTO.Length + 1);
				// Only absolute http or https URLs are opened; any other payload is ignored.
				if( IsWebUrl( webUrl ) ) {
					OpenBrowser(webUrl);
				}
				break;

			case TAG_TRANSITION_GACHA:
				var gachaId = tag.Substring(TAG_TRANSITION_GACHA.Length + 1);
				// int.Parse throws if the payload is not an integer.
				TransitionData.SetTransitionType(TransitionData.TD_TYPE.GACHA,int.Parse(gachaId));
				MonoSingleton<SceneManager>.instance.moveScene("Gacha");

				webview.SetVisibility(false);
				backgroundImage.SetActive(false);

				if( callback != null ) {
					callback();
				}

				PlayerUpdate();

				Destroy(webview.gameObject);
			    break;
			}
		}
	}

	/// <summary>
	/// メール起動
	/// </summary>
	/// <param name="mailAddress">メールアドレス</param>
	public void OpenMailer(string mailAddress) {

		var subject = MAIL_SUBJECT;
		var dl_userName = "";
		var dl_userid = 0;

		// Name and id come from the first player record when the list exists; otherwise the body
		// shows an empty name and id 0.
		if(WebApi.GI().trnUserTable.trn_user_player != null)
		{
			var players = WebApi.GI().trnUserTable.trn_user_player;
			if(players[0] != null)
			{
				dl_userName = players[0].name.ToString();
				dl_userid = players[0].id;
			}
		}

		var deviceName = SystemInfo.deviceModel;
		var os = SystemInfo.operatingSystem;
		// The body starts with two blank lines for the user's own text, followed by the notice and
		// then the account, version, device and OS lines.
		var buf = "\n\n";
		buf += CAUTION_STATEMENT;
		buf += "コーチ名 : " + dl_userName + "\n";
		buf += "ユーザID : " + dl_userid + "\n";
		buf += "アプリバージョン : " + PlayerSettingsValue.BUNDLE_VERSION + "\n";
		buf += "端末名 : " + deviceName + "\n";
		buf += "OS : " + os + "\n";

		var body = buf;
		// Subject and body are percent-encoded so that spaces, newlines and Japanese text survive
		// inside the mailto URL; the address itself is not encoded.
		body = Uri.EscapeDataString(body);
		subject = Uri.EscapeDataString(subject);

		Application.OpenURL("mailto:" + mailAddress + "?subject=" + subject + "&body=" + body);
	}

	/// <summary>
	/// ブラウザ起動
	/// </summary>
	/// <param name="openUrl">URL</param>
	public void OpenBrowser(string openUrl) {
		Application.OpenURL(openUrl);
	}

	/// <summary>
	/// Accepts only strings that parse as absolute URIs with an http or https scheme; relative
	/// paths and other schemes, such as file, return false.
	/// </summary>
	private static bool IsWebUrl(string candidate) {
		Uri uri;
		if( !Uri.TryCreate( candidate, UriKind.Absolute, out uri ) ) {
			return false;
		}
		return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
	}

	/// <summary>
	/// True while a view object exists; after a closing tag destroys it, Unity's overloaded null
	/// check turns this false once the destroy completes.
	/// </summary>
	public bool isOpenWebView() {

		if(webview != null) { 
			return true;
		}

		return false;
	}
}
