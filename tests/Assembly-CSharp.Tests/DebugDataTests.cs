using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The debug editors (TD/Debug: Chara/Equip/Item/MemoryDataControl with DebugInputManager) on their screen, and a
// scene played on its own with DummyDataLoader's data.
public class DebugDataTests
{
	private static Transform Popup(GameRun game)
	{
		return game.Find<DebugInputManager>().transform.Find("_PopUp");
	}

	private static string PopupText(GameRun game, string part)
	{
		return Popup(game).Find("PopupBase/" + part).GetComponent<Text>().text;
	}

	// types into the editor's fields, presses its enter button, waits for its popup and closes it
	private static string Enter(GameRun game, string editor, params string[] typed)
	{
		foreach (string t in typed) game.Run("type " + editor + "/" + t);
		game.Run("call " + editor + " " + editor + ".OnPressEnter");
		game.Until(() => Popup(game).gameObject.activeSelf, 60, editor + "'s popup");
		string title = PopupText(game, "Title");
		game.Run("click DebugInputManager/_PopUp/PopupBase/ButtonOK");
		return title;
	}

	[Fact]
	public void IdsEnteredInTheDebugEditorsAreGivenToThePlayer()
	{
		using var game = new GameRun("DebugDataTests");
		game.ToHome().Run("scene Debug", "tick 30");

		Assert.Equal("確認", Enter(game, "ItemDataControl", "_Input_Item_Id 3001", "_Input_Count 5"));
		Assert.Equal("確認", Enter(game, "EquipDataControl", "_Input_Equip_Id 10", "_Input_Strengthening_Count 3"));
		Assert.Equal("確認", Enter(game, "MemoryDataControl", "_Input_Memory_Id 5"));
		Assert.Equal("確認", Enter(game, "CharaDataControl", "_Input_Member_Id 2", "_Input_Character_Level 10"));

		DBRecord.UserTable user = WebApi.GI().trnUserTable;
		Assert.Equal(15, user.trn_user_item.Where(i => i.item_info_id == 3001).Sum(i => i.num));
		Assert.Contains(user.trn_user_equip, e => e.equip_info_id == 10 && e.equipment_lv == 3);
		Assert.Contains(user.trn_user_still, s => s.mst_still_id == 5);
		Assert.Equal(10, user.trn_user_chara.Single(c => c.chara_info_id == 2).chara_level);
	}

	[Fact]
	public void AnIdThatIsNoItemOrNoNumberIsRefused()
	{
		using var game = new GameRun("DebugDataTests");
		game.ToHome().Run("scene Debug", "tick 30");

		game.Run("type ItemDataControl/_Input_Item_Id 9999", "call ItemDataControl ItemDataControl.OnPressEnter");
		game.Until(() => game.Find<ConnectionErrorPopup>() != null, 60, "the server's error dialog");
		Assert.Equal("通信エラー", game.Find<ConnectionErrorPopup>().transform.Find("titleText").GetComponent<Text>().text);
		Assert.DoesNotContain(WebApi.GI().trnUserTable.trn_user_item, i => i.item_info_id == 9999);
		game.Run("click Canvas_ErrorPopup(Clone)/okButton");

		Assert.Equal("エラー", Enter(game, "ItemDataControl", "_Input_Item_Id 12ab"));
	}

	[Fact]
	public void AScenePlayedOnItsOwnShowsTheDummyDataWithoutAServer()
	{
		string dataPath = ClientState.Reset("DebugDataTests");
		try
		{
			Player.Program.Setup(dataPath);
			Player.SceneTable.PlayOnItsOwn("Debug");
			Application.LoadLevel("Debug");
			EngineHost.Frames(2);

			Assert.Equal(3, WebApi.GI().trnUserTable.trn_user_chara[0].chara_level);
			Assert.Equal("3", GameObject.Find("CharaDataControl/_Character_Level").GetComponent<Text>().text);
			Assert.Equal("経験値アップの書", GameObject.Find("ItemDataControl/_Item_Name").GetComponent<Text>().text);
			Assert.Equal("木の剣", GameObject.Find("EquipDataControl/_Equip_Name").GetComponent<Text>().text);
		}
		finally
		{
			EngineHost.Reset();
			try { Directory.Delete(dataPath, true); } catch (IOException) { }
		}
	}
}
