/*
 * Static wrapper over LocalPush that schedules a notification unless the user setting turns
 * notifications off, and can cancel all scheduled notifications.
 */
using UnityEngine;

/// <summary>
/// スマホのローカル通知を呼び出します
/// </summary>
public class LocalNotificationService
{
    public static string androidName = string.Empty;
    public static string androidTitle = string.Empty;

	/// <summary>
	/// ローカル通知を登録する
	/// </summary>
	/// <param name="message">通知内容</param>
	/// <param name="secondsFromNow">何秒後の通知か</param>
	public static void registLocalNotification(string message, int secondsFromNow)
	{
		// The default of 1 keeps notifications on until the setting is saved; any stored value
		// other than 1 disables them.
		int isOn = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_SETTING_NOTIFICATE_LOCAL, 1);
		//ローカル通知が無効ならリターン
		if (isOn != 1){ 
			return;
		}

		string name = "たんさく！";
		LocalPush.setAlarm(name, name, message, secondsFromNow, false, LocalPush.EFFECT_TYPE.GREEN);
	}

    /// <summary>
    /// 登録されているローカル通知を全て削除
    /// </summary>
    public static void cancelAll()
    {
         LocalPush.cancelAlarm();
    }
}
