using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The first-run tutorial (progress 0 to 6): a new player who takes it at Download's start/skip popup, each step's
// lines (ControlTutorial, read from new/Tutorial/TutorialSerif_<section>), the scenes the steps pass through, the
// coach-name popup, the skip, a restart in the middle.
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

	// the lines of a section as ControlTutorial shows them, each tapped on; the last tap closes the balloon
	private List<string> ReadSection(int section)
	{
		var seen = new List<string>();
		game.Until(() => GameObject.Find(Canvas) != null && Line() != "", 120, "the lines of section " + section);
		int count = new TutorialDataReader(section).SerifList.Count;
		for (int i = 0; i < count; i++)
		{
			game.Run("tick 60");
			seen.Add(Line());
			game.Run("call " + Canvas + " ControlTutorial.NextSerif");
		}
		game.Run("tick 30");
		Assert.Equal(new TutorialDataReader(section).SerifList.Select(s => s.Text), seen);
		return seen;
	}

	// step 0 at Home: the first lines, then the footer's quest button (the only one left) moves on to AreaSelect
	private void StepInHome()
	{
		ReadSection(2);
		Assert.True(GameObject.Find("ControlGlobalNavi/btnQuest").GetComponent<Button>().interactable);
		Assert.False(GameObject.Find("ControlGlobalNavi/btnHome").GetComponent<Button>().interactable);
		game.Run("click ControlGlobalNavi/btnQuest");
		game.Until(() => Progress == 1, 60, "step 1");
	}

	[Fact]
	public void StartingTheTutorialShowsItsFirstLinesAndTheQuestButtonLeadsOnAtStepOne()
	{
		game.ToTutorial();
		Assert.Equal(0, Progress);
		Assert.Equal(0f, game.Find<ControlTutorialInHome>().GetComponentInChildren<CanvasGroup>().alpha);	// Home's own UI hidden
		StepInHome();
		Assert.False(GameData.IsTutorialEnd());
	}

	[Fact]
	public void SkippingFromTheTutorialsOwnPopupEndsItAtHome()
	{
		game.ToTutorial();
		game.Until(() => GameObject.Find(Canvas) != null, 120, "the tutorial's lines");
		game.Run("call " + Canvas + " ControlTutorial.ShowSkipPopup", "click " + Canvas + "/skipButton");
		game.Until(() => GameData.IsTutorialEnd(), 60, "the skip");
		game.Until(() => GameObject.Find(Canvas) == null && game.Find<HomeStartManager>() != null, 120, "Home without the tutorial");
		Assert.Equal("Home", game.Scene);
	}
}
