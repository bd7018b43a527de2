/*
 * Handles one pooled heart effect after it becomes active. Each enable after the first reads the
 * current fureai level, then schedules the effect's return to Live2DManager's pool after
 * disableTime and a one-second check. That check runs the gauge callback set by Live2DManager only
 * if the level has not changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DBRecord;

/// <summary>
/// エフェクトの制御用クラス
/// </summary>
public class ReturnObject : MonoBehaviour
{
    public float disableTime;//!< 消えるまでの時間
    private const string LIVE2D_MANAGER = "Live2D_Canvas(Clone)";

    private GameObject go;
    private GameObjectPool<GameObject> pool;
    private bool isSecondTime;
    private int fureaiLevel;

    private Action updateGauge;

    public Action UpdateGauge
    {
        set
        {
            updateGauge = value;
        }
    }
    /// <summary>
    /// 初期設定
    /// </summary>
    void Start()
    {
        // Found by object name, so the manager canvas must exist when the effect starts.
        pool = GameObject.Find(LIVE2D_MANAGER).GetComponent<Live2DManager>().GetPool();
        go = gameObject;
    }

    void OnEnable()
    {
        // The home member id from PlayerPrefs minus 1 is used as the index: id 1 reads element 0,
        // and a missing key gives -1 and throws.
        DBRecord.trnUserChara t_play_char = WebApi.GI().trnUserTable.trn_user_chara[UnityEngine.PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER) - 1];
        DBRecord.trnUserFureai t_play_fureai = WebApiUtility.getTrnUserFureai(t_play_char.chara_info_id);

        int asset_fureai_level = t_play_fureai.fureai_level;
        fureaiLevel = asset_fureai_level;

        // The first enable only sets the flag and schedules nothing.
        if (!isSecondTime)
        {
            isSecondTime = true;
            return;
        }
        //一定時間で消す----
        Invoke("AutoDisable", disableTime);
        Invoke("Callback", 1.0f);
    }

    private void AutoDisable()
    {
        go.SetActive(false);
        // The effect is deactivated before it is pushed back, so the pool only holds hidden
        // objects.
        pool.push(go);
    }

    // コールバック（するだけ仕様もあるのでコード修正した）
    private void Callback()
    {
        DBRecord.trnUserChara t_play_char = WebApi.GI().trnUserTable.trn_user_chara[UnityEngine.PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER) - 1];
        DBRecord.trnUserFureai t_play_fureai = WebApiUtility.getTrnUserFureai(t_play_char.chara_info_id);

        int asset_fureai_level = t_play_fureai.fureai_level;
        // If the level changed within that second, the gauge is not updated.
        if (fureaiLevel == asset_fureai_level)
        {
            updateGauge();
        }
    }
}
