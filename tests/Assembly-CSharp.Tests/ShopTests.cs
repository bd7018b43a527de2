using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// HeroStonePurchase (ControlHeroStone, ControlPurchase over the store stand-in, Charge/do), Exchange's TRADE page and
// the serial-code page, reached from Home as a new player.
public class ShopTests : IDisposable
{
	private readonly GameRun game = new GameRun("ShopTests");

	public void Dispose() { game.Dispose(); }

	private static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	private static DBRecord.trnUserPlayer Me() { return WebApi.GI().trnUserTable.trn_user_player[0]; }

	// Home → HeroStonePurchase, the first product chosen and bought (the confirm popup's OK)
	private void BuyFirstProduct()
	{
		game.ToHome().Run("scene HeroStonePurchase");
		game.Until(() => game.Find<ProductNode>() != null, 120, "the product list");
		Assert.Equal("【ゆうしゃ石 10個】", game.Find<ProductNode>().productName.text);
		game.Run("click ControlHeroStone/parentOfContent/contentForProduct_pre(Clone)/button", "tick 2",
			"call ControlHeroStone ControlHeroStone.ControlButton 9", "tick 30");
	}

	[Fact]
	public void AnUnpaidPurchaseShowsTheFailureAndGivesNoStones()
	{
		BuyFirstProduct();
		Assert.Equal("購入に失敗しました。", Text("ControlHeroStone/purchase/popupMng/Message"));
		Assert.Equal(100, Me().free_gem + Me().charge_gem);
		Assert.Empty(WebApi.GI().trnUserTable.trn_user_charge);
		Assert.Null(game.Find<ConnectionErrorPopup>());
	}

	[Fact]
	public void APaidPurchaseIsRefusedByTheServerAndGivesNoStones()
	{
		StorePlugin.PayNextPurchase();
		BuyFirstProduct();
		game.Until(() => game.Find<ConnectionErrorPopup>() != null, 120, "the purchase error dialog");
		Assert.Null(GameObject.Find("ControlHeroStone/purchase/popup"));
		Assert.Equal(100, Me().free_gem + Me().charge_gem);
		Assert.Empty(WebApi.GI().trnUserTable.trn_user_charge);
	}

	// the news page that Home opens is closed first, as a user does (it checks the player too: the new player has
	// one friend request); then the badge is cleared, to see the next check
	private void CloseNewsPage()
	{
		game.ToHome().Run("call WebViewObject WebViewObject.CallFromJS close");
		game.Until(() => HomeBadgeNotificateManager.instance.friendNum == 1, 120, "Player/check's badges");
		HomeBadgeNotificateManager.instance.friendNum = 0;
	}

	[Fact]
	public void ClosingTheTradePageChecksThePlayerAndUpdatesTheHeader()
	{
		CloseNewsPage();
		game.Run("scene Exchange");
		game.Until(() => game.Find<WebViewObject>() != null && game.Find<WebViewObject>().GetVisibility(), 120, "the trade page");
		GameObject.Find("ControlExchange/header/heroStoneText").GetComponent<Text>().text = "";
		game.Run("call WebViewObject WebViewObject.CallFromJS close");
		game.Until(() => HomeBadgeNotificateManager.instance.friendNum == 1, 120, "Player/check's badges");
		Assert.Equal("100", Text("ControlExchange/header/heroStoneText"));
		Assert.Null(game.Find<WebViewObject>());
	}

	[Fact]
	public void ClosingTheSerialCodePageChecksThePlayer()
	{
		CloseNewsPage();
		game.Run("call WebviewManager WebviewManager.ShowWebviewFromInspector 7");
		Assert.True(game.Find<WebViewObject>().GetVisibility());
		game.Run("call WebViewObject WebViewObject.CallFromJS close");
		game.Until(() => HomeBadgeNotificateManager.instance.friendNum == 1, 120, "Player/check's badges");
	}
}
