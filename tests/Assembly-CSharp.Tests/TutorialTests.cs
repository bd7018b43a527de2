using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The first-run tutorial (progress 0 to 6): a new player who takes it at Download's start/skip popup, each step's
// lines (ControlTutorial, read from new/Tutorial/TutorialSerif_<section>), the scenes the steps pass through, the
// scripted quest and its result, the touch, the coach-name popup, the skip, a restart in the middle.
public class TutorialTests : IDisposable
{
	private const string Canvas = "Canvas_Tutorial(Clone)";

	private readonly GameRun game = new GameRun("TutorialTests");

	public void Dispose() { game.Dispose(); }

	private static int Progress { get { return GameData.GetTutorialProgress(); } }

	private static string Line()
	{
		GameObject text = GameObject.Find(Canvas + "/textController/uiText");
		return text == null ? null : text.GetComponent<Text>().text;
	}

	// each line of the section in order, tapped on; the last tap closes the balloon
	private void ReadSection(int section)
	{
		foreach (TutorialSerif serif in new TutorialDataReader(section).SerifList)
		{
			game.Until(() => Line() == serif.Text, 300, "section " + section + ": " + serif.Text);
			game.Run("call " + Canvas + " ControlTutorial.NextSerif");
		}
		game.Run("tick 30");
	}

	private void Until<T>(string what) where T : UnityEngine.Object
	{
		game.Until(() => game.Find<T>() != null, 300, what);
	}

	// from Download's start button to the beginning of the given step, each step as a user takes it
	private void PlayTo(int step)
	{
		game.ToTutorial();
		Assert.Equal(0f, game.Find<ControlTutorialInHome>().GetComponentInChildren<CanvasGroup>().alpha);	// Home's own UI hidden
		ReadSection(2);
		Assert.False(GameObject.Find("ControlGlobalNavi/btnHome").GetComponent<Button>().interactable);
		game.Run("click ControlGlobalNavi/btnQuest");	// the only footer button left
		Until<ControlTutorialInAreaSelect>("AreaSelect");
		Assert.Equal(1, Progress);

		ReadSection(5);
		game.Run("click ControlTutorialInAreaSelect/content/AreaNodeForTutorial(Clone)");
		Until<ControlTutorialInDungeonSelect>("DungeonSelect");
		game.Run("tick 60", "click ControlTutorialInDungeonSelect/startButton");
		Until<ControlTutorialInQuestStart>("QuestStart");
		ReadSection(13);	// the party is full: straight to the start button
		game.Run("click ControlTutorialInQuestStart/canvasParty/NewSelectDungeonForTutorial(Clone)/Buttons/StartButton");
		Until<ControlTutorialInQuest>("the scripted quest");
		Assert.Equal(2, Progress);
		if (step == 2) return;

		// the quest's log, a line every 5 seconds, then the return button
		Transform log = GameObject.Find("ControlTutorialInQuest/parent").transform;
		game.Until(() => log.childCount == 11, 1800, "the quest's log");
		Assert.Equal("コーチ、帰還ボタンを押してください。", log.GetChild(10).GetComponent<TutorialLogNode>().message.text);
		Assert.Equal("×45", GameObject.Find("ControlTutorialInQuest/coinText").GetComponent<Text>().text);
		game.Run("click ControlTutorialInQuest/returnButton");
		Until<ControlTutorialInResult>("the tutorial's result");
		Assert.Equal(3, Progress);

		ReadSection(21);
		ReadSection(23);
		ReadSection(25);
		game.Run("call ResultTouchControl ResultTouchControl.OnPressResultScreen");
		ReadSection(28);
		game.Run("click Canvas_ResultTreasure/TreasureList");
		Assert.Equal("ゆうしゃ石 x3", GameObject.Find("Canvas_ResultTreasure/Popup_Bonus/Canvas_Popup/PopupBase/ItemBase/ItemName").GetComponent<Text>().text);
		game.Run("click Canvas_ResultTreasure/Popup_Bonus/Canvas_Popup/TapArea");
		Until<ControlTutorialInHome>("Home at step 4");
		Assert.Equal(4, Progress);
		if (step == 4) return;

		ReadSection(30);
		game.Until(() => GameObject.Find(Canvas) == null && game.Find<HomeStartManager>() != null, 300, "Home again, its heroine shown");
		game.Run("call HomeCharacterMessage HomeCharacterMessage.OnTouchCharacter");
		Until<TouchStartManager>("Touch");
		game.Run("tick 30", "call Live2D_Canvas(Clone) LAppModelProxy.Touch head");
		game.Until(() => Progress == 5, 60, "step 5 after a touch");
		game.Run("call MoveScene MoveScene.moveScene Home");
		Until<ControlTutorialInHome>("Home at step 5");
		ReadSection(35);
	}

	private static GameObject CoachNamePopup { get { return GameObject.Find(Canvas + "/Popup_CoachName/coachNamePopup"); } }

	[Fact]
	public void TheTutorialLeadsANewPlayerThroughEachStepToHomeWithTheLoginAtStepSix()
	{
		PlayTo(5);
		Assert.NotNull(CoachNamePopup);
		game.Run("type " + Canvas + "/coachName コーチたろう", "click " + Canvas + "/coachNameConfirmButton");
		game.Until(() => Progress == 6, 60, "step 6");
		Assert.Equal("コーチたろう", WebApi.GI().trnUserTable.trn_user_player[0].name);
		ReadSection(37);
		Until<InitBonus>("the login's bonus");	// Player/login at step 6 gives the first day's bonus
		Assert.True(GameData.IsTutorialEnd());
		Assert.NotEmpty(MonoSingleton<BonusData>.instance.LoginRewardRecordIDs);
	}

	[Fact]
	public void SkippingFromTheTutorialsOwnPopupEndsItAtHome()
	{
		game.ToTutorial();
		game.Until(() => GameObject.Find(Canvas) != null, 120, "the tutorial's lines");
		game.Run("call " + Canvas + " ControlTutorial.ShowSkipPopup", "click " + Canvas + "/skipButton");
		game.Until(() => GameData.IsTutorialEnd(), 60, "the skip");
		game.Until(() => GameObject.Find(Canvas) == null && game.Find<HomeStartManager>() != null, 120, "Home without the tutorial");
	}

	[Fact]
	public void ARestartInTheMiddleResumesAtTheStoredStep()
	{
		PlayTo(4);
		game.Restart();
		Assert.Equal("Home", game.Scene);
		Assert.Equal(4, Progress);
		ReadSection(30);	// the step after the result, again
	}

	[Fact]
	public void AnEmptyCoachNameIsRefused()
	{
		PlayTo(5);
		game.Run("click " + Canvas + "/coachNameConfirmButton", "tick 30");
		Assert.NotNull(CoachNamePopup);
		Assert.Equal(5, Progress);
		Assert.Equal("", WebApi.GI().trnUserTable.trn_user_player[0].name);
	}
}
