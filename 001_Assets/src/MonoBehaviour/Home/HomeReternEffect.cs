/*
 * Plays a SpriteStudio return animation with up to three party members walking. Start collects
 * members (dungeon characters sorted by id, or else the current party) and loads two SD textures
 * per member through asynchronous bundle callbacks. Update finds the parts root, stops it, and
 * once all loads finish applies the textures and plays. ShowAnimation activates the object and
 * stores an end callback; a false result from it hides the background. OnDestroy unloads the
 * loaded textures.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class HomeReternEffect : MonoBehaviour
{
    [SerializeField]private UnityEngine.UI.Image _backgroundImage;

    private readonly List<QuestStartEffect.Member> _members = new List<QuestStartEffect.Member>();
    private readonly List<Texture2D> _textures = new List<Texture2D>();
    private Script_SpriteStudio_PartsRoot _partsRoot;
    private System.Func<bool> _playEndCallback;
    private bool _textureLoaded;
    private bool _animationStarted;

    /// <summary>
    /// Texture slot numbers passed to TextureChange, two per member for three members; texIndex
    /// walks them in step with _textures.
    /// </summary>
    private static readonly int[] TextureIndexes = new [] { 1, 2, 3, 4, 5, 6 };
    /// <summary>
    /// One child per member slot; members past the third are not placed.
    /// </summary>
    private static readonly string[] SdPartsNames = new[] { "1st_cha", "2nd_cha", "3rd_cha" };
    //first 後衛１・後衛２
    //2nd  中衛１・中衛２
    //3rd  前衛１・前衛２
    private static readonly string[][] SdInstanceNames = new[]
    {
        new[] { "walk:sd_cha_1_1", "walk:sd_cha_1_2" }, //後衛に裏で入っているやつ
        new[] { "walk:sd_cha_2_1", "walk:sd_cha_2_2" }, //中衛
        new[] { "walk:sd_cha_4_1", "walk:sd_cha_4_2" }, //前衛
    };

    public void ShowAnimation(System.Func<bool> playEndCallback)
    {
        // Activating the object is what lets Start run, which begins loading the members.
        _playEndCallback = playEndCallback;

        gameObject.SetActive(true);
        _backgroundImage.gameObject.SetActive(true);
    }

    private void Start()
    {
        SetupDungeonPartyMembers();
        LoadMemberTextures();
    }

    private void SetupDungeonPartyMembers()
    {
        DBRecord.trnUserDungeonChara[] dungeonCharas = WebApi.GI().trnUserTable.trn_user_dungeon_chara;

        // With no dungeon characters, the current party is used instead.
        if (dungeonCharas == null)
        {
            SetupPartyMembers();
            return;
        }

        // Sorting by id fixes which dungeon character fills which slot.
        DBRecord.trnUserDungeonChara[] sortedArray = dungeonCharas.OrderBy((chara) => chara.id).ToArray();

        foreach( DBRecord.trnUserDungeonChara c in sortedArray )
        {
            QuestStartEffect.Member member = new QuestStartEffect.Member { MstJobId = c.job_info_id, MstCharaId = c.chara_info_id };
            _members.Add(member);
        }
    }

    private void SetupPartyMembers()
    {
        var partyMemberIds = WebApiUtility.GetPartyMemberCharaIds();

        foreach( var charaDataId in partyMemberIds )
        {
            var trnUserChara = WebApiUtility.getTrnUserChara_DataId( charaDataId );
            var member = new QuestStartEffect.Member { MstJobId = trnUserChara.job_info_id, MstCharaId = trnUserChara.chara_info_id };
            _members.Add( member );
        }
    }

    private void LoadMemberTextures()
    {
        _textureLoaded = false;
        // Counter shared by every load callback; it decides when _textureLoaded turns true.
        var loadComplete = 0;

        foreach( var member in _members )
        {
            var charaId = member.MstCharaId;
            var jobId = member.MstJobId;

            AssetBundleManager.instance.loadAssetBundle( (assetBundle) =>
            {
                AssetBundleUtility.debugAllNameLog( assetBundle, "character SD : " );

                var charSdTex1 = LoadSdTexture( assetBundle, charaId, 1 );
                // Loads index 1 plus index jobId + 1, so job 3 loads "sd_cha_<chara>_4".
                var charSdTex2 = LoadSdTexture( assetBundle, charaId, jobId + 1 );

                // Textures are appended as each callback runs, so each pair's place in _textures
                // follows callback order.
                _textures.Add( charSdTex1 );
                _textures.Add( charSdTex2 );

                loadComplete++;
                // With 3 members, the third callback makes 3 <= 3 true; with no members, no
                // callback runs and the flag stays false.
                _textureLoaded = _members.Count <= loadComplete;

                return false;
            },
            AssetBundleManager.ResourceType.CHARACTER,
            charaId,
            -3 );
        }
    }

    private static Texture2D LoadSdTexture( AssetBundle assetBundle, int charaId, int texIndex )
    {
        var assetName = string.Format( "sd_cha_{0}_{1}", charaId, texIndex );

        var tex = assetBundle.Load( assetName, typeof( Texture2D ) ) as Texture2D;

        return tex;
    }

    private void Update()
    {
        // On the first Update, the parts root is fetched, its end handler is installed, and
        // playback is held until textures are ready.
        if( _partsRoot == null ) {
            _partsRoot = GetComponentInChildren<Script_SpriteStudio_PartsRoot>();

            _partsRoot.FunctionPlayEnd = (control) => {

                // If the stored callback returns false, the background image is hidden and false
                // is returned; otherwise true is returned.
                if( _playEndCallback != null ) {
                    var result = _playEndCallback();
                    if( result == false ) {
                        _backgroundImage.gameObject.SetActive( false );
                        return false;
                    }
                }

                return true;
            };

            _partsRoot.AnimationStop();
        }

        // Playback starts only once, after every member's bundle callback has run.
        if( _partsRoot != null && !_animationStarted && _textureLoaded )
        {
            MemberTextureSetup();

            _partsRoot.AnimationPlay( 0, 1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE );
            _animationStarted = true;
        }
    }

    private void MemberTextureSetup()
    {
        // texIndex advances by two per shown member, so member i uses _textures[2i] and
        // _textures[2i+1].
        var texIndex = 0;

        for (int i = 0; i < SdPartsNames.Length; ++i)
        {
            var partsName = SdPartsNames[i];

            var partsTransform = _partsRoot.transform.Find( partsName );

            // Slots with no member are hidden instead of textured.
            if( _members.Count <= i )
            {
                HideMember( partsTransform );
                continue;
            }

            // Tries the child "walk" first and falls back to the instantiated "walk(Clone)".
            var trans = partsTransform.Find(SdInstanceNames[i][0] + "/walk");
            if( null == trans ) {
                trans = partsTransform.Find( SdInstanceNames[i][0] + "/walk(Clone)" );
            }
            var part = trans.GetComponent<Script_SpriteStudio_PartsRoot>();

            part.TextureChange( TextureIndexes[texIndex], _textures[texIndex] );
            ++texIndex;

            trans = partsTransform.Find(SdInstanceNames[i][1] + "/walk");
            if( null == trans ) {
                trans = partsTransform.Find( SdInstanceNames[i][1] + "/walk(Clone)" );
            }
            part = trans.GetComponent<Script_SpriteStudio_PartsRoot>();

            part.TextureChange( TextureIndexes[texIndex], _textures[texIndex] );
            ++texIndex;
        }
    }

    private static void HideMember(Transform partsTransform)
    {
        var part = partsTransform.GetComponent<Script_SpriteStudio_PartsNULL>();
        if( part != null ) {
            part.HideSetForce( true, true, false );
        }
    }

    private void OnDestroy()
    {
        // Null entries, from textures missing in a bundle, are skipped before unloading.
        foreach (var tex in _textures)
        {
            if (tex == null)
            {
                continue;
            }
            Resources.UnloadAsset( tex );
        }
        _textures.Clear();
    }
}
