/*
 * Runs a multiplayer quest as a series of dungeons. MultiQuestData.GetQuestData gathers the type 1
 * dungeon history, a copy of the matching user dungeon, party members ordered by room slots 1 to
 * 3, and the per-member equipment, still, ability and extra-ability tables. The MultiQuest
 * constructor splits met users into a friend list and a queue of others, builds the party
 * Characters and their summed bonuses, sets party HP and leader, and then calls the base Init.
 * latestDungeons works as a queue of remaining dungeons: at an end event the head is dropped and
 * play continues with the next one, and Finished holds only at End with one or no entries left.
 */
using DBRecord;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;


public class MultiQuest : Quest
{
	public MultiQuestData MultiQuestData { get; private set; }

	public override bool Finished
	{
		get {
			return this._nowAction == ActionType.End && this.MultiQuestData.latestDungeons.Count <= 1;
		}
	}

	/// <summary>
	/// questData.meetUsers must hold both the "friend" and "other" keys, or the indexer throws
	/// KeyNotFoundException.
	/// </summary>
	public MultiQuest(trnUserLatestDungeon latestDungeon, MultiQuestData questData) : base(latestDungeon, true)
	{
		this.MultiQuestData = questData;
		this.MeetUsers = new List<YushabuFriendData>();
		{
			var meetData = questData.meetUsers["friend"];
			this._meetFriendList = new List<YushabuFriendData>(meetData);
		}
		{
			var meetData = questData.meetUsers["other"];
			this._meetUserQueue = new Queue<YushabuFriendData>(meetData);
		}

		var memberLength = questData.charas.Count();

		//マルチ用パーティーを登録する
		float expUp = 0.0f;
		float coinUp = 0.0f;
		float limitExtend = 0.0f;
		float treasureUp = 0.0f;
		float rareDropUp = 0.0f;

		// InitCharacters already sets the leader and party HP; the blocks below give the same HP
		// sum again and only change the leader when no member matched the stored leader id.
		this.PartyMembers = this.InitCharacters( questData, out expUp, out coinUp, out limitExtend, out treasureUp, out rareDropUp );

		{
			var totalHp = 0;
			foreach ( var member in this.PartyMembers ) {
				totalHp += member.Hp;
			}
			PartyHp = PartyTotalHp = totalHp;
		}

		{
			// The loop exits after the first member, which becomes leader only if none was found;
			// with no members the leader stays null.
			foreach ( var member in this.PartyMembers ) {
				if ( this.PartyLeaderCharacter == null ) {
					this.PartyLeaderCharacter = member;
				}
				break;
			}
		}

		this.Init( latestDungeon, expUp, coinUp, limitExtend, treasureUp, rareDropUp );
	}


	/// <summary>
	/// データから結成されたメンバーの初期化
	/// </summary>
	private List<Character> InitCharacters(MultiQuestData questData, out float expUp, out float coinUp, out float limitExtend, out float treasureUp, out float rareDropUp )
	{
		var characterStatusList = StatusUtility.InitDungeonCharacters(questData);
		var characters = new List<Character>();
		// Pairing each status with its index passes the list position to InitCharacter as the
		// member index.
		foreach (var item in characterStatusList.Select((value, index) => new { value, index }))
		{
			characters.Add(InitCharacter(item.value, item.index));
		}

		expUp = characterStatusList.Sum(status => status.ExpUp.Sum(pair => pair.Value));
		coinUp = characterStatusList.Sum(status => status.CoinUp.Sum(pair => pair.Value));
		limitExtend = characterStatusList.Sum(status => status.LimitExtend.Sum(pair => pair.Value));
		treasureUp = characterStatusList.Sum(status => status.TreasureUp.Sum(pair => pair.Value));
		rareDropUp = characterStatusList.Sum(status => status.RareDropUp.Sum(pair => pair.Value));

		var trn_user_latest_dungeon = questData.trn_user_latest_dungeon;
		{
			Character leader = null;
			foreach (var member in characters)
			{
				if (member.Id == trn_user_latest_dungeon.leader_chara_data_id)
				{
					leader = member;
					break;
				}
			}
			PartyLeaderCharacter = leader;
		}

		{
			var totalHp = 0;
			foreach (var member in characters)
			{
				totalHp += member.Hp;
			}
			PartyHp = PartyTotalHp = totalHp;
		}

		StringBuilder sb = new StringBuilder("パーティHP: ");
		foreach (var member in characters)
		{
			sb.AppendFormat("{0}[{1}] ", member.Index, member.Hp);
		}
		sb.AppendFormat(" トータル:{0}", PartyTotalHp);

		return characters;
	}

	/// <summary>
	/// 続きへ進むか決める
	/// </summary>
	public override void UpdateEndEvent()
	{
		if (CheckContinueHistory())
		{
			this.MultiQuestData.latestDungeons.RemoveAt(0);
			var nextQuest = this.MultiQuestData.latestDungeons.First();
			if (nextQuest != null)
			{
				this.ExecuteContinue(nextQuest);
			}
		}
	}

	/// <summary>
	/// 次のクエストに進めるかをチェック
	/// </summary>
	public override bool CheckContinueHistory()
	{
		if (this.MultiQuestData.latestDungeons == null)
		{
			return false;
		}
		if (this.MultiQuestData.latestDungeons.Count < 2)
		{
			return false;
		}

		return true;
	}
}

#region MultiQuestData

public class MultiQuestData
{
	public trnUserLatestDungeon trn_user_latest_dungeon { get; private set; }

	//マルチクエストの全ダンジョン履歴
	public List<trnUserLatestDungeon> latestDungeons { get; private set; }
	public trnUserDungeon trn_user_dungeon { get; private set; }
	public trnUserMultiDungeonChara[] charas { get; private set; }
	public Dictionary<string, trnUserMultiDungeonEquip[]> equips { get; private set; }
	public Dictionary<string, trnUserMultiDungeonStill[]> stills { get; private set; }
	public Dictionary<string, trnUserMultiDungeonAbility[]> abilities { get; private set; }
	public Dictionary<string, trnUserMultiDungeonAbilityExtra[]> abilityExtras { get; private set; }

	public Dictionary<string, YushabuFriendData[]> meetUsers { get; private set; }
	/// <summary>
	/// マルチのダンジョンをデータから生成する
	/// </summary>
	public static MultiQuestData GetQuestData(Dictionary<string, YushabuFriendData[]> meetUsers, MultiQuestResponse multiQuest, List<trnUserLatestDungeon> latestDungeonList = null)
	{
		if (latestDungeonList == null)
		{
			var multiQuests = Array.FindAll(WebApi.GI().trnUserTable.trn_user_latest_dungeon, dungeon => dungeon.type == 1);
			latestDungeonList = new List<trnUserLatestDungeon>(multiQuests);
		}
		var latestDungeon = latestDungeonList.FirstOrDefault(dungeon => dungeon.type == 1);

		var user_dungeon = WebApi.GI().trnUserTable.trn_user_dungeon;
		var selectedDungeon = user_dungeon.FirstOrDefault(dungeon => latestDungeon != null && dungeon.id == latestDungeon.dungeon_data_id);

		var orderCharas = ParseOrderCharaArray(multiQuest);
		var equips = multiQuest.trn_user_multi_dungeon_equip;
		var stills = multiQuest.trn_user_multi_dungeon_still;
		var abilities = multiQuest.trn_user_multi_dungeon_ability;
		var abilityExtras = multiQuest.trn_user_multi_dungeon_ability_extra;

		var questData = new MultiQuestData
		{
			trn_user_latest_dungeon = latestDungeon,
			latestDungeons = latestDungeonList,
			trn_user_dungeon = CloneTrnUserDungeon(selectedDungeon),
			charas = orderCharas,
			equips = equips,
			stills = stills,
			abilities = abilities,
			abilityExtras = abilityExtras,
			meetUsers = meetUsers
		};
		return questData;
	}
	/// <summary>
	/// Copies only these five fields into a new record; any other field keeps its default.
	/// </summary>
	public static trnUserDungeon CloneTrnUserDungeon(trnUserDungeon original)
	{
		var selectedDungeonCopy = new trnUserDungeon
		{
			dungeon_info_id = original.dungeon_info_id,
			challenge_flg = original.challenge_flg,
			clear_flg = original.clear_flg,
			clear_rank = original.clear_rank,
			clear_time = original.clear_time
		};

		return selectedDungeonCopy;
	}

	/// <summary>
	/// パーティマネージャデータをパースして、並びのデータだけにして返す。
	/// 並びは1~3。
	/// </summary>
	private static trnUserMultiDungeonChara[] ParseOrderCharaArray(MultiQuestResponse multiQuest)
	{
		var orderCharas = new List<trnUserMultiDungeonChara>();

		var memberOrders = new int[]
		{
			multiQuest.room_order["1"],
            multiQuest.room_order["2"],
            multiQuest.room_order["3"]
		};

		foreach (var id in memberOrders)
		{
			var member = multiQuest.trn_user_multi_dungeon_chara.Values.FirstOrDefault(member_ => id == member_.player_data_id);
			if (member != null)
			{
				orderCharas.Add(member);
			}
		}

		return orderCharas.ToArray();
	}
}

#endregion
