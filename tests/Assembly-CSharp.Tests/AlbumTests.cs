using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Album, and Still as its viewer (InitStillList entered from Album), reached through the coach profile's gallery button.
public class AlbumTests : IDisposable
{
	private readonly GameRun game = new GameRun("AlbumTests");

	public void Dispose() { game.Dispose(); }

	private static StillNode[] Nodes()
	{
		GameObject parent = GameObject.Find("InitStillList/parent");
		return parent == null ? new StillNode[0] : parent.GetComponentsInChildren<StillNode>(true);
	}

	private static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	[Fact]
	public void TheAlbumShowsTheStillsOwnedAndLockedAndATapOrLongTapShowsAStill()
	{
		game.ToHome();
		game.Run("scene CoachInfo", "tick 30", "call ControlCoachInfo ControlCoachInfo.ButtonCallback 0", "tick 30",
			"call ControlCoachInfoDetail ControlCoachInfoDetail.ButtonCallback 7", "tick 30");
		Assert.Equal("Album", game.Scene);
		game.Run("call MoveScene MoveScene.moveScene Still");
		game.Until(() => Nodes().Length == 6, 120, "the still list");
		StillNode[] nodes = Nodes();
		Assert.Equal(new[] { true, true, true, false, false, false }, nodes.Select(n => n.AlreadyHave));
		Assert.Equal(new[] { "ic_still_001", "ic_still_002", "ic_still_003" }, nodes.Take(3).Select(n => n.stillImage.sprite.name));
		Assert.All(nodes.Skip(3), n => Assert.Equal("new/Still/ic_still_blank", n.stillImage.sprite.name));
		Assert.All(nodes, n => Assert.True(n.gameObject.activeSelf));
		Assert.False(GameObject.Find("InitStillList").transform.Find("equipButton").gameObject.activeSelf);

		game.Run("click InitStillList/parent/ContentNode_Still(Clone)/button", "tick 1");
		Assert.Equal("森のピクニック", Text("InitStillList/stillDetail/stillName"));
		Assert.Equal("アリス", Text("InitStillList/stillDetail/targetMember"));
		Assert.False(GameObject.Find("InitStillList/stillDetail").transform.Find("equippedImage").gameObject.activeSelf);

		game.Run("hold InitStillList/parent/ContentNode_Still(Clone)[1]/button");
		game.Until(() => Text("InitStillList/stillName") == "はじめての冒険", 60, "the still's card");
		Assert.Equal("はじめての冒険", Text("InitStillList/stillDetail/stillName"));
		Assert.True(GameObject.Find("InitStillList").transform.Find("closeButton").gameObject.activeSelf);

		// the newest-first sort, confirmed, puts the nodes in its order
		game.Run("click InitStillList/sortButtons0", "click InitStillList/confirmButton", "tick 1");
		Assert.Equal(new[] { "ic_still_003", "ic_still_002", "ic_still_001" }, Nodes().Take(3).Select(n => n.stillImage.sprite.name));
	}
}
