using System;
using DBRecord;
using LitJson;
using Xunit;

// Reads and writes the game's data through the project's own records and the way WebApi
// and the user-table container use them.
public class JsonDataTests
{
	// A user-data answer as the server sends it (numbers partly as strings, a null name), decrypted with zero
	// padding: the trailing NULs stay at the end of the text.
	const string UserDataAnswer =
		"{\"trn_user_player\":[{\"id\":\"101\",\"name\":\"\\u52c7\\u8005\",\"comment\":null,\"coin\":500,\"tutorial_progress\":\"3\"," +
		"\"player_rank\":12,\"last_login_date\":\"2017-06-28 12:00:00\"}]," +
		"\"trn_user_chara\":[{\"id\":1,\"player_data_id\":101,\"chara_info_id\":7,\"hp\":\"120\"},{\"id\":2,\"player_data_id\":101,\"chara_info_id\":8,\"hp\":95}]," +
		"\"trn_user_item\":[]}\0\0\0\0\0";

	[Fact]
	public void UserDataAnswerFillsTheUserTableAndADeltaUpdatesIt()
	{
		// WebApi.loadUserData / updateTrnUserData: the first table builds the container
		UserTable user = JsonMapper.ToObject<UserTable>(UserDataAnswer);
		var container = new UserTableContainer();
		container.update(user);

		Assert.Equal(101, user.trn_user_player[0].id);
		Assert.Equal("勇者", user.trn_user_player[0].name);
		Assert.Null(user.trn_user_player[0].comment);
		Assert.Equal(3, user.trn_user_player[0].tutorial_progress);
		Assert.Equal(120, container.trn_user_chara[1].hp);
		Assert.Empty(user.trn_user_item);
		Assert.Null(user.trn_user_equip);

		// a later answer's UserTableDelta changes one chara; the table is rebuilt from the container
		UserTable delta = JsonMapper.ToObject<UserTable>("{\"trn_user_chara\":[{\"id\":2,\"player_data_id\":101,\"chara_info_id\":8,\"hp\":130}]}");
		container.update(delta);
		user.update(ref container, ref delta);

		Assert.Equal(2, user.trn_user_chara.Length);
		Assert.Equal(130, Array.Find(user.trn_user_chara, c => c.id == 2).hp);
		Assert.Equal(120, Array.Find(user.trn_user_chara, c => c.id == 1).hp);
	}

	[Fact]
	public void ARequestParameterBuiltByWebApiRoundTripsThroughJsonMapper()
	{
		string dataPath = ClientState.Reset("JsonDataTests");
		try
		{
			new UnityEngine.GameObject("ConnectionManager", typeof(AppInit));
			UnityEngine.PlayerPrefs.SetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY, "key-1");
			var create = typeof(WebApi).GetMethod("CreateRequestParam", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.MakeGenericMethod(typeof(System.Collections.Hashtable));
			var param = (RequestParam<System.Collections.Hashtable>)create.Invoke(WebApi.GI(), new object[] { new System.Collections.Hashtable { { "skip", 1 } } });

			string json = JsonMapper.ToJson(param);
			var back = JsonMapper.ToObject<RequestParam<System.Collections.Generic.Dictionary<string, int>>>(json);
			Assert.Equal("key-1", back.social_key);
			Assert.Equal("1.1.2", back.app_version);
			Assert.Equal(2, back.device_type);
			Assert.Equal(0, back.isDebug);					// the release server takes no debug requests
			Assert.Equal(1, back.param["skip"]);
			Assert.False(string.IsNullOrEmpty(back.device_id));
		}
		finally
		{
			UnityEngine.EngineHost.Reset();
			try { System.IO.Directory.Delete(dataPath, true); } catch (System.IO.IOException) { }
		}
	}
}
