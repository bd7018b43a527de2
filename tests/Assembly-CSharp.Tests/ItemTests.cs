using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Item (initItemList, ControlItem): a new player's items, sold through Item/sell.
public class ItemTests : IDisposable
{
	private readonly GameRun game = new GameRun("ItemTests");

	public void Dispose() { game.Dispose(); }

	private static string TextAt(string path)
	{
		return GameObject.Find(path).GetComponent<Text>().text;
	}

	private static int Coin()
	{
		return WebApi.GI().trnUserTable.trn_user_player[0].coin;
	}

	// the new player's items in list order: 経験値アップの書 3, 時の宝珠 2, すぐ帰るチケット 2, 修練の書 5 (50 coins),
	// きれいな石 10 (30 coins); a count over what is held sells what is held
	[Theory]
	[InlineData(4, "3", 3001, 7, 90)]
	[InlineData(3, "9", 2001, 0, 250)]
	public void AnItemSellsForItsPriceTimesTheCount(int node, string count, int itemInfoId, int left, int coins)
	{
		game.ToHome().Run("scene Item", "tick 30");
		int before = Coin();

		game.Run("click parent/ContentNode_Item(Clone)[" + node + "]/button", "click sellButton",
			"type itemNumInPopup " + count, "tick 1", "click sellButtonInPopup");
		game.Until(() => GameObject.Find("popup") != null, 60, "the sold popup");

		Assert.Equal(before + coins, Coin());
		DBRecord.trnUserItem item = WebApiUtility.getTrnUserItem_InfoId(itemInfoId);
		Assert.Equal(left, item == null ? 0 : item.num);
		Assert.Equal(coins + "コインを獲得しました。", TextAt("coinMessageInPopupAfter"));
		Assert.Equal((before + coins).ToString(), TextAt("initItemList/header/coinText"));
	}

	[Fact]
	public void AnItemThatCannotBeSoldOffersNoSale()
	{
		game.ToHome().Run("scene Item", "tick 30", "click parent/ContentNode_Item(Clone)[0]/button");

		Assert.Equal("経験値アップの書", TextAt("itemDetail/name"));
		Assert.Null(GameObject.Find("initItemList/sellButton"));
	}
}
