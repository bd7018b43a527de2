using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Setting (ControlSetting: the notification toggles over LocalNotificationService, LocalPush and GrowthPush) and
// DataPortingPublish (the transfer code and its password), reached from Home as a new player.
public class SettingTests : IDisposable
{
	private readonly GameRun game = new GameRun("SettingTests");

	public void Dispose() { game.Dispose(); }

	private void ToSetting()
	{
		game.Run("scene Setting");
		game.Until(() => game.Find<ControlSetting>() != null, 120, "Setting");
		game.Run("tick 2");
	}

	private static bool IsOn(string toggle) { return GameObject.Find("ControlSetting/" + toggle).GetComponent<Toggle>().isOn; }

	[Fact]
	public void LocalNotificationsTurnedOffAreNotSetTurningThemOnCancelsTheOldOnesAndTheTogglesAreKept()
	{
		game.ToHome();
		LocalNotificationService.cancelAll();
		LocalNotificationService.registLocalNotification("たんさく終了", 600);
		ToSetting();
		Assert.True(IsOn("m_toggleLocalPush"));

		game.Run("toggle ControlSetting/m_toggleLocalPush", "toggle ControlSetting/m_togglePushNotification");
		LocalNotificationService.registLocalNotification("たんさく終了", 600);
		Assert.Single(LocalPush.Scheduled);	// the one set before stays, none is added

		game.Run("scene Home", "tick 30");
		ToSetting();
		Assert.False(IsOn("m_toggleLocalPush"));
		Assert.False(IsOn("m_togglePushNotification"));
		game.Run("toggle ControlSetting/m_toggleLocalPush");
		Assert.Empty(LocalPush.Scheduled);
		LocalNotificationService.registLocalNotification("たんさく終了", 600);
		Assert.Single(LocalPush.Scheduled);
	}

	[Fact]
	public void APasswordTypedTwiceIsSetForTheTransferCodeAndOthersAreRefused()
	{
		game.ToHome();
		ToSetting();
		game.Run("call ControlSetting ControlSetting.SettingButtonListener 1");
		game.Until(() => game.Find<DataPortingPublishController>() != null
			&& GameObject.Find("DataPortingPublishController/m_serialIdText").GetComponent<Text>().text != "", 120, "the transfer code");
		string code = GameObject.Find("DataPortingPublishController/m_serialIdText").GetComponent<Text>().text;
		const string input = "DataPortingPublishController/m_input/";

		foreach (string[] refused in new[] { new[] { "", "", "パスワードを入力してください。" }, new[] { "pw5678", "pw5679", "パスワードが一致しません。" } })
		{
			game.Run("type " + input + "m_password " + refused[0], "type " + input + "m_passwordConfirm " + refused[1],
				"call DataPortingPublishController DataPortingPublishController.OnPushedOkButton", "tick 30");
			Assert.Equal(refused[2], GameObject.Find(input + "m_errorPopup/_detailText").GetComponent<Text>().text);
			Assert.Null(GameObject.Find("DataPortingPublishController/_panel_Complete"));
			game.Run("call " + input + "m_errorPopup DataPortingPublishErrorPopup.OkButton");
		}

		game.Run("type " + input + "m_passwordConfirm pw5678", "call DataPortingPublishController DataPortingPublishController.OnPushedOkButton");
		game.Until(() => GameObject.Find("DataPortingPublishController/_panel_Complete") != null, 120, "the completed panel");
		Assert.Null(GameObject.Find("DataPortingPublishController/_panel_Input"));

		// the code and password take over this player (what another device's Title sends)
		string key = PlayerPrefs.GetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY);
		PlayerPrefs.SetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY, "");
		bool done = false;
		WebApi.GI().Player_execMoveData(() => done = true, code, "pw5678");
		game.Until(() => done, 120, "the transfer");
		Assert.Equal(key, PlayerPrefs.GetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY));
	}
}
