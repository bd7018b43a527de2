using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Present: the player's presents, taking one or all of them (Present/takePresent), the empty box, and
// Home's present badge afterwards.
public class PresentTests : IDisposable
{
	private readonly GameRun game = new GameRun("PresentTests");

	public PresentTests()
	{
		game.ToHome().Run("scene Present");
		game.Until(() => GameObject.Find("ControlPresent") != null, 60, "Present");
		game.Run("tick 5");
	}

	public void Dispose() { game.Dispose(); }

	private static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	private static PresentNode[] Nodes() { return GameObject.Find("ControlPresent/parentOfContent").GetComponentsInChildren<PresentNode>(); }

	private static DBRecord.trnUserPlayer Me { get { return WebApi.GI().trnUserTable.trn_user_player[0]; } }

	private void Until(Func<bool> done, string what) { game.Until(done, 30, what); game.Run("tick 1"); }

	// the take-all button, up to its popup
	private void TakeAll()
	{
		game.Run("call ControlPresent ControlPresent.BtnCallback");
		Until(() => GameObject.Find("ControlPresent/popup") != null, "the take-all popup");
	}

	[Fact]
	public void TakingOneOfThePlayersPresentsGivesItAndMarksItTaken()
	{
		Assert.Equal(new[] { "【ゆうしゃ石】× 10", "【すぐ帰るチケット】× 1", "【夏祭り】× 1" }, Nodes().Select(n => n.presentName.text).ToArray());
		Assert.All(Nodes(), n => Assert.True(n.button.interactable));
		int stones = Me.free_gem;

		Nodes()[0].button.onClick.Invoke();
		Until(() => GameObject.Find("ControlPresent/presentResultPopup") != null, "the result popup");

		Assert.Equal("ゆうしゃ石× 10\n\nを受け取りました。", Text("ControlPresent/presentResultPopup/presentName"));
		Assert.Equal(stones + 10, Me.free_gem);
		Assert.Equal((stones + 10).ToString(), Text("ControlHeaderData/heroStoneText"));
		Assert.Equal(new[] { "受取済み", "", "" }, Nodes().Select(n => n.buttonText.text).ToArray());
		Assert.Equal(2, HomeBadgeNotificateManager.instance.GetPresentCnt());
	}

	[Fact]
	public void TakingAllGivesEveryPresentAndListsThem()
	{
		int tickets = WebApi.GI().trnUserTable.trn_user_item.Where(i => i.item_info_id == 1004).Sum(i => i.num);

		TakeAll();

		Assert.Equal("下記のプレゼントを受け取りました。\n\nゆうしゃ石 × 10\nすぐ帰るチケット × 1\n夏祭り × 1\n\nを受け取りました。", Text("ControlPresent/takeAllPopupText"));
		Assert.All(WebApi.GI().trnUserTable.trn_user_present, p => Assert.Equal(1, p.accept_flg));
		Assert.Equal(tickets + 1, WebApi.GI().trnUserTable.trn_user_item.Where(i => i.item_info_id == 1004).Sum(i => i.num));
		Assert.Contains(WebApi.GI().trnUserTable.trn_user_still, s => s.mst_still_id == 4);
		Assert.All(Nodes(), n => Assert.Equal("受取済み", n.buttonText.text));
	}

	// a present open from the start (the all-zero date that ControlPresent takes as open) is listed last
	[Fact]
	public void APresentWithTheDefaultOpenDateIsListed()
	{
		WebApi.GI().trnUserTable.trn_user_present[0].open_datetime = "0000-00-00 00:00:00";
		game.Run("scene Present", "tick 30");
		game.Until(() => Nodes().Length == 3, 60, "the present list");
		Assert.Equal("【ゆうしゃ石】× 10", Nodes()[2].presentName.text);
	}

	[Fact]
	public void AnEmptyBoxSaysSoWithoutARequestAndHomeShowsNoBadge()
	{
		TakeAll();
		var before = WebApi.GI().trnUserTable.trn_user_present;

		game.Run("call ControlPresent ControlPresent.BtnCallback", "tick 5");

		Assert.Equal("プレゼントは全て受け取り済みです。", Text("ControlPresent/presentResultPopup/presentName"));
		Assert.Same(before, WebApi.GI().trnUserTable.trn_user_present);
		game.Run("scene Home");
		game.Until(() => GameObject.Find("HomeMenuBatchSetup") != null, 60, "Home");
		game.Run("tick 5");
		Assert.False(GameObject.Find("HomeMenuBatchSetup").transform.Find("Present/Balloon").gameObject.activeSelf);
	}
}
