using System.Collections.Generic;
using QuaviRex.DataModel.User;

/// <summary>
/// ユーザーデータの仮置き（通信で実データが取れるまでの入れ物）。GameDataManager が持つ。
/// </summary>
public class UserDataMock
{
	public Dictionary<long, Player> Players { get; private set; }
	public Dictionary<long, Party> Parties { get; private set; }
	public Dictionary<long, Chara> Charas { get; private set; }
	public Dictionary<long, Dungeon> Dungeons { get; private set; }
	public Dictionary<long, LatestDungeon> LatestDungeons { get; private set; }

	public UserDataMock()
	{
		Players = new Dictionary<long, Player>();
		Parties = new Dictionary<long, Party>();
		Charas = new Dictionary<long, Chara>();
		Dungeons = new Dictionary<long, Dungeon>();
		LatestDungeons = new Dictionary<long, LatestDungeon>();
	}
}
