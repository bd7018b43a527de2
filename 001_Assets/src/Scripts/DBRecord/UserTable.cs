/*
 * Keeps one array per user table and refreshes those arrays from a UserTableContainer when a
 * server change set arrives. Both public update overloads go through the same 42 tables in the
 * same order, passing each one to the private generic update. That helper only checks whether the
 * incoming table is non-null. When it is, the local array is rebuilt from the container's matching
 * int-keyed dictionary; when it is null, the local array stays as it was. The incoming rows are
 * never read here, so the container must already hold the merged state before either overload
 * runs.
 */
namespace DBRecord{
/// <summary>
/// The public array fields also give the shape of an incoming payload: the first update overload
/// takes another UserTable and reads these same fields on it, but only to test them for null.
/// </summary>
public class UserTable{

    /// <summary>
    /// Each field stays null until an update finds a non-null counterpart in the incoming object.
    /// Every update line pairs a field here with the same-named field on the incoming object and on
    /// the container. Adding a table therefore means a field here, a line in both overloads, and
    /// matching members on UserTable, UserTableDeletes and UserTableContainer.
    /// </summary>
    public trnUserAbility[] trn_user_ability;
    public trnUserAbilityExtra[] trn_user_ability_extra;
    public trnUserChara[] trn_user_chara;
    public trnUserCharge[] trn_user_charge;
    public trnUserCoach[] trn_user_coach;
    public trnUserDungeon[] trn_user_dungeon;
    public trnUserDungeonAbility[] trn_user_dungeon_ability;
    public trnUserDungeonAbilityExtra[] trn_user_dungeon_ability_extra;
    public trnUserDungeonChara[] trn_user_dungeon_chara;
    public trnUserDungeonEquip[] trn_user_dungeon_equip;
    public trnUserDungeonStill[] trn_user_dungeon_still;
    public trnUserEquip[] trn_user_equip;
    public trnUserExchange[] trn_user_exchange;
    public trnUserFriend[] trn_user_friend;
    public trnUserFureai[] trn_user_fureai;
    public trnUserGachaCount[] trn_user_gacha_count;
    public trnUserGachaLimited[] trn_user_gacha_limited;
    public trnUserInformation[] trn_user_information;
    public trnUserInvite[] trn_user_invite;
    public trnUserItem[] trn_user_item;
    public trnUserJob[] trn_user_job;
    public trnUserJobUnlock[] trn_user_job_unlock;
    public trnUserLatestDungeon[] trn_user_latest_dungeon;
    public trnUserLoginBonus[] trn_user_login_bonus;
    public trnUserMission[] trn_user_mission;
    public trnUserMultiDungeonAbility[] trn_user_multi_dungeon_ability;
    public trnUserMultiDungeonAbilityExtra[] trn_user_multi_dungeon_ability_extra;
    public trnUserMultiDungeonChara[] trn_user_multi_dungeon_chara;
    public trnUserMultiDungeonEquip[] trn_user_multi_dungeon_equip;
    public trnUserMultiDungeonStill[] trn_user_multi_dungeon_still;
    public trnUserNotice[] trn_user_notice;
    public trnUserParty[] trn_user_party;
    public trnUserPlayer[] trn_user_player;
    public trnUserPresent[] trn_user_present;
    public trnUserRecord[] trn_user_record;
    public trnUserResponse[] trn_user_response;
    public trnUserRoom[] trn_user_room;
    public trnUserSerial[] trn_user_serial;
    public trnUserStill[] trn_user_still;
    public trnUserStillSet[] trn_user_still_set;
    public trnUserTreasureBox[] trn_user_treasure_box;
    public trnUserWorld[] trn_user_world;

    /// <summary>
    /// Refresh path driven by a UserTable payload. The first argument of each call is this object's
    /// own field, passed by ref so the helper can replace it. The container's dictionary is the
    /// only data source; usertable only decides which tables are touched. Example: if
    /// usertable.trn_user_item is a zero-length array and every other field is null, only
    /// trn_user_item is rebuilt from container.trn_user_item, and the other 41 arrays keep their
    /// current values.
    /// </summary>
    public void update(ref UserTableContainer container,ref UserTable usertable){
        // Each call reads one container dictionary and writes one local field, and no two calls
        // share either, so no call depends on the result of an earlier one.
        update(ref trn_user_ability,ref container,ref usertable.trn_user_ability,ref container.trn_user_ability);
        update(ref trn_user_ability_extra,ref container,ref usertable.trn_user_ability_extra,ref container.trn_user_ability_extra);
        update(ref trn_user_chara,ref container,ref usertable.trn_user_chara,ref container.trn_user_chara);
        update(ref trn_user_charge,ref container,ref usertable.trn_user_charge,ref container.trn_user_charge);
        update(ref trn_user_coach,ref container,ref usertable.trn_user_coach,ref container.trn_user_coach);
        update(ref trn_user_dungeon,ref container,ref usertable.trn_user_dungeon,ref container.trn_user_dungeon);
        update(ref trn_user_dungeon_ability,ref container,ref usertable.trn_user_dungeon_ability,ref container.trn_user_dungeon_ability);
        update(ref trn_user_dungeon_ability_extra,ref container,ref usertable.trn_user_dungeon_ability_extra,ref container.trn_user_dungeon_ability_extra);
        update(ref trn_user_dungeon_chara,ref container,ref usertable.trn_user_dungeon_chara,ref container.trn_user_dungeon_chara);
        update(ref trn_user_dungeon_equip,ref container,ref usertable.trn_user_dungeon_equip,ref container.trn_user_dungeon_equip);
        update(ref trn_user_dungeon_still,ref container,ref usertable.trn_user_dungeon_still,ref container.trn_user_dungeon_still);
        update(ref trn_user_equip,ref container,ref usertable.trn_user_equip,ref container.trn_user_equip);
        update(ref trn_user_exchange,ref container,ref usertable.trn_user_exchange,ref container.trn_user_exchange);
        update(ref trn_user_friend,ref container,ref usertable.trn_user_friend,ref container.trn_user_friend);
        update(ref trn_user_fureai,ref container,ref usertable.trn_user_fureai,ref container.trn_user_fureai);
        update(ref trn_user_gacha_count,ref container,ref usertable.trn_user_gacha_count,ref container.trn_user_gacha_count);
        update(ref trn_user_gacha_limited,ref container,ref usertable.trn_user_gacha_limited,ref container.trn_user_gacha_limited);
        update(ref trn_user_information,ref container,ref usertable.trn_user_information,ref container.trn_user_information);
        update(ref trn_user_invite,ref container,ref usertable.trn_user_invite,ref container.trn_user_invite);
        update(ref trn_user_item,ref container,ref usertable.trn_user_item,ref container.trn_user_item);
        update(ref trn_user_job,ref container,ref usertable.trn_user_job,ref container.trn_user_job);
        update(ref trn_user_job_unlock,ref container,ref usertable.trn_user_job_unlock,ref container.trn_user_job_unlock);
        update(ref trn_user_latest_dungeon,ref container,ref usertable.trn_user_latest_dungeon,ref container.trn_user_latest_dungeon);
        update(ref trn_user_login_bonus,ref container,ref usertable.trn_user_login_bonus,ref container.trn_user_login_bonus);
        update(ref trn_user_mission,ref container,ref usertable.trn_user_mission,ref container.trn_user_mission);
        update(ref trn_user_multi_dungeon_ability,ref container,ref usertable.trn_user_multi_dungeon_ability,ref container.trn_user_multi_dungeon_ability);
        update(ref trn_user_multi_dungeon_ability_extra,ref container,ref usertable.trn_user_multi_dungeon_ability_extra,ref container.trn_user_multi_dungeon_ability_extra);
        update(ref trn_user_multi_dungeon_chara,ref container,ref usertable.trn_user_multi_dungeon_chara,ref container.trn_user_multi_dungeon_chara);
        update(ref trn_user_multi_dungeon_equip,ref container,ref usertable.trn_user_multi_dungeon_equip,ref container.trn_user_multi_dungeon_equip);
        update(ref trn_user_multi_dungeon_still,ref container,ref usertable.trn_user_multi_dungeon_still,ref container.trn_user_multi_dungeon_still);
        update(ref trn_user_notice,ref container,ref usertable.trn_user_notice,ref container.trn_user_notice);
        update(ref trn_user_party,ref container,ref usertable.trn_user_party,ref container.trn_user_party);
        update(ref trn_user_player,ref container,ref usertable.trn_user_player,ref container.trn_user_player);
        update(ref trn_user_present,ref container,ref usertable.trn_user_present,ref container.trn_user_present);
        update(ref trn_user_record,ref container,ref usertable.trn_user_record,ref container.trn_user_record);
        update(ref trn_user_response,ref container,ref usertable.trn_user_response,ref container.trn_user_response);
        update(ref trn_user_room,ref container,ref usertable.trn_user_room,ref container.trn_user_room);
        update(ref trn_user_serial,ref container,ref usertable.trn_user_serial,ref container.trn_user_serial);
        update(ref trn_user_still,ref container,ref usertable.trn_user_still,ref container.trn_user_still);
        update(ref trn_user_still_set,ref container,ref usertable.trn_user_still_set,ref container.trn_user_still_set);
        update(ref trn_user_treasure_box,ref container,ref usertable.trn_user_treasure_box,ref container.trn_user_treasure_box);
        // The tables are listed in the same alphabetical order as the field declarations and as
        // the other overload, so a missing line shows up when the lists are compared.
        update(ref trn_user_world,ref container,ref usertable.trn_user_world,ref container.trn_user_world);
    }
    /// <summary>
    /// Same 42 calls, driven by the deletion payload. The helper ignores the rows and rebuilds from
    /// the container's dictionary as it stands. A deletion is therefore reflected here only if the
    /// matching entries were already removed from that dictionary before this call.
    /// </summary>
    public void update(ref UserTableContainer container,ref UserTableDeletes usertable){
        // As above, usertable's fields are only tested for null. A non-null deletion list, even an
        // empty one, triggers a rebuild of the matching table.
        update(ref trn_user_ability,ref container,ref usertable.trn_user_ability,ref container.trn_user_ability);
        update(ref trn_user_ability_extra,ref container,ref usertable.trn_user_ability_extra,ref container.trn_user_ability_extra);
        update(ref trn_user_chara,ref container,ref usertable.trn_user_chara,ref container.trn_user_chara);
        update(ref trn_user_charge,ref container,ref usertable.trn_user_charge,ref container.trn_user_charge);
        update(ref trn_user_coach,ref container,ref usertable.trn_user_coach,ref container.trn_user_coach);
        update(ref trn_user_dungeon,ref container,ref usertable.trn_user_dungeon,ref container.trn_user_dungeon);
        update(ref trn_user_dungeon_ability,ref container,ref usertable.trn_user_dungeon_ability,ref container.trn_user_dungeon_ability);
        update(ref trn_user_dungeon_ability_extra,ref container,ref usertable.trn_user_dungeon_ability_extra,ref container.trn_user_dungeon_ability_extra);
        update(ref trn_user_dungeon_chara,ref container,ref usertable.trn_user_dungeon_chara,ref container.trn_user_dungeon_chara);
        update(ref trn_user_dungeon_equip,ref container,ref usertable.trn_user_dungeon_equip,ref container.trn_user_dungeon_equip);
        update(ref trn_user_dungeon_still,ref container,ref usertable.trn_user_dungeon_still,ref container.trn_user_dungeon_still);
        update(ref trn_user_equip,ref container,ref usertable.trn_user_equip,ref container.trn_user_equip);
        update(ref trn_user_exchange,ref container,ref usertable.trn_user_exchange,ref container.trn_user_exchange);
        update(ref trn_user_friend,ref container,ref usertable.trn_user_friend,ref container.trn_user_friend);
        update(ref trn_user_fureai,ref container,ref usertable.trn_user_fureai,ref container.trn_user_fureai);
        update(ref trn_user_gacha_count,ref container,ref usertable.trn_user_gacha_count,ref container.trn_user_gacha_count);
        update(ref trn_user_gacha_limited,ref container,ref usertable.trn_user_gacha_limited,ref container.trn_user_gacha_limited);
        update(ref trn_user_information,ref container,ref usertable.trn_user_information,ref container.trn_user_information);
        update(ref trn_user_invite,ref container,ref usertable.trn_user_invite,ref container.trn_user_invite);
        update(ref trn_user_item,ref container,ref usertable.trn_user_item,ref container.trn_user_item);
        update(ref trn_user_job,ref container,ref usertable.trn_user_job,ref container.trn_user_job);
        update(ref trn_user_job_unlock,ref container,ref usertable.trn_user_job_unlock,ref container.trn_user_job_unlock);
        update(ref trn_user_latest_dungeon,ref container,ref usertable.trn_user_latest_dungeon,ref container.trn_user_latest_dungeon);
        update(ref trn_user_login_bonus,ref container,ref usertable.trn_user_login_bonus,ref container.trn_user_login_bonus);
        update(ref trn_user_mission,ref container,ref usertable.trn_user_mission,ref container.trn_user_mission);
        update(ref trn_user_multi_dungeon_ability,ref container,ref usertable.trn_user_multi_dungeon_ability,ref container.trn_user_multi_dungeon_ability);
        update(ref trn_user_multi_dungeon_ability_extra,ref container,ref usertable.trn_user_multi_dungeon_ability_extra,ref container.trn_user_multi_dungeon_ability_extra);
        update(ref trn_user_multi_dungeon_chara,ref container,ref usertable.trn_user_multi_dungeon_chara,ref container.trn_user_multi_dungeon_chara);
        update(ref trn_user_multi_dungeon_equip,ref container,ref usertable.trn_user_multi_dungeon_equip,ref container.trn_user_multi_dungeon_equip);
        update(ref trn_user_multi_dungeon_still,ref container,ref usertable.trn_user_multi_dungeon_still,ref container.trn_user_multi_dungeon_still);
        update(ref trn_user_notice,ref container,ref usertable.trn_user_notice,ref container.trn_user_notice);
        update(ref trn_user_party,ref container,ref usertable.trn_user_party,ref container.trn_user_party);
        update(ref trn_user_player,ref container,ref usertable.trn_user_player,ref container.trn_user_player);
        update(ref trn_user_present,ref container,ref usertable.trn_user_present,ref container.trn_user_present);
        update(ref trn_user_record,ref container,ref usertable.trn_user_record,ref container.trn_user_record);
        update(ref trn_user_response,ref container,ref usertable.trn_user_response,ref container.trn_user_response);
        update(ref trn_user_room,ref container,ref usertable.trn_user_room,ref container.trn_user_room);
        update(ref trn_user_serial,ref container,ref usertable.trn_user_serial,ref container.trn_user_serial);
        update(ref trn_user_still,ref container,ref usertable.trn_user_still,ref container.trn_user_still);
        update(ref trn_user_still_set,ref container,ref usertable.trn_user_still_set,ref container.trn_user_still_set);
        update(ref trn_user_treasure_box,ref container,ref usertable.trn_user_treasure_box,ref container.trn_user_treasure_box);
        update(ref trn_user_world,ref container,ref usertable.trn_user_world,ref container.trn_user_world);
    }
    /// <summary>
    /// T is the row type shared by the local array and the container dictionary. P is the element
    /// type of the incoming payload; it lets arrays from UserTable and UserTableDeletes of any
    /// element type serve as the trigger. table is taken by ref but never written, and its contents
    /// are never read.
    /// </summary>
    private void update<T,P>(ref T[] array,ref UserTableContainer container,ref P[] table,ref System.Collections.Generic.Dictionary<int,T> dict){
        // Null means the payload carried nothing for this table, so the existing array is kept,
        // even when that array is itself null. An empty but non-null array still counts as present
        // and forces a rebuild.
        if(table!=null){
            // Replaces the whole array instead of patching entries, so other code that kept a
            // reference to the previous array still sees the old contents. The dictionary is
            // passed by ref, which lets convert reassign the container's field as well as read it.
            array=container.convert(ref dict);
        }
    }
}
}
