/*
 * Keeps the home screen's front party character in sync: on the first Update it locates the Live2D
 * canvas, reads the first party's three character data ids, and moves either the saved home
 * character or the party leader into slot 0. swapFrontCharacter is the hub. It shows slot 0 as a
 * stand image (while an active quest exists) or as a loaded Live2D model, and shows the other two
 * slots as face icons. It also stores the choice in PlayerPrefs and updates the background. The
 * flags m_tappedCharaButton and m_isParty decide whether the asset-bundle callback in
 * loadLive2dModel reloads the model, tweens the canvas, or does both.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DBRecord;


public class CharacterChange : MonoBehaviour {

    /// <summary>
    /// Shared x position: the Live2D canvas is placed and tweened to it, and setFrontCharacter
    /// compares the canvas's local x against it.
    /// </summary>
    private const float STAND_CHARACTER_POSITION_X = 128.85f;
    private const string LIVE2D_CANVAS_PREFAB_PATH = "Prefabs/Home/Live2D_Canvas";

    [SerializeField]
    private HomeStartManager m_homeStartManager;

    [SerializeField]
    private Image m_icon01;

    [SerializeField]
    private Image m_icon02;

    [SerializeField]
    private GameObject m_live2dCanvas;

    // 立ち絵表示
    [SerializeField]
    private RawImage m_charaStandImage;

    [SerializeField]
    private GameObject m_popup;

    [SerializeField]
    private HomeReternEffect _retnrnRevEffect;

    /// <summary>
    /// Set by a tap and cleared once a model is loaded, so the next bundle callback reloads the
    /// model even when the proxy already has one.
    /// </summary>
    private bool m_tappedCharaButton = false;
    /// <summary>
    /// True when the saved home character was found in the party; the bundle callback then only
    /// tweens the canvas instead of loading a model.
    /// </summary>
    private bool m_isParty = false;

    /// <summary>
    /// Three party character data ids; index 0 is the front character and indexes 1 and 2 feed the
    /// two icons.
    /// </summary>
    private int[] m_charaIndex;

    // Use this for initialization
    void Start () {
	}

    /// <summary>
    /// One-shot guard so the canvas lookup and party setup run only on the first Update; the lookup
    /// must come first because swapFrontCharacter uses m_live2dCanvas.
    /// </summary>
    bool canInitialize = true;
	// Update is called once per frame
	void Update () {
        if( canInitialize ) {
            canInitialize = false;
            SetLive2dObject();
            setupCharacterIndex();
        }
	}

    /// <summary>
    /// Looks the canvas up by its clone name only when nothing was assigned beforehand.
    /// </summary>
    private void SetLive2dObject() {
        if( null == m_live2dCanvas ) {
            m_live2dCanvas = GameObject.Find( "Live2D_Canvas(Clone)" );
        }
    }

    /// <summary>
    /// Used to hand over an instantiated canvas; only its world x is changed, while y and z are
    /// kept.
    /// </summary>
    public void SetLive2dObject( GameObject live2d ) {
        m_live2dCanvas = live2d;

        Vector3 live2dPos = m_live2dCanvas.transform.position;
        live2dPos.x = STAND_CHARACTER_POSITION_X;
        m_live2dCanvas.transform.position = live2dPos;
    }

    /// <summary>
    /// キャラクタータップ時の動作
    /// </summary>
    public void onTapCharacter(int index)
    {
        // SE
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        // ホーム画面待受状態である
        m_tappedCharaButton = true;

        // After the swap, slot 0 holds the tapped character, and that data id is saved for
        // setupCharacterIndex to find next time.
        swapFrontCharacter(index);

        PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_HOME_CHARACTER_DATA_ID, m_charaIndex[0]);
    }

    /// <summary>
    /// Reads the character info id that swapFrontCharacter stored under PLAYER_PREF_HOME_MEMBER, so
    /// it loads whichever character was last put in front.
    /// </summary>
    public void InitLive2d()
    {
        setLive2dActive(true);

        int charaInfoId = PlayerPrefs.GetInt( PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER );
        mstChara mstChara = WebApiUtility.getMstChara( charaInfoId );

        // 読み込むhome待受キャラのモデルパス取得
        string path = TrnUserDataUtility.generateLive2DModelPath( mstChara );

        loadLive2dModel( path, charaInfoId );
    }

    public void ClosePopupSelf()
    {
        SetPopup( false );
    }

    #region OnButtonStart

    private void SetPopup( bool isOn )
    {
        m_popup.SetActive( isOn );
    }


    #endregion

    #region private methods

    #region キャラクター入替

    private void setupCharacterIndex() {
        m_charaIndex = new int[] 
        {
            WebApi.GI().trnUserTable.trn_user_party[0].chara_data_id_0,
            WebApi.GI().trnUserTable.trn_user_party[0].chara_data_id_1,
            WebApi.GI().trnUserTable.trn_user_party[0].chara_data_id_2,
        };

        //ここでセーブしてあるプレイヤーが前にいるか判定
        int leader = PlayerPrefs.GetInt( PlayerPrefsUtility.PLAYER_PREFS_HOME_CHARACTER_DATA_ID, -1 );
        // The saved id defaults to -1, so with nothing saved, or a saved character no longer in
        // the party, FindIndex returns -1.
        int index = System.Array.FindIndex( m_charaIndex, id =>
            leader == id
        );

        if( index != -1 ) {
            m_isParty = true;
            swapFrontCharacter( index );
            return;
        }

        m_isParty = false;
        //ここでリーダー決める
        leader = WebApi.GI().trnUserTable.trn_user_party[0].leader_chara_data_id;
        // Fallback path: the party's leader data id decides the front slot.
        index = System.Array.FindIndex( m_charaIndex, id => leader == id );
        swapFrontCharacter( index );
    }

    /// <summary>
    /// タップしたID番目のキャラを1番目に設定する
    /// 他のキャラは順序を維持する
    /// </summary>
    /// <param name="index"></param>
    private void swapFrontCharacter( int index )
    {
        // Swaps slots 0 and index: tapping index 2 on [A, B, C] gives [C, B, A]; index 0 leaves
        // the array unchanged.
        int tmp = m_charaIndex[0];
        m_charaIndex[0] = m_charaIndex[index];
        m_charaIndex[index] = tmp;

        setFrontCharacter( m_charaIndex[0] );

        // Stores the chara_info_id, not the data id, under the home member key; InitLive2d reads
        // it back from there.
        int charaInfoId = WebApiUtility.getTrnUserChara_DataId( m_charaIndex[0] ).chara_info_id;
        PlayerPrefs.SetInt( PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER, charaInfoId );

        trnUserChara chara1 = WebApiUtility.getTrnUserChara_DataId( m_charaIndex[1] );
        trnUserChara chara2 = WebApiUtility.getTrnUserChara_DataId( m_charaIndex[2] );

        // Both icons are hidden first, so a slot whose lookup returns null is left hidden.
        m_icon01.gameObject.SetActive( false );
        m_icon02.gameObject.SetActive( false );

        if( chara1 != null ) {
            AssetBundleUtility.setCharacterFaceImage( m_icon01, chara1.chara_info_id, generateCharacterIconPath( chara1 ) );
        }
        if( chara2 != null ) {
            AssetBundleUtility.setCharacterFaceImage( m_icon02, chara2.chara_info_id, generateCharacterIconPath( chara2 ) );
        }

        m_homeStartManager.setCharacterBackground( charaInfoId );
    }

    private string generateCharacterIconPath( trnUserChara chara )
    {
        // キャラ、衣装情報取得
        mstChara charaInfo = WebApiUtility.getMstChara( chara.chara_info_id );
        // Icon path is the master identifier followed by "_01".
        return charaInfo.identifier + "_" + "01";
    }

    private void setFrontCharacter( int characterId )
    {
        // True whenever an active quest exists, whatever its progress.
        var questFinished = null != QuestManager.ActiveQuest;
        trnUserChara chara = WebApiUtility.getTrnUserChara_DataId( characterId );
        int charaInfoId = chara.chara_info_id;

        if( questFinished ) {
            float x = STAND_CHARACTER_POSITION_X;
            m_charaStandImage.gameObject.SetActive( true );
            AssetBundleUtility.setCharacterStandImage( m_charaStandImage, charaInfoId, chara.job_info_id, true );

            // If the canvas's local x is at or left of the stand x, the stand image stays shown;
            // otherwise the stand image is hidden, the canvas is tweened with a completion
            // callback, and the return effect plays.
            if( x >= m_live2dCanvas.transform.localPosition.x ) {
                // 帰宅演出中
            } else {
                m_charaStandImage.gameObject.SetActive( false );
                // 帰宅演出が終わっているのでlive2dを移動
                MoveToForLive2D( true );

                // finish演出
                _retnrnRevEffect.ShowAnimation( () => {
                    // Returning false makes HomeReternEffect hide its background image when the
                    // animation ends.
                    return false;
                } );
            }
        } else {
            mstChara mstChara = WebApiUtility.getMstChara( charaInfoId );

            string path = TrnUserDataUtility.generateLive2DModelPath( mstChara );

            // Without an active quest, the front character's Live2D model is loaded and the canvas
            // is shown.
            loadLive2dModel( path, charaInfoId );
            setLive2dActive( true );
        }
    }

    private void loadLive2dModel(string path , int charaInfoId)
    {
        trnUserFureai furearai = WebApiUtility.getTrnUserFureai( charaInfoId );
        // Costume id stays 0 when no costume master record matches the fureai record.
        int costumeId = 0;
        mstCostume costume = WebApiUtility.getMstCostume( furearai.mst_costume_id );
        if( costume != null ) {
            costumeId = costume.costume_id;
        }

        // The canvas is hidden while the bundle loads and shown again in the callback.
        setLive2dActive( false );

        AssetBundleManager.instance.loadAssetBundle( ( assetBundle ) => {
            setLive2dActive( true );

            var proxy = m_live2dCanvas.GetComponent<LAppModelProxy>();

            // There are three cases: with no model yet or after a tap it loads the model; for a
            // saved party choice it only tweens; otherwise it loads and tweens. All three then
            // reinitialise the model and the serif data.
            if( proxy.path == string.Empty || m_tappedCharaButton ) {
                proxy.loadModelForAssetBundle( path, assetBundle );
                m_tappedCharaButton = false;
            } else if( m_isParty ) {
                MoveToForLive2D( false );
            } else {
                proxy.loadModelForAssetBundle( path, assetBundle );
                MoveToForLive2D( false );
            }

            proxy.GetModel().InitForModelChange();
            m_live2dCanvas.GetComponent<Live2DManager>().InitSerifData( charaInfoId );
            return true;
        }, AssetBundleManager.ResourceType.CHARACTER_LIVE2D, costumeId, charaInfoId );
    }

    #endregion

    /// <summary>
    /// Tweens the canvas to (STAND_CHARACTER_POSITION_X, 258) over 2 seconds and scales it to 30;
    /// with isDungeon set, MoveToComplete runs on this object when the move ends.
    /// </summary>
    private void MoveToForLive2D( bool isDungeon )
    {
        Vector3 vec = m_live2dCanvas.transform.position;
        vec.x = STAND_CHARACTER_POSITION_X;
        vec.y = 258.0f;

        Hashtable hash = new Hashtable();
        hash.Add( "x", vec.x );
        hash.Add( "y", vec.y );
        hash.Add( "time", 2 );

        if( isDungeon ) {
            // iTween calls the completion method by name on the target, so renaming MoveToComplete
            // breaks this callback.
            hash.Add( "oncomplete", "MoveToComplete" );
            hash.Add( "oncompletetarget", gameObject );
        }

        iTween.MoveTo( m_live2dCanvas, hash );
        iTween.ScaleTo( m_live2dCanvas, new Vector3( 30.0f, 30.0f, 30.0f ), 2.0f );
    }

    // 画面変更後のコールバック
    void MoveToComplete()
    {
        // Once the move finishes, the Live2D model is hidden and the stand image takes its place.
        setLive2dActive( false );

        m_charaStandImage.gameObject.SetActive( true );
    }

    void setLive2dActive( bool flg )
    {
        // Visibility is set on the proxy and on the GameObject together.
        m_live2dCanvas.GetComponent<LAppModelProxy>().SetVisible( flg );

        m_live2dCanvas.SetActive( flg );
    }

    private void setFaceIcon( Image img, string path )
    {
        // A sprite is loaded from Resources only when both the image and the path are given;
        // otherwise the image's object is hidden.
        if( null != img && !string.IsNullOrEmpty( path ) ) {
            img.sprite = Resources.Load<Sprite>( path );
            img.gameObject.SetActive( true );
        } else {
            img.gameObject.SetActive( false );
        }
    }

    #endregion
}
