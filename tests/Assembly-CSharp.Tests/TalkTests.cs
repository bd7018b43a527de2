using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Talk scene (TalkControl) with the area and story-quest stories, and the end story that Review shows, reached
// from Home's quest button.
public class TalkTests : IDisposable
{
	private readonly GameRun game = new GameRun("TalkTests");

	public void Dispose() { game.Dispose(); }

	private void ToAreaSelect()
	{
		game.ToHome();
		game.Run("click HomeQuestStateController/m_questButton");
		game.Until(() => GameObject.Find("AreaSelectTabControl/parentOfContent/1") != null, 300, "AreaSelect's areas");
		game.Run("tick 10");
	}

	// AreaSelect's first area: Talk with its story
	private void ToAreaStory()
	{
		ToAreaSelect();
		game.Run("click AreaSelectTabControl/parentOfContent/1");
		game.Until(() => game.Find<TalkControl>() != null, 120, "Talk");
		game.Run("tick 5");
	}

	// the speaker and the text of each line shown: under parentOfContent, a node per line
	private static string[] Lines(string root)
	{
		Transform content = GameObject.Find(root + "/parentOfContent").transform;
		return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i))
			.Select(node => node.Find("Name").GetComponent<Text>().text + ":" + node.Find("Baloon/Text").GetComponent<Text>().text).ToArray();
	}

	// a story's rows in the master data (mst_world_text, in id order)
	private static string[] StoryLines(string textId)
	{
		return WebApi.GI().masterDataTable.mst_world_text.Where(row => row.identifier == textId).OrderBy(row => row.id)
			.Select(row => WebApiUtility.getMstChara(row.chara_info_id).name + ":" + row.text).ToArray();
	}

	[Fact]
	public void AnAreasStoryShowsALinePerTapWithItsSpeakerThenGoesOnToDungeonSelect()
	{
		ToAreaStory();
		Assert.Equal(TalkControl.StoryType.AreaStory, SingletonMono<GameDataManager>.Instance.StoryType);
		string[] story = StoryLines(WebApiUtility.getMstWorld(1).world_text_info);
		Assert.True(story.Length >= 2);
		Assert.Equal(story.Take(1), Lines("TalkControl"));
		for (int i = 1; i < story.Length + 2; i++) game.Run("call TalkControl TalkControl.touchScreen");
		Assert.Equal(story, Lines("TalkControl"));

		game.Run("call TalkControl TalkControl.OnPressSkip");
		game.Until(() => game.Find<DungeonSelectControl>() != null, 120, "DungeonSelect");
		Assert.Equal(1, SingletonMono<GameDataManager>.Instance.AreaSelectedWorldId);
	}

	[Fact]
	public void AStoryQuestTellsItsOpeningStoryBeforeTheQuestAndItsEndStoryInTheReview()
	{
		ToAreaStory();
		game.Run("call TalkControl TalkControl.OnPressSkip");
		game.Until(() => GameObject.Find("DungeonSelectControl/parentOfContent/3") != null, 120, "the story quest");
		game.Run("tick 30", "click DungeonSelectControl/parentOfContent/3", "tick 30", "call DungeonSelectControl DungeonSelectControl.OnPressDungeonStart");
		game.Until(() => game.Find<TalkControl>() != null, 120, "Talk");
		game.Run("tick 5", "call TalkControl TalkControl.touchScreen");
		DBRecord.mstDungeon dungeon = WebApiUtility.getMstDungeon(3);
		Assert.Equal(TalkControl.StoryType.QuestStartStory, SingletonMono<GameDataManager>.Instance.StoryType);
		Assert.Equal(StoryLines(dungeon.start_text_id), Lines("TalkControl"));

		// read: Dungeon/story records it, and the quest starts
		game.Run("call TalkControl TalkControl.OnPressSkip");
		game.Until(() => game.Find<QuestStartButtonControl>() != null, 120, "QuestStart");
		Assert.Equal(1, WebApiUtility.getTrnUserDungeon(3).challenge_flg);
		game.Run("tick 30", "call QuestStartButtonControl QuestStartButtonControl.OnPressReturnButton", "call QuestStartButtonControl QuestStartButtonControl.OnPressQuestStartButton");
		game.Until(() => QuestManager.ActiveQuest != null && QuestManager.ActiveQuest.Finished && game.Find<QuestMenuManager>() != null, 300, "the story quest run");
		game.Run("tick 30", "call QuestMenuManager QuestMenuManager.OnClickQuestResult");
		game.Until(() => game.Find<ResultTouchControl>() != null, 300, "Result");
		for (int i = 0; i < 5 && game.Find<ResultTouchControl>() != null; i++) game.Run("tick 30", "call ResultTouchControl ResultTouchControl.OnPressResultScreen", "tick 1");
		game.Until(() => game.Find<ReviewControl>() != null, 120, "Review");
		game.Run("tick 200");
		Assert.Equal(StoryLines(dungeon.end_text_id), Lines("ReviewControl"));
	}

	[Fact]
	public void AQuestWithoutAStoryShowsTheReviewOfItsParty()
	{
		ToAreaSelect();
		game.Run("call AreaSelectTabControl AreaSelectTabControl.ChangeTabStatus AreaSelectTabControl/EventTab", "click AreaSelectTabControl/parentOfContent/3");
		game.Until(() => GameObject.Find("DungeonSelectControl/parentOfContent/5") != null, 120, "DungeonSelect");
		game.Run("tick 30", "call DungeonSelectControl DungeonSelectControl.OnPressDungeonStart");
		game.Until(() => game.Find<QuestStartButtonControl>() != null, 120, "QuestStart");
		game.Run("tick 30", "call QuestStartButtonControl QuestStartButtonControl.OnPressReturnButton", "call QuestStartButtonControl QuestStartButtonControl.OnPressQuestStartButton");
		game.Until(() => GameObject.Find("QuestMenuManager/_statusPopup") != null, 300, "the wiped party");
		game.Run("click QuestMenuManager/_statusPopup/_cancelButton", "call QuestMenuManager QuestMenuManager.OnClickQuestResult");
		game.Until(() => game.Find<ResultTouchControl>() != null, 300, "Result");
		game.Run("tick 30", "call ResultTouchControl ResultTouchControl.OnPressResultScreen");
		game.Until(() => game.Find<ReviewControl>() != null, 120, "Review");
		game.Run("tick 300");

		// a lost quest: each member (the leader first and last) on what stopped the party, then on how far it got
		string[] lines = Lines("ReviewControl");
		Assert.Equal(8, lines.Length);
		DBRecord.mstReview[] reviews = WebApi.GI().masterDataTable.mst_review;
		Assert.All(lines.Take(4), line => Assert.Contains(reviews, r => r.situation1 == "progress" && line.EndsWith(":" + r.text)));
		Assert.All(lines.Skip(4), line => Assert.Contains(reviews, r => r.situation1 == "factor" && line.EndsWith(":" + r.text)));
		Assert.Equal(lines[0].Split(':')[0], lines[3].Split(':')[0]);
	}

	[Theory]
	[InlineData("click AreaSelectTabControl/parentOfContent/3")]	// an area without a story
	[InlineData("call AreaSelectTabControl AreaSelectTabControl.OnPressTalkButton 3")]	// its talk button: Talk has no line to show
	public void WithoutAStoryTheGameGoesStraightOnToDungeonSelect(string press)
	{
		ToAreaSelect();
		game.Run("call AreaSelectTabControl AreaSelectTabControl.ChangeTabStatus AreaSelectTabControl/EventTab", "tick 5", press);
		game.Until(() => game.Find<DungeonSelectControl>() != null, 120, "DungeonSelect");
		Assert.Equal(3, SingletonMono<GameDataManager>.Instance.AreaSelectedWorldId);
	}

	[Fact]
	public void AnAreaStoryIsNotForcedAgainOnceAQuestOfTheAreaHasStarted()
	{
		ToAreaStory();
		game.Run("call TalkControl TalkControl.OnPressSkip");
		game.Until(() => game.Find<DungeonSelectControl>() != null, 120, "DungeonSelect");
		game.Run("tick 30", "call DungeonSelectControl DungeonSelectControl.OnPressDungeonStart");
		game.Until(() => game.Find<QuestStartButtonControl>() != null, 120, "QuestStart");
		game.Run("tick 30", "call QuestStartButtonControl QuestStartButtonControl.OnPressQuestStartButton");
		game.Until(() => game.Find<QuestMenuManager>() != null, 300, "Quest");
		game.Run("tick 30", "call QuestMenuManager QuestMenuManager.OnClickEscapeQuest", "click QuestMenuManager/_statusPopup/_okButton");
		game.Until(() => game.Find<QuestStartController>() != null, 300, "QuestStart");
		Assert.Equal(1, WebApi.GI().trnUserTable.trn_user_world.First(w => w.world_info_id == 1).challenge_flg);

		game.Run("tick 30", "scene AreaSelect");
		game.Until(() => GameObject.Find("AreaSelectTabControl/parentOfContent/1") != null, 300, "AreaSelect's areas");
		game.Run("tick 10", "click AreaSelectTabControl/parentOfContent/1", "tick 1");
		Assert.Equal("DungeonSelect", game.Scene);
	}
}
