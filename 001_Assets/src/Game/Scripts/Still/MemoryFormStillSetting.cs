/*
 * Drives one still slot on the memory form: it loads the slot's still image from an asset bundle
 * and, when tapped, saves the slot index and moves to the "Still" scene. Start sets isMulti from
 * the current scene name, and getStill uses it to read the second still set instead of the first.
 * In multi mode a tap with no multi character saved in PlayerPrefs shows a popup instead.
 */
using UnityEngine;
using UnityEngine.UI;
using DBResult = DBManager.DBResult;

public class MemoryFormStillSetting : MonoBehaviour
{
    private const string SCENE_MULTI_EDIT_SETTING = "MultiEditSetting";

    /// <summary>
    /// Slot number 0 to 9, used to pick the still id field and saved as the target index when
    /// tapped.
    /// </summary>
    [SerializeField]
	private int m_index;
    [SerializeField]
    private RawImage m_image;
    [SerializeField]
    private InitPopup popupMng;
    [SerializeField]
    private GameObject popup;

    /// <summary>
    /// Set by Start; a setParameter call made before Start runs still sees false.
    /// </summary>
    private bool isMulti = false;

	void Start()
	{
        // Without an image the slot is left out of multi mode, as isMulti stays false.
        if(null == m_image)
        {
            return;
        }
		isMulti = (MonoSingleton<SceneManager>.instance.GetCurrentScene() != SCENE_MULTI_EDIT_SETTING) ? 
																	false:true ;
	}

    /// <summary>
    /// Loads the still for this slot's own index from the given bundle.
    /// </summary>
    public void setParameter(AssetBundle asset)
    {
        setParameter(m_index, asset);
    }

    public void OnPushedStill()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        // Single and multi modes save the slot index under different PlayerPrefs keys.
        if (!isMulti) {
            MonoSingleton<SceneManager>.instance.moveScene("Still");
            PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_STILL_ORGANIZE_TARGET_INDEX, m_index);
        } else {
            // マルチキャラ未選択なら、ポップ表示から中断
            if (!PlayerPrefs.HasKey(PlayerPrefsUtility.PLAYER_PREFS_MULTI_SELECTED_CHARACTER_ID)) {
                popupMng.SetMessage(InitPopup.POPUP_TYPE.MULTI_EDIT_SETTING_STILL);
                popup.gameObject.SetActive(true);
                return ;
            }
        
            MonoSingleton<SceneManager>.instance.moveScene("Still");
            PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_STILL_ORGANIZE_TARGET_INDEX_MULTI, m_index);
        }
    }

    /// <summary>
    /// 対象のスチル情報を取得
    /// </summary>
    /// <returns>The still.</returns>
    /// <param name="index">Index.</param>
    private DBRecord.trnUserStill getStill(int index)
    {
        // Stays 0 when index is outside 0 to 9.
        int trnStillId = 0;

		// Set 0 holds the single team's stills and set 1 the multi team's.
		int idx = !isMulti ? 0 : 1;

        // マルチ編成用の情報がない場合はnullを返す
		if(isMulti && (1==WebApi.GI().trnUserTable.trn_user_still_set.Length)) {
            return null;
		}
        
        switch (index)
        {
            case 0:
				trnStillId = WebApi.GI().trnUserTable.trn_user_still_set[idx].trn_user_still_id0;
                break;
            case 1:
				trnStillId = WebApi.GI().trnUserTable.trn_user_still_set[idx].trn_user_still_id1;
                break;
            case 2:
				trnStillId = WebApi.GI().trnUserTable.trn_user_still_set[idx].trn_user_still_id2;
                break;
            case 3:
				trnStillId = WebApi.GI().trnUserTable.trn_user_still_set[idx].trn_user_still_id3;
                break;
            case 4:
				trnStillId = WebApi.GI().trnUserTable.trn_user_still_set[idx].trn_user_still_id4;
                break;
            case 5:
				trnStillId = WebApi.GI().trnUserTable.trn_user_still_set[idx].trn_user_still_id5;
                break;
            case 6:
				trnStillId = WebApi.GI().trnUserTable.trn_user_still_set[idx].trn_user_still_id6;
                break;
            case 7:
				trnStillId = WebApi.GI().trnUserTable.trn_user_still_set[idx].trn_user_still_id7;
                break;
            case 8:
				trnStillId = WebApi.GI().trnUserTable.trn_user_still_set[idx].trn_user_still_id8;
                break;
            case 9:
				trnStillId = WebApi.GI().trnUserTable.trn_user_still_set[idx].trn_user_still_id9;
                break;
            default:
                break;
        }

        return WebApiUtility.getTrnUserStill_DataId(trnStillId);
    }

    private void setParameter(int index, AssetBundle asset)
    {
        DBRecord.trnUserStill still = getStill(index);

		if (null == still) {
            // A slot with no still shows the blank icon from Resources.
            m_image.texture = Resources.Load<Texture>("new/Icon/Still_s_pvr/ic_still_blank");
			return;
		}

		DBRecord.mstStill mstStill = WebApiUtility.getMstStill(still.mst_still_id);
        setParameter(still, mstStill, asset);
    }

    private void setParameter(DBRecord.trnUserStill still, DBRecord.mstStill mstStill, AssetBundle asset)
    {
        string path = null;

        // Slot 0 loads the full still image; other slots load the small icon.
        if (m_index == 0)
        {
            path = TrnUserDataUtility.generateStillImagePath(mstStill);
        }
        else
        {
            path = TrnUserDataUtility.generateStillIconPath(mstStill);
        }

        m_image.texture = asset.Load(path, typeof(Texture)) as Texture;
    }
}
