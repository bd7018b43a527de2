using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Home (HomeStartManager and the scene table's Home row), reached as a new player reaches it, and the moves from it:
// the news and the greeting, the badges, the banners, the footer and the back stack, the web pages' tags, Menu's
// pages, the home character, the guidance pages, the BGM and SE, the surprise bonus.
public class HomeTests : IDisposable
{
	private readonly GameRun game = new GameRun("HomeTests");

	public void Dispose() { game.Dispose(); }

	private static SceneManager Scenes { get { return MonoSingleton<SceneManager>.instance; } }

	// the page the web view was told to load (the stand-in holds it)
	private string PageUrl()
	{
		WebViewObject web = game.Find<WebViewObject>();
		return web == null ? null : (string)typeof(WebViewObject).GetField("url", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(web);
	}

	private string Greeting()
	{
		return GameObject.Find("Live2D_Canvas(Clone)/textController/uiText").GetComponent<Text>().text;
	}

	[Fact]
	public void TheNewsOpensOncePerStartAndTheHeroineGreetsWhenItCloses()
	{
		game.ToHome();
		Assert.EndsWith("/wv/l/information/index", PageUrl());
		Assert.Equal("", Greeting());

		game.Run("call WebViewObject WebViewObject.CallFromJS close");
		game.Until(() => Greeting() == "アリス「おかえりなさい！」", 120, "the greeting");
		Assert.True(Scenes.IsGreetingDone());

		game.Run("call MoveScene MoveScene.moveScene Room", "tick 40", "call MoveScene MoveScene.moveScene Home", "tick 40");
		Assert.Equal("Home", game.Scene);
		Assert.Null(game.Find<WebViewObject>());
	}

	[Fact]
	public void PlayerCheckSetsTheHomeBadges()
	{
		game.ToHome();
		Transform menu = game.Find<HomeMenuBatchSetup>().transform;
		Assert.False(menu.Find("Information/Balloon").gameObject.activeSelf);

		game.Run("call WebViewObject WebViewObject.CallFromJS close");
		game.Until(() => menu.Find("Information/Balloon").gameObject.activeSelf, 60, "the news badge");
		Assert.Equal("1", menu.Find("Information/Balloon/Text").GetComponent<Text>().text);	// one unread news
		Assert.Equal("1", menu.Find("Friend/Balloon/Text").GetComponent<Text>().text);		// one friend request
	}

	[Theory]
	[InlineData(0, "Gacha", "")]	// entering Gacha or AreaSelect clears the back stack
	[InlineData(1, "AreaSelect", "")]
	[InlineData(4, "Present", "Home")]
	public void EachBannerMovesToItsScene(int banner, string scene, string back)
	{
		game.ToHome().Run("call WebViewObject WebViewObject.CallFromJS close", "tick 5");
		game.Run("call HomeBannerSetup/m_content/HomeBanner(Clone)[" + banner + "] HomeBannerButton.BannerOnClick", "tick 40");
		Assert.Equal(scene, game.Scene);
		Assert.Equal(back, Scenes.getSceneStackPeek());
	}

	[Fact]
	public void TheFooterMovesAndTheBackButtonReturnsAlongTheStack()
	{
		game.ToHome().Run("call WebViewObject WebViewObject.CallFromJS close", "tick 5");
		game.Run("click HomeQuestStateController/m_questButton", "tick 40");
		Assert.Equal("AreaSelect", game.Scene);
		game.Run("scene Home", "tick 40", "call MoveScene MoveScene.moveScene Room", "tick 40");
		Assert.Equal("Room", game.Scene);
		Assert.Equal("", Scenes.getSceneStackPeek());		// entering Room clears the stack

		game.Run("scene Item", "tick 40");
		Assert.Equal("Item", game.Scene);
		Assert.Equal("Room", Scenes.getSceneStackPeek());
		Scenes.sceneBack();
		EngineHost.Frames(40);
		Assert.Equal("Room", game.Scene);

		game.Run("call MoveScene MoveScene.sceneBack", "tick 40");	// an empty stack leads Home
		Assert.Equal("Home", game.Scene);

		game.Run("call GrobalMenuManager GrobalMenuManager.OnClickMenu", "tick 40", "scene Friend", "tick 40", "scene Talk", "tick 40");
		Assert.Equal("Friend", Scenes.getSceneStackPeek());	// Talk is never stacked, Menu and Friend are
		Scenes.sceneBack();
		EngineHost.Frames(40);
		Assert.Equal("Menu", Scenes.getSceneStackPeek());
	}

	[Theory]
	[InlineData("gacha:1", "Gacha")]
	[InlineData("present", "Present")]
	[InlineData("quest_normal", "AreaSelect")]
	public void AWebPagesTagMovesToItsScene(string tag, string scene)
	{
		game.ToHome().Run("call WebViewObject WebViewObject.CallFromJS " + tag, "tick 40");
		Assert.Equal(scene, game.Scene);
		Assert.Null(game.Find<WebViewObject>());
	}

	[Theory]
	[InlineData(WebviewManager.WEBVIEW.HELP, "/wv/l/help/index")]
	public void MenusPagesOpenWithTheirUrls(WebviewManager.WEBVIEW page, string url)
	{
		game.ToHome().Run("call WebViewObject WebViewObject.CallFromJS close", "tick 5", "call MoveScene MoveScene.moveScene Menu", "tick 40");
		game.Run("call WebviewManager WebviewManager.ShowWebviewFromInspector " + (int)page, "tick 5");
		Assert.Equal("Menu", game.Scene);
		Assert.EndsWith(url, PageUrl());
	}

	[Fact]
	public void TheTappedHomeCharacterIsStillChosenAfterARestart()
	{
		game.ToHome().Run("call WebViewObject WebViewObject.CallFromJS close", "tick 30");
		game.Run("call CharacterChange CharacterChange.onTapCharacter 2", "tick 30");
		Assert.Equal(3, PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER));
		Assert.Equal("Live2D/chara03/chara03_01.model", GameObject.Find("Live2D_Canvas(Clone)").GetComponent<LAppModelProxy>().path);
		game.Until(() => Greeting().StartsWith("ココ「"), 600, "the new character's idle line");

		game.Restart().Run("click InitBonus/loginBonusButton", "tick 5", "click InitBonus/surpriseBonusButton", "tick 60");
		Assert.Equal("Home", game.Scene);
		Assert.Equal(3, PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER));
		Assert.Equal("Live2D/chara03/chara03_01.model", GameObject.Find("Live2D_Canvas(Clone)").GetComponent<LAppModelProxy>().path);
	}

	[Fact]
	public void AFirstVisitOpensTheScreensGuidanceOnceAndItsButtonOpensItAgain()
	{
		game.ToHome().Run("call WebViewObject WebViewObject.CallFromJS close", "tick 5", "call MoveScene MoveScene.moveScene Gacha", "tick 40");
		GuidanceControl guidance = game.Find<GuidanceControl>();
		Assert.Equal("guidance_500_1", guidance.transform.Find("panelImage").GetComponent<RawImage>().texture.name);
		for (int page = 0; page < 3; page++) game.Run("call ControlGlobalNavi/Guidance(Clone) GuidanceControl.OnPushedNext", "tick 1");
		Assert.Null(game.Find<GuidanceControl>());		// three pages, then closed

		game.Run("call MoveScene MoveScene.moveScene Home", "tick 40", "call MoveScene MoveScene.moveScene Gacha", "tick 40");
		Assert.Null(game.Find<GuidanceControl>());
		game.Run("call ControlGlobalNavi ControlGlobalNavi.OnPushedGuidanceButton", "tick 5");
		Assert.NotNull(game.Find<GuidanceControl>());
	}

	[Fact]
	public void TheBgmChangesWithTheSceneAndButtonsPlayTheSe()
	{
		game.ToHome().Run("call WebViewObject WebViewObject.CallFromJS close", "tick 5");
		AudioManager audio = MonoSingleton<AudioManager>.instance;
		Assert.Equal("Audio/Bgm/bgm_home", audio.playingBGMName());
		foreach (AudioSource source in audio.GetComponents<AudioSource>()) source.clip = null;

		game.Run("call MoveScene MoveScene.moveScene Touch", "tick 40");
		Assert.Equal("Audio/Bgm/bgm_fureai", audio.playingBGMName());
		Assert.Contains(audio.GetComponents<AudioSource>(), s => s.clip != null && s.clip.name == "Audio/Se/Interface/se_i_002");
		game.Run("call MoveScene MoveScene.moveScene AreaSelect", "tick 40");
		Assert.Equal("Audio/Bgm/bgm_junbi", audio.playingBGMName());
	}

	[Fact]
	public void ASurpriseBonusShowsOnBonusBeforeHome()
	{
		game.ToHome().Restart();
		Assert.Equal("Bonus", game.Scene);
		Transform bonus = game.Find<InitBonus>().transform;
		Assert.Equal("サプライズボーナスです", bonus.Find("descriptionForSurprise").GetComponent<Text>().text);

		game.Run("click InitBonus/loginBonusButton", "tick 5");
		Assert.True(bonus.Find("surpriseBonusPopup").gameObject.activeSelf);
		game.Run("click InitBonus/surpriseBonusButton", "tick 60");
		Assert.Equal("Home", game.Scene);
	}
}
