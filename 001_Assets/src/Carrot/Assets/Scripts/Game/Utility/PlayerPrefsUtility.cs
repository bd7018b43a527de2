/*
 * Collects the key strings other code uses to store and read small saved values, so every reader
 * and writer of a setting refers to the same text. Nearly all keys are fixed static read-only
 * strings. The two private base keys are reachable only through properties that join them to a
 * suffix fetched on each read, giving one stored entry per suffix value. Renaming a field is
 * harmless, but changing a string's text leaves values saved under the old text unreachable.
 */
using UnityEngine;

public class PlayerPrefsUtility
{
    // 非公開
    private static readonly string PRIVATE_PLAYER_PREFS_UUID = "PLAYER_PREFS_UUID";
    private static readonly string PRIVATE_PLAYRE_PREF_SOCIAL_KEY = "PLAYRE_PREF_SOCIAL_KEY";
    
    // 公開
    public static readonly string PLAYER_PREFS_TITLE_USER_ID = "PLAYER_PREFS_TITLE_USER_ID";							// タイトルで使うユーザーIDのキー
    public static readonly string PLAYER_PREFS_EQUIPJOB_INIT_FOCUS = "PLAYER_PREFS_EQUIPJOB_INIT_FOCUS";			// 編成：初回効果表示のキー

	/// <summary>
	/// The field name says PREF while the stored text says PREFS; saved data depends only on the
	/// text.
	/// </summary>
	public static
	readonly string PLAYER_PREF_CAN_ORGANIZE_PARTY = "PLAYER_PREFS_CAN_ORGANIZE_PARTY";

    public static readonly string PLAYER_PREFS_CAN_ORGANIZE_PARTY_MULTI = "PLAYER_PREFS_CAN_ORGANIZE_PARTY_MULTI";
    public static readonly string PLAYER_PREF_ORGANIZE_TARGET_INDEX = "PLAYER_PREFS_ORGANIZE_TARGET_INDEX";

    public static readonly string PLAYER_PREFS_STILL_ORGANIZE_TARGET_INDEX = "PLAYER_PREFS_STILL_ORGANIZE_TARGET_INDEX";
    public static readonly string PLAYER_PREFS_STILL_ORGANIZE_TARGET_INDEX_MULTI = "PLAYER_PREFS_STILL_ORGANIZE_TARGET_INDEX_MULTI";
    public static readonly string PLAYER_PREFS_MULTI_SELECTED_CHARACTER_ID = "PLAYER_PREFS_MULTI_SELECTED_CHARACTER_ID";
    public static readonly string PLAYER_PREFS_SET_ABILITY = "PLAYER_PREFS_SET_ABILITY";
    public static readonly string PLAYER_PREFS_EQUIP_ORGANIZE_TARGET_DATA_ID = "PLAYER_PREFS_EQUIP_ORGANIZE_TARGET_DATA_ID";
    public static readonly string PLAYER_PREFS_EQUIP_ORGANIZE_TYPE = "PLAYER_PREFS_EQUIP_ORGANIZE_TYPE";
    public static readonly string PLAYER_PREFS_JOB_ORGANIZE_TARGET_DATA_ID = "PLAYER_PREFS_JOB_ORGANIZE_TARGET_DATA_ID";

	public static
	readonly string PLAYER_PREF_CAN_AGREEMENT = "PLAYER_PREFS_CAN_AGREEMENT";

	public static
	readonly string PLAYER_PREF_HOME_MEMBER = "PLAYER_PREF_HOME_MEMBER";
	public static
	readonly string PLAYER_PREFS_HOME_CHARACTER_DATA_ID = "PLAYER_PREFS_HOME_CHARACTER_DATA_ID";
	
	public static readonly string PLAYER_PREFS_QUEST_NORMAL = "PLAYER_PREFS_QUEST_NORMAL";
	public static readonly string PLAYER_PREFS_QUEST_NORMAL_CONTINUE = "PLAYER_PREFS_QUEST_NORMAL_CONTINUE";
	public static readonly string PLAYER_PREFS_PAST_NORMAL_LIST = "PLAYER_PREFS_PAST_NORMAL_LIST";
    public static readonly string PLAYER_PREFS_TUTORIAL_END_OF_4 = "PLAYER_PREFS_TUTORIAL_END_OF_4";

    // サウンド設定保存キー
    public static readonly string PLAYER_PREFS_SETTING_BGM_VOLUME = "PLAYER_PREFS_SETTING_BGM_VOLUME";
    public static readonly string PLAYER_PREFS_SETTING_SE_VOLUME = "PLAYER_PREFS_SETTING_SE_VOLUME";
    public static readonly string PLAYER_PREFS_SETTING_VOICE_VOLUME = "PLAYER_PREFS_SETTING_VOICE_VOLUME";
    public static readonly string PLAYER_PREFS_SETTING_NOTIFICATE_LOCAL = "PLAYER_PREFS_SETTING_NOTIFICATE_LOCAL";
    public static readonly string PLAYER_PREFS_SETTING_NOTIFICATE_REMOTE = "PLAYER_PREFS_SETTING_NOTIFICATE_REMOTE";

    public static readonly string PLAYER_PREFS_CHARACTER_COSTUME = "PLAYER_PREFS_CHARACTER_COSTUME";

    public static readonly string PLAYER_PREFS_DOWNLOAD_PERMISSION = "PLAYER_PREFS_DOWNLOAD_PERMISSION";

    public static readonly string PLAYER_PREFS_GUIDANCE_ID =  "PLAYER_PREFS_GUIDANCE_ID";

    public static readonly string PLAYER_PREFS_PURCHASE_RESTORE_ID = "PLAYER_PREFS_PURCHASE_RESTORE_ID";

    /// <summary>
    /// Used as a prefix: the trailing underscore separates it from the text callers append, so each
    /// appended value gets its own stored CRC.
    /// </summary>
    public static readonly string PLAYER_PREFS_BUNDLE_CRC = "PLAYER_PREFS_BUNDLE_CRC_";                       // DL済みアセットバンドルのCRC（URLを付けたキー）


    // プロパティ
    public static string PLAYER_PREFS_UUID { get { return PRIVATE_PLAYER_PREFS_UUID + "_" + TrnUserDataUtility.getConnectionSuffix(); } }
    public static string PLAYRE_PREF_SOCIAL_KEY { get { return PRIVATE_PLAYRE_PREF_SOCIAL_KEY + "_" + TrnUserDataUtility.getConnectionSuffix(); } }
}
