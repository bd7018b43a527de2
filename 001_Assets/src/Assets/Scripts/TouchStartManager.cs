using UnityEngine;

/// <summary>
/// ふれあい画面の開始: ホームで作ったLive2Dのオブジェクト(タグFureai)をふれあい用にする
/// </summary>
public class TouchStartManager : MonoBehaviour
{
    private const string NAME_LIVE2D_CANVAS = "Live2D_Canvas(Clone)";
    private const string NAME_LIVE2D_MANAGER = "Live2dManager(Clone)";

    void Start()
    {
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
