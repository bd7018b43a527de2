/*
 * Builds a snapshot of the player's normal-quest dungeon progress from the shared user tables on
 * WebApi.GI(). GetQuestData takes the first latest-dungeon record of type 0, from a passed list or
 * from the table, and finds the dungeon row whose id equals that record's dungeon_data_id. It
 * stores a copy of that row but keeps the chara, equip, still, ability and extra-ability arrays as
 * the table's own arrays. The met-user map is passed through unchanged.
 */
using DBRecord;
using System;
using System.Collections.Generic;
using System.Linq;

public class NormalQuestData
{
  public trnUserLatestDungeon trn_user_latest_dungeon { get; private set; }

  public List<trnUserLatestDungeon> latestDungeons { get; private set; }

  public trnUserDungeon trn_user_dungeon { get; private set; }

  public trnUserDungeonChara[] charas { get; private set; }

  public trnUserDungeonEquip[] equips { get; private set; }

  public trnUserDungeonStill[] stills { get; private set; }

  public trnUserDungeonAbility[] abilities { get; private set; }

  public trnUserDungeonAbilityExtra[] abilityExtras { get; private set; }

  public Dictionary<string, YushabuFriendData[]> meetUsers { get; private set; }

  public static NormalQuestData GetQuestData(Dictionary<string, YushabuFriendData[]> meetUsers, List<trnUserLatestDungeon> latestDungeonList = null)
  {
    // With no list passed, the list is rebuilt from the table, filtered to type 0. A passed list
    // is used as is and may hold other types, which is why the next lookup filters on type 0
    // again.
    if (latestDungeonList == null)
    {
      trnUserLatestDungeon[] source = System.Array.FindAll(WebApi.GI().trnUserTable.trn_user_latest_dungeon, (System.Predicate<trnUserLatestDungeon>) (dungeon => 0 == dungeon.type));
      latestDungeonList = new List<trnUserLatestDungeon>((IEnumerable<trnUserLatestDungeon>) source);
    }
    trnUserLatestDungeon latestDungeon = latestDungeonList.FirstOrDefault<trnUserLatestDungeon>((Func<trnUserLatestDungeon, bool>) (dungeon => dungeon.type == 0));
    trnUserDungeon[] trnUserDungeonArray = WebApi.GI().trnUserTable.trn_user_dungeon;
    // If there is no type-0 record, latestDungeon is null, the lambda rejects every row, and
    // trnUserDungeon stays null.
    trnUserDungeon trnUserDungeon = ((IEnumerable<trnUserDungeon>) trnUserDungeonArray).FirstOrDefault<trnUserDungeon>((Func<trnUserDungeon, bool>) (dungeon => latestDungeon != null && dungeon.id == latestDungeon.dungeon_data_id));
    trnUserDungeonChara[] trnUserDungeonCharaArray = WebApi.GI().trnUserTable.trn_user_dungeon_chara;
    trnUserDungeonEquip[] trnUserDungeonEquipArray = WebApi.GI().trnUserTable.trn_user_dungeon_equip;
    trnUserDungeonStill[] trnUserDungeonStillArray = WebApi.GI().trnUserTable.trn_user_dungeon_still;
    trnUserDungeonAbility[] trnUserDungeonAbilityArray = WebApi.GI().trnUserTable.trn_user_dungeon_ability;
    trnUserDungeonAbilityExtra[] trnUserDungeonAbilityExtraArray = WebApi.GI().trnUserTable.trn_user_dungeon_ability_extra;
    // trn_user_dungeon is null when no row matched. Otherwise it is a fresh copy, so changing it
    // leaves the table row untouched.
    return new NormalQuestData()
    {
      trn_user_latest_dungeon = latestDungeon,
      latestDungeons = latestDungeonList,
      trn_user_dungeon = trnUserDungeon != null ? NormalQuestData.CloneTrnUserDungeon(trnUserDungeon) : null,
      charas = trnUserDungeonCharaArray,
      equips = trnUserDungeonEquipArray,
      stills = trnUserDungeonStillArray,
      abilities = trnUserDungeonAbilityArray,
      abilityExtras = trnUserDungeonAbilityExtraArray,
      meetUsers = meetUsers
    };
  }

  /// <summary>
  /// Only dungeon_info_id, the challenge and clear flags, clear_rank and clear_time are copied.
  /// Other fields, such as id, keep their defaults in the copy.
  /// </summary>
  public static trnUserDungeon CloneTrnUserDungeon(trnUserDungeon original)
  {
    return new trnUserDungeon()
    {
      dungeon_info_id = original.dungeon_info_id,
      challenge_flg = original.challenge_flg,
      clear_flg = original.clear_flg,
      clear_rank = original.clear_rank,
      clear_time = original.clear_time
    };
  }
}
