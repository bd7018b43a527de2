using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Gacha (jobs 8 and 9): the gachas open at the server's time, a draw (Gacha/execute) and its result, drawing again
// from the result, the lineup (Gacha/getList), and a draw without enough coins or stones.
public class GachaTests : IDisposable
{
	private readonly GameRun game = new GameRun("GachaTests");

	public GachaTests()
	{
		game.ToHome().Run("scene Gacha");
		game.Until(() => GameObject.Find("GachaControl") != null, 60, "Gacha");
		game.Run("tick 5");
	}

	public void Dispose() { game.Dispose(); }

	private static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	private static DBRecord.trnUserPlayer Me { get { return WebApi.GI().trnUserTable.trn_user_player[0]; } }

	// the names on the result's nodes ("name ×num" for items and equipment)
	private static string[] ResultNames()
	{
		Transform content = GameObject.Find("GachaResultControl/m_content").transform;
		return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).Find("Name").GetComponent<Text>().text.Split(new[] { " ×" }, StringSplitOptions.None)[0]).ToArray();
	}

	// the execute button, the draw in the popup, the direction skipped: the result shows
	private void Draw(int continuity)
	{
		game.Run("call GachaPopupControl GachaPopupControl.OnPushedExecuteButton", "call GachaOneMorePopup GachaOneMorePopup.OnPuhsedRunGacha " + continuity);
		game.Until(() => GameObject.Find("GachaExecuteDirection") != null, 30, "the draw's direction");
		game.Run("call GachaExecuteDirection GachaExecuteDirection.OnPushedSkipButton");
		game.Until(() => GameObject.Find("GachaExecuteDirection") == null && GameObject.Find("GachaResultControl") != null, 30, "the result");
		game.Run("tick 1");
	}

	private static bool InTheBox(string name)
	{
		var mst = WebApi.GI().masterDataTable;
		var box = WebApi.GI().trnUserTable;
		var still = mst.mst_still.FirstOrDefault(s => s.name == name);
		if (still != null) return box.trn_user_still.Any(s => s.mst_still_id == still.id);
		var equip = mst.mst_equip.FirstOrDefault(e => e.name == name);
		if (equip != null) return box.trn_user_equip.Any(e => e.equip_info_id == equip.id);
		var item = mst.mst_item.FirstOrDefault(i => i.name == name);
		return item != null && box.trn_user_item.Any(i => i.item_info_id == item.id);
	}

	[Fact]
	public void OnlyTheGachasOpenAtTheServersTimeAreShown()
	{
		Assert.Equal("思い出ガチャ", Text("GachaControl/m_selectControl/m_centerText"));
		game.Run("call GachaControl GachaControl.OnPushedRightArrowButton");
		Assert.Equal("コインガチャ", Text("GachaControl/m_selectControl/m_centerText"));
		game.Run("call GachaControl GachaControl.OnPushedRightArrowButton");
		Assert.Equal("思い出ガチャ", Text("GachaControl/m_selectControl/m_centerText"));	// the closed 夏の思い出ガチャ is not among them

		Transform banners = GameObject.Find("GachaScrollControl/_Content").transform;
		Assert.All(Enumerable.Range(0, banners.childCount), i => Assert.Equal("gacha_02_mini", banners.GetChild(i).GetComponent<Image>().sprite.name));
	}

	[Theory]
	[InlineData(false, 1, 11, 50)]		// stones: 50 for 11
	[InlineData(true, 1, 10, 1000)]		// coins: as many as the coins pay for (1000 / 100)
	public void ADrawTakesItsCostAndTheResultIsInTheBox(bool coinGacha, int continuity, int count, int cost)
	{
		if (coinGacha) game.Run("call GachaControl GachaControl.OnPushedRightArrowButton");
		int stones = Me.free_gem + Me.charge_gem, coins = Me.coin;

		Draw(continuity);

		string[] names = ResultNames();
		Assert.Equal(count, names.Length);
		Assert.All(names, name => Assert.True(InTheBox(name), name + " is not in the box"));
		Assert.Equal(coinGacha ? coins - cost : coins, Me.coin);
		Assert.Equal(coinGacha ? stones : stones - cost, Me.free_gem + Me.charge_gem);
		Assert.Equal((coinGacha ? coins - cost : stones - cost).ToString(), Text(coinGacha ? "ControlHeaderData/coinText" : "ControlHeaderData/heroStoneText"));
	}

	[Fact]
	public void DrawingAgainFromTheResultDrawsTheSameGachaAgain()
	{
		Draw(0);
		game.Run("call GachaPopupControl GachaPopupControl.OnPushedExecuteButton");
		Assert.Equal("95", Text("GachaOneMorePopup/m_possessText"));	// over the result, the popup holds what is left

		Draw(0);

		Assert.Single(ResultNames());
		Assert.Equal("90", Text("ControlHeaderData/heroStoneText"));
		Assert.Equal(2, WebApi.GI().trnUserTable.trn_user_gacha_count.Single(g => g.mst_gacha_id == 1).count);
	}

	[Fact]
	public void TheLineupListsTheGachasContents()
	{
		game.Run("call GachaControl GachaControl.OnPushedRightArrowButton", "call GachaPopupControl GachaPopupControl.OnPushedDetailButton");
		game.Until(() => GameObject.Find("GachaDetailPopupControl") != null, 30, "the lineup");

		Assert.Equal("コインガチャ ラインナップ", Text("GachaDetailPopupControl/m_title"));
		string list = Text("GachaDetailPopupControl/m_popupEquip/m_listText");
		foreach (string name in new[] { "狩人の弓", "魔法のローブ", "木の剣", "銅の槍", "布の服", "皮の鎧", "きれいな石", "修練の書" })
		{
			Assert.Contains(name + "\n", list);
		}
		Assert.Equal("SR確率 ・・・ 10%\nR  確率 ・・・ 60%\nN  確率 ・・・ 30%\n", Text("GachaDetailPopupControl/m_popupEquip/m_probabilityText"));
	}

	[Theory]
	[InlineData(true, 1, "Gacha")]			// coins: 10 draws spend all 1000; the code's popup, no request
	[InlineData(false, 2, "HeroStonePurchase")]	// stones: two times 11 draws spend all 100; to the stone shop
	public void ADrawWithTooLittleCurrencyTakesTheShortagePathAndSendsNoRequest(bool coinGacha, int multiDraws, string scene)
	{
		if (coinGacha) game.Run("call GachaControl GachaControl.OnPushedRightArrowButton");
		for (int i = 0; i < multiDraws; i++) Draw(1);
		game.Run("call GachaResultControl GachaResultControl.OnPushedCloseButton");
		int draws = WebApi.GI().trnUserTable.trn_user_gacha_count.Sum(g => g.count);

		game.Run("call GachaPopupControl GachaPopupControl.OnPushedExecuteButton", "tick 10");

		Assert.Null(GameObject.Find("GachaOneMorePopup"));
		Assert.Equal(scene, game.Scene);
		if (coinGacha) Assert.Equal("コインが足りません", Text("GachaPopupControl/m_shortagePopup/Message"));
		Assert.Equal(draws, WebApi.GI().trnUserTable.trn_user_gacha_count.Sum(g => g.count));
	}
}
