/*
 * Home screen banner. setBanner stores the banner's transition type and target id and loads its
 * texture from the banner asset bundle. BannerOnClick turns the stored transition number into a
 * scene move, transition data for quest or gacha screens, or a news webview opened with the target
 * id.
 */
using UnityEngine;
using UnityEngine.UI;


public class HomeBannerButton : MonoBehaviour
{
    private WebviewManager webviewManager;
    /// <summary>
    /// _transition holds a BANNER_TYPE value as an int; _targetId is used only by the Gacha and
    /// webview cases.
    /// </summary>
    private int _transition, _targetId;

    // bundleに上げられるまで
    [SerializeField]
    private RawImage rawImage;

    // ==========================
    // ボタン押下時の処理
    private enum BANNER_TYPE
    {
        /// <summary>
        /// Numbering starts at 1 and follows declaration order, so inserting or reordering members
        /// changes which stored transition numbers reach which case.
        /// </summary>
        AreaSelect = 1,
        CoachInfo,
        EquipJobForm,
        EquipmentList,
        Exchange,
        Friend,
        Gacha,
        HeroStonePurchase,
        Home,
        Item,
        JobAbility,
        JobChange,
        MemoryForm,
        Menu,
        Mission,
        MissionLimit,
        Present,
        Quest, // ノーマルクエスト
        EventQuest,
        Coop,
        Room,
        Setting,
        Still,
        Title,
        Friendship,
        webview
    }

    public void BannerOnClick()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        // Numbers with no case, including AreaSelect (1) and out-of-range values, fall to default
        // and do nothing.
        switch (_transition)
        {
        case (int)BANNER_TYPE.Quest:
            SetTransitionData("AreaSelect", TransitionData.TD_TYPE.QUEST_NORMAL);
            break;

        case (int)BANNER_TYPE.EventQuest:
            SetTransitionData("AreaSelect", TransitionData.TD_TYPE.QUEST_EVENT);
            break;

        case (int)BANNER_TYPE.Coop:
            SetTransitionData("AreaSelect", TransitionData.TD_TYPE.QUEST_MULTI);
            break;

        case (int)BANNER_TYPE.Gacha:
            SetTransitionData("Gacha", TransitionData.TD_TYPE.GACHA);
            break;
            
        // 以下そのまま画面遷移するものたち
        case (int)BANNER_TYPE.CoachInfo:
        case (int)BANNER_TYPE.EquipJobForm:
        case (int)BANNER_TYPE.EquipmentList:
        case (int)BANNER_TYPE.Exchange:
        case (int)BANNER_TYPE.Friend:
        case (int)BANNER_TYPE.HeroStonePurchase:
        case (int)BANNER_TYPE.Home:
        case (int)BANNER_TYPE.Item:
        case (int)BANNER_TYPE.JobAbility:
        case (int)BANNER_TYPE.JobChange:
        case (int)BANNER_TYPE.MemoryForm:
        case (int)BANNER_TYPE.Menu:
        case (int)BANNER_TYPE.Present:
        case (int)BANNER_TYPE.Room:
        case (int)BANNER_TYPE.Setting:
        case (int)BANNER_TYPE.Still:
        case (int)BANNER_TYPE.Title:
            {
                // The enum member's name doubles as the scene name, e.g. Friend moves to the
                // "Friend" scene.
                string str = ((BANNER_TYPE) _transition).ToString();
                MonoSingleton<SceneManager>.instance.moveScene( str );
            }
            break;

        case (int)BANNER_TYPE.Mission:
            MonoSingleton<SceneManager>.instance.moveScene("Mission");
            break;

        case (int)BANNER_TYPE.MissionLimit:
            MonoSingleton<SceneManager>.instance.moveScene("Mission");
            // Also sets the Mission scene's static tab selection to the limited tab.
            MissionTabControl._tabType = MissionTabControl.TAB_TYPE.TAB_LIMITED;
            break;

        case (int)BANNER_TYPE.Friendship:
            MonoSingleton<SceneManager>.instance.moveScene("Touch");
            break;

        case (int)BANNER_TYPE.webview:
            // The webview manager is looked up by object name on each click, and the news page
            // opens with the banner's target id.
            GameObject.Find("WebviewManager").GetComponent<WebviewManager>().ShowWebview(WebviewManager.WEBVIEW.NEWS, _targetId);
            break;

        default:
            break;
        }
    }

    private void SetTransitionData(string sceneName, TransitionData.TD_TYPE type)
    {
        // Quest transitions always use target -1, whether or not an active quest exists; only
        // Gacha passes _targetId.
        if (sceneName == "AreaSelect" && (null != SingletonMono<QuestManager>.Instance) && (QuestManager.ActiveQuest != null))
        {
            TransitionData.SetTransitionType(type, -1);
            MonoSingleton<SceneManager>.instance.moveScene("AreaSelect");
        }
        else
        {
            if (sceneName != "Gacha")
            {
                TransitionData.SetTransitionType(type, -1);
            }
            else
            {
                TransitionData.SetTransitionType(type, _targetId);
            }
            MonoSingleton<SceneManager>.instance.moveScene(sceneName);
        }
    }

    // バナー設定
    public void setBanner(DBRecord.mstBanner mstBanner)
    {
        var image = gameObject.GetComponent<Image>();
        string fileName = mstBanner.image_id;

        setId(mstBanner.transition, mstBanner.target_id);
        bannerCanAppear(mstBanner.start_datetime, mstBanner.end_datetime);

        AssetBundleManager.instance.loadAssetBundle((assetBundle) =>
        {
            // The texture is looked up in the bundle by the banner's image_id.
            var tex = assetBundle.Load( fileName, typeof( Texture ) ) as Texture;
            rawImage.texture = tex;

            // When the bundle lacks that texture, a fixed Resources texture is used and sized
            // natively; a bundle texture keeps the RawImage's size.
            if( tex == null ) {
                rawImage.texture = Resources.Load<Texture>( "new/Home/Banner_150115_0" );
                rawImage.SetNativeSize();
            }

            //キャンバスを取得
            Transform canvas = gameObject.transform.parent.parent;

            //親のキャンバスと同じサイズになるように
            rawImage.transform.localScale = canvas.localScale;

            return true;
        },
        AssetBundleManager.ResourceType.BANNER_HOME);
    }

    public void setId(int transition, int targetId)
    {
        _transition = transition;
        _targetId = targetId;
    }

    private void bannerCanAppear(string startDate, string endDate)
    {

    }
}
