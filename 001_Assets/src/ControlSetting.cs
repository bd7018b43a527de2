/*
 * Binds two toggles to stored notification preferences and opens the data porting scene from a
 * button. Start copies the saved PlayerPrefs values (1 enabled, 0 disabled, enabled when nothing
 * is stored) onto the toggles, and only then attaches the change handlers, so later changes are
 * saved as they happen. OnDestroy runs both handlers once more with the final toggle states.
 * Leaving through LoadNextScene destroys this object, so the preferences and the remote tag are
 * written again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// コントロール設定
/// </summary>
public class ControlSetting : MonoBehaviour
{
    /// <summary>
    /// Scene passed to the scene manager when button 1 is pressed.
    /// </summary>
    private const string SCENE_NAME_DATAPORTINGPUBLISH = "DataPortingPublish";

    /// <summary>
    /// 設定通知ボタン定義
    /// </summary>
    private enum SETTING_BTNS
    {
        /// <summary>
        /// Button ids arrive as plain ints in SettingButtonListener, and 1 is the only value with a
        /// case.
        /// </summary>
        DATAPORTINGPUBLISH = 1,
    }

    /// <summary>
    /// ローカルプッシュ設定用フォーム
    /// </summary>
    [SerializeField]
    private Toggle m_toggleLocalPush;

    /// <summary>
    /// プッシュ通知設定用フォーム
    /// </summary>
    [SerializeField]
    private Toggle m_togglePushNotification;

    /// <summary>
    /// プッシュ通知なしリソースID
    /// </summary>
    public static readonly int NOTIFICATION_DISABLE = 0;

    /// <summary>
    /// プッシュ通知ありリソースID
    /// </summary>
    public static readonly int NOTIFICATION_ENABLE = 1;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        //Pushの設定状況を反映
        int localFragment = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_SETTING_NOTIFICATE_LOCAL, NOTIFICATION_ENABLE);
        int remoteFragment = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_SETTING_NOTIFICATE_REMOTE, NOTIFICATION_ENABLE);
        // Any stored value other than 1 shows the toggle off.
        m_toggleLocalPush.isOn = (NOTIFICATION_ENABLE == localFragment) ? true : false;
        m_togglePushNotification.isOn = (NOTIFICATION_ENABLE == remoteFragment) ? true : false;

        //トグル通知設定
        m_togglePushNotification.onValueChanged.AddListener(OnValueChangePushNotificate);
        // Listeners are added after isOn is set above, so the initial sync neither rewrites prefs
        // nor cancels local notifications.
        m_toggleLocalPush.onValueChanged.AddListener(OnValueChangeForLocalNotificate);
    }

    /// <summary>
    /// 破棄
    /// </summary>
    private void OnDestroy()
    {
        // Destruction reapplies both current states, which saves them and resends the ON/OFF tag
        // even when nothing changed.
        OnValueChangeForLocalNotificate(m_toggleLocalPush.isOn);
        OnValueChangePushNotificate(m_togglePushNotification.isOn);
    }

    /// <summary>
    /// コントロール設定の各ボタンをクリック
    /// </summary>
    public void SettingButtonListener(int btn)
    {
        SETTING_BTNS settingButton = (SETTING_BTNS)btn;

        switch (settingButton)
        {
            case SETTING_BTNS.DATAPORTINGPUBLISH:
                MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                LoadNextScene(SCENE_NAME_DATAPORTINGPUBLISH);
                break;

            // Unknown ids are ignored.
            default:
                break;
        }
    }

    /// <summary>
    /// ローカルプッシュの状態が切り替わった時
    /// </summary>
    private void OnValueChangeForLocalNotificate(bool flg)
    {
        int value = (flg) ? NOTIFICATION_ENABLE : NOTIFICATION_DISABLE;
        // Turning local notifications on saves 1 and then cancels every scheduled local
        // notification; turning them off only saves 0.
        PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_SETTING_NOTIFICATE_LOCAL, value);

        //ローカルプッシュが有効になったら
        if (flg)
        {
            //念のため一度全てキャンセル
            LocalNotificationService.cancelAll();
        }
    }

    /// <summary>
    /// プッシュ通知の状態が切り替わった時
    /// </summary>
    private void OnValueChangePushNotificate(bool flg)
    {
        int value = (flg) ? NOTIFICATION_ENABLE : NOTIFICATION_DISABLE;
        PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_SETTING_NOTIFICATE_REMOTE, value);

        // プラグインのタグ発行
        var flag = flg ? "ON" : "OFF";
        // Sends the remote setting as a tag named PushNotification with the value ON or OFF.
        GrowthPush.SetTag("PushNotification", flag);
    }

    /// <summary>
    /// 別画面へ移動
    /// </summary>
    /// <param name="sceneName"></param>
    private void LoadNextScene(string sceneName)
    {
        MonoSingleton<SceneManager>.instance.moveScene(sceneName);
        // Destroying this object triggers OnDestroy, which saves both toggle states after the
        // scene change is requested.
        Destroy(gameObject);
    }
}
