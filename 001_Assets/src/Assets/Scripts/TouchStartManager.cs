using System.Collections;
using UnityEngine;

/// <summary>
/// ふれあい画面の開始: ホームで作ったLive2Dのオブジェクト(タグFureai)をふれあい用にする(ホームを通らずに来た時はここで作る)
/// </summary>
public class TouchStartManager : MonoBehaviour
{
    private const string NAME_LIVE2D_CANVAS = "Live2D_Canvas(Clone)";
    private const string NAME_LIVE2D_MANAGER = "Live2dManager(Clone)";
    private const string NAME_BACKGROUND = "Canvas_Background_Android";
    private const string TAG_FUREAI = "Fureai";
    // HomeStartManager.CreateFureaiObject が作るもの
    private static readonly string[] FUREAI_PREFAB_PATHS = { "Prefabs/Touch/Live2dManager", "Prefabs/Touch/Live2D_Canvas", "Prefabs/Touch/Plane", "Prefabs/Touch/PlaneCamera", "Prefabs/Touch/" + NAME_BACKGROUND };

    IEnumerator Start()
    {
        if (GameObject.Find(NAME_LIVE2D_CANVAS) == null)
        {
            foreach (string path in FUREAI_PREFAB_PATHS)
            {
                GameObject instance = (GameObject)Instantiate(Resources.Load(path));
                instance.tag = TAG_FUREAI;
            }
            GameObject.Find(NAME_BACKGROUND + "(Clone)").name = NAME_BACKGROUND;
            //作ったLive2DManagerのStartを待って、ホームのキャラクターを読み込む
            yield return null;
            GameObject.Find(NAME_LIVE2D_CANVAS).GetComponent<Live2DManager>().ChangeModel(PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER));
        }
        GameObject.Find(NAME_LIVE2D_CANVAS).GetComponent<Live2DManager>().SetObject();
    }

    /// <summary>
    /// キャラクター選択(SelectMenuGroupのボタンから): 前のキャラクターのふれあいを送ってから入れ替える
    /// </summary>
    public void OnSelectCharacter(int charaInfoId)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        ControlTouch controlTouch = GameObject.Find(NAME_LIVE2D_MANAGER).GetComponent<ControlTouch>();
        controlTouch.UpdateBeforeTransition(() =>
        {
            PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER, charaInfoId);
            PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_HOME_CHARACTER_DATA_ID, WebApiUtility.getTrnUserChara_InfoId(charaInfoId).id);
            GameObject.Find(NAME_LIVE2D_CANVAS).GetComponent<Live2DManager>().ChangeModel(charaInfoId);
        });
    }
}
