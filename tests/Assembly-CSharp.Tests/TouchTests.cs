using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Touch (ふれあい): the scene reached from Home by tapping the heroine, touches given as the finger on a hit area
// (LAppModelProxy.Touch / Stroke), her lines, the count and gauge, the level up, the no-point case, leaving.
public class TouchTests : IDisposable
{
	private readonly GameRun game = new GameRun("TouchTests");

	public void Dispose() { game.Dispose(); }

	private GameRun ToTouch()
	{
		game.ToHome().Run("call WebViewObject WebViewObject.CallFromJS close", "tick 30");
		game.Run("call HomeCharacterMessage HomeCharacterMessage.OnTouchCharacter", "tick 40");
		Assert.Equal("Touch", game.Scene);
		return game;
	}

	private static string Line()
	{
		return GameObject.Find("Live2D_Canvas(Clone)/textController/uiText").GetComponent<Text>().text;
	}

	private static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<Text>().text;
	}

	private static DBRecord.trnUserFureai Fureai(int charaId)
	{
		return WebApiUtility.getTrnUserFureai(charaId);
	}

	// a touch, then the heart effect's second that fills the gauge
	private void Touch(string area, int frames = 40)
	{
		game.Run("call Live2D_Canvas(Clone) LAppModelProxy.Touch " + area, "tick " + frames);
	}

	// five touches on her head: level 2 and its popup
	private void TouchToLevelTwo()
	{
		for (int i = 0; i < 5; i++) Touch("head");
		game.Until(() => GameObject.Find("Canvas_Touch/Panel/Popup_Lvup/Popup") != null, 60, "the level-up popup");
	}

	[Theory]
	[InlineData("Touch", "head", "アリス「えへへ」")]
	[InlineData("Stroke", "body", "アリス「もう、くすぐったいよ」")]
	[InlineData("Touch", "skirt", "アリス「どうしたの？」")]
	public void ATouchShowsHerLineForThatAreaRaisesTheCountAndFillsTheGauge(string finger, string area, string line)
	{
		ToTouch().Run("call Live2D_Canvas(Clone) LAppModelProxy." + finger + " " + area);
		game.Until(() => Line() == line, 60, "her line");
		Assert.Equal("90", Text("Canvas_GlobalNavi/Panel/Header/fureaiPointText"));	// 10 points a touch, not sent yet
		RectTransform bar = GameObject.Find("Canvas_Touch/Panel/Parameters/Gauge/Bar").GetComponent<RectTransform>();
		game.Until(() => bar.sizeDelta.y >= 560f / 5, 60, "a fifth of the gauge");
	}

	[Fact]
	public void EnoughTouchesLevelHerUpWithItsRewardAndTheLevelIsKept()
	{
		ToTouch();
		TouchToLevelTwo();
		Assert.Equal("知り合い", Text("Canvas_Touch/Panel/Popup_Lvup/afterLevelText"));
		Assert.Contains("ゆうしゃ石 × 20", Text("Canvas_Touch/Panel/Popup_Lvup/presentText"));
		Assert.Equal(2, Fureai(1).fureai_level);

		game.Run("click Canvas_Touch/Panel/Popup_Lvup/Popup/PopupBase/Button", "tick 5");
		Touch("head");
		Assert.Equal("アリス「なでてくれるの？うれしいな」", Line());	// a level-2 line now

		game.Restart().Run("click InitBonus/loginBonusButton", "tick 5", "click InitBonus/surpriseBonusButton", "tick 60");
		game.Run("call WebViewObject WebViewObject.CallFromJS close", "tick 30", "call HomeCharacterMessage HomeCharacterMessage.OnTouchCharacter", "tick 40");
		Assert.Equal(2, Fureai(1).fureai_level);
		// the rank list shows a banner for each level reached
		var levels = game.Find<ControlTouchRank>().GetComponentsInChildren<FureaiBanner>().Select(b => b.transform.Find("levelText").GetComponent<Text>().text);
		Assert.Equal(new[] { "1", "2" }, levels);
	}

	[Fact]
	public void ATouchWithNoPointsLeftShowsTheNoPointPopupAndCountsNothing()
	{
		ToTouch();
		TouchToLevelTwo();
		game.Run("click Canvas_Touch/Panel/Popup_Lvup/Popup/PopupBase/Button", "tick 5");
		for (int i = 0; i < 5; i++) Touch("head");		// the last 50 points
		Assert.Equal("0", Text("Canvas_GlobalNavi/Panel/Header/fureaiPointText"));

		Touch("body");
		Assert.NotNull(GameObject.Find("Canvas_Touch/Panel/Popup_NoPoint/Popup"));
		Assert.Equal("アリス「なでてくれるの？うれしいな」", Line());
		Assert.Equal(5, Fureai(1).fureai_touch_num);	// the five touches were sent, the sixth not counted
		Assert.Equal(0, WebApi.GI().trnUserTable.trn_user_player[0].fureai_point);
	}

	[Fact]
	public void LeavingByTheFooterSendsThePendingTouches()
	{
		ToTouch();
		Touch("head");
		Touch("body");
		Assert.Equal(0, Fureai(1).fureai_touch_num);

		game.Run("call MoveScene MoveScene.moveScene Home", "tick 40");
		Assert.Equal("Home", game.Scene);
		Assert.Equal(2, Fureai(1).fureai_touch_num);
		Assert.Equal(80, WebApi.GI().trnUserTable.trn_user_player[0].fureai_point);
		Assert.NotNull(GameObject.Find("Live2D_Canvas(Clone)"));	// Touch -> Home keeps the Live2D objects
	}

	[Fact]
	public void ThePagesTouchTagFromMenuOpensTouchWithHerLinesAndTheFooterLeavesIt()
	{
		game.ToHome().Run("call WebViewObject WebViewObject.CallFromJS close", "tick 30", "scene Menu", "tick 40");
		game.Run("call WebviewManager WebviewManager.ShowWebviewFromInspector 1", "call WebViewObject WebViewObject.CallFromJS touch", "tick 40");
		Touch("head");
		Assert.Equal("アリス「えへへ」", Line());

		game.Run("call MoveScene MoveScene.moveScene Menu", "tick 40");
		Assert.Equal("Menu", game.Scene);
	}

	[Fact]
	public void ChangingTheCharacterOnTouchSendsHerTouchesAndShowsTheOther()
	{
		ToTouch();
		Touch("head");
		game.Run("call TouchStartManager TouchStartManager.OnSelectCharacter 2", "tick 30");
		Assert.Equal(1, Fureai(1).fureai_touch_num);
		Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER));
		Assert.Equal("Live2D/chara02/chara02_01.model", GameObject.Find("Live2D_Canvas(Clone)").GetComponent<LAppModelProxy>().path);

		Touch("head");
		Assert.Equal("ベル「えへへ」", Line());
		Assert.Equal("80", Text("Canvas_GlobalNavi/Panel/Header/fureaiPointText"));
	}
}
