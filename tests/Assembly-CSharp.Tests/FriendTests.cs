using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Friend (InitFriendList, ControlFriendPopup, InitCoachInfo), CoachInfo and CoachInfoDetail, reached from Home as a new
// player: the other players of the server stand-in are ミナト (id 1, who asks every newcomer to be friends) and ハルカ (id 2).
public class FriendTests : IDisposable
{
	private readonly GameRun game = new GameRun("FriendTests");

	public void Dispose() { game.Dispose(); }

	private void ToFriend()
	{
		game.ToHome();
		game.Run("scene Friend");
		game.Until(() => Nodes().Count > 0 || Message() != null, 120, "the friend list");
	}

	// the player names on the list, or the list's empty message
	private static List<string> Nodes()
	{
		var names = new List<string>();
		GameObject parent = GameObject.Find("InitFriendList/parent");
		if (parent != null) foreach (FriendNode node in parent.GetComponentsInChildren<FriendNode>()) names.Add(node.userName.text);
		return names;
	}

	private static string Message()
	{
		GameObject parent = GameObject.Find("InitFriendList/parent");
		FriendMessageNode[] nodes = parent == null ? new FriendMessageNode[0] : parent.GetComponentsInChildren<FriendMessageNode>();
		return nodes.Length == 0 ? null : nodes[0].transform.Find("message").GetComponent<Text>().text;
	}

	private void Tab(int tab)
	{
		game.Run("click InitFriendList/taps" + tab, "tick 1");
	}

	// a node's button (which names the player for the popup), the popup of that kind, then its OK: Friend/communication
	private void Confirm(string node, string button, int popup)
	{
		game.Run("click InitFriendList/parent/" + node + "(Clone)/" + button,
			"call ControlFriendPopup ControlFriendPopup.ShowPopup " + popup, "call ControlFriendPopup ControlFriendPopup.TappedOKBtn", "tick 30");
		Assert.Null(GameObject.Find("ControlFriendPopup/canvas"));	// the popup closes after the answer
	}

	private static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	[Fact]
	public void AReceivedRequestAcceptedMovesToTheFriendTab()
	{
		ToFriend();
		Assert.Equal("現在フレンドはいません。", Message());
		Tab(1);
		Assert.Equal(new[] { "ミナト" }, Nodes());

		Confirm("ContentNode_apply", "buttonInApplyNode1", 1);
		Assert.Equal("現在承認待ちはありません。", Message());
		Tab(0);
		Assert.Equal(new[] { "ミナト" }, Nodes());
		Assert.Equal("1/30", Text("InitFriendList/friendNum"));
	}

	[Fact]
	public void APlayerFoundByIdIsAskedThenTheRequestIsCancelled()
	{
		ToFriend();
		game.Run("click InitFriendList/taps3", "type InitFriendList/userId 2", "click InitFriendList/searchButton", "tick 30");
		Assert.Equal(new[] { "ハルカ" }, Nodes());

		Confirm("ContentNode_search", "buttonInSearchNode", 2);
		Tab(2);
		Assert.Equal(new[] { "ハルカ" }, Nodes());

		Confirm("ContentNode_offer", "buttonInOfferNode", 3);
		Assert.Equal("現在申請中はありません。", Message());
	}

	// how ミナト's request ends, then the lists as the server gives them when the screen opens again
	[Theory]
	[InlineData("deny", false)]
	[InlineData("accept then dissolve", false)]
	[InlineData("ask back", true)]
	public void ARequestEndsAsFriendsOrAsNothing(string how, bool friends)
	{
		ToFriend();
		if (how == "ask back")
		{
			game.Run("click InitFriendList/taps3", "type InitFriendList/userId 1", "click InitFriendList/searchButton", "tick 30");
			Confirm("ContentNode_search", "buttonInSearchNode", 2);
		}
		else
		{
			Tab(1);
			Confirm("ContentNode_apply", how == "deny" ? "buttonInApplyNode0" : "buttonInApplyNode1", how == "deny" ? 4 : 1);
			if (how != "deny")
			{
				Tab(0);
				Confirm("ContentNode_friend", "buttonInFriendNode", 0);
			}
		}

		game.Run("scene Home", "tick 60", "scene Friend");
		game.Until(() => Nodes().Count > 0 || Message() != null, 120, "the friend list");
		Assert.Equal(friends ? new[] { "ミナト" } : new string[0], Nodes());
		foreach (int tab in new[] { 1, 2 })
		{
			Tab(tab);
			Assert.Empty(Nodes());
		}
	}

	[Fact]
	public void ASearchWithNothingTypedSendsNothingAndAnUnknownIdFindsNoOne()
	{
		ToFriend();
		game.Run("click InitFriendList/taps3", "click InitFriendList/searchButton", "tick 30");
		Assert.False(GameObject.Find("InitFriendList").transform.Find("noTargetPopup").gameObject.activeSelf);

		game.Run("type InitFriendList/userId 99", "click InitFriendList/searchButton", "tick 30");
		Assert.True(GameObject.Find("InitFriendList").transform.Find("noTargetPopup").gameObject.activeSelf);
	}

	[Fact]
	public void APlayersNodeOpensTheirProfile()
	{
		ToFriend();
		Tab(1);
		game.Run("click InitFriendList/parent/ContentNode_apply(Clone)/nodeButton");
		Assert.True(GameObject.Find("InitCoachInfo").transform.Find("detailWindow").gameObject.activeSelf);
		Assert.Equal("ミナト", Text("InitCoachInfo/userName"));
		Assert.Equal("いっしょに冒険しよう！", Text("InitCoachInfo/comment"));
		Assert.Equal("【一人前】（名声値:250）", Text("InitCoachInfo/gradeName"));
		game.Run("click InitCoachInfo/closeButton");
		Assert.False(GameObject.Find("InitCoachInfo").transform.Find("detailWindow").gameObject.activeSelf);
	}

	private void ToCoachInfoDetail()
	{
		game.ToHome();
		game.Run("scene CoachInfo", "tick 30");
		Assert.Equal("よろしくお願いします", Text("InitCoachInfo/comment"));
		Assert.Equal("アリス", Text("InitCoachInfo/leaderName"));
		game.Run("call ControlCoachInfo ControlCoachInfo.ButtonCallback 0", "tick 30");
		Assert.Equal("CoachInfoDetail", game.Scene);
	}

	[Fact]
	public void TheNameAndTheCommentChangedShowOnTheProfileAndTheNameInTheHeader()
	{
		ToCoachInfoDetail();
		game.Run("call ControlCoachInfoDetail ControlCoachInfoDetail.ButtonCallback 0", "click InitCoachInfodetail/userNameButton",
			"type InitCoachInfodetail/userNameInPopup コーチ太郎", "click InitCoachInfodetail/userNameConfirmButton", "tick 30",
			"call ControlCoachInfoDetail ControlCoachInfoDetail.ButtonCallback 1", "click InitCoachInfodetail/commentButton",
			"type InitCoachInfodetail/commentInPopup がんばります", "click InitCoachInfodetail/commentConfirmButton", "tick 30");
		Assert.Equal("コーチ太郎", Text("InitCoachInfodetail/userName"));
		Assert.Equal("がんばります", Text("InitCoachInfodetail/comment"));
		Assert.Null(game.Find<PopupController>());	// the name and comment popups closed once their change was taken

		game.Run("call MoveScene MoveScene.sceneBack", "tick 30");
		Assert.Equal("コーチ太郎", Text("InitCoachInfo/userName"));
		Assert.Equal("がんばります", Text("InitCoachInfo/comment"));
		Assert.Equal("コーチ太郎", Text("ControlGlobalNavi/textUserName"));
	}

	[Theory]
	[InlineData("userName", "あいうえおかきくけこさしす", "コーチ名は最大全角12文字までとなります。\n再度お試しください。")]
	[InlineData("comment", "あいうえおかきくけこあいうえおかきくけこあいうえおかきくけこあいうえおかきくけこあいうえおかきくけこあ", "ひとことコメントは最大全角50文字までとなります。\n再度お試しください。")]
	[InlineData("userName", "", null)]
	public void ANameOrCommentTooLongGetsTheCodesMessageAndAnEmptyOneIsNotSent(string field, string typed, string message)
	{
		ToCoachInfoDetail();
		game.Run("type InitCoachInfodetail/userNameInPopup コーチ", "click InitCoachInfodetail/userNameConfirmButton", "tick 30");
		string before = Text("InitCoachInfodetail/" + field);
		game.Run("type InitCoachInfodetail/" + field + "InPopup " + typed, "click InitCoachInfodetail/" + field + "ConfirmButton", "tick 30");
		Assert.Equal(before, Text("InitCoachInfodetail/" + field));
		Assert.Equal(message != null, GameObject.Find("InitCoachInfodetail").transform.Find("popup").gameObject.activeSelf);
		if (message != null) Assert.Equal(message, Text("InitCoachInfodetail/popupMng/Message"));
	}
}
