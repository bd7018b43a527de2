/*
 * Keeps an in-memory copy of forty-two record tables, one dictionary per table, each keyed by the
 * record's public int id field, and applies partial change sets to them. update takes a UserTable
 * whose per-table arrays carry new or changed records and upserts them by id. delete takes a
 * UserTableDeletes whose per-table int arrays list the ids to drop. A table left null in either
 * payload is skipped, so its dictionary keeps what it had. convert turns any one dictionary back
 * into an array, and the [Serializable] classes at the end define the record shapes whose id field
 * the reflection lookup reads.
 */
namespace DBRecord
{
    using System;
    using System.Reflection;
    using System.Collections.Generic;

    /// <summary>
    /// Every field starts as an empty dictionary, so update, delete and convert find a dictionary
    /// to work on unless a caller assigns null to a field. Callers read and change the public
    /// fields directly, and the class takes no locks around them. Each field has exactly one
    /// matching line in update and one in delete, so a new table needs a field here, a line in both
    /// methods and an array in UserTableDeletes.
    /// </summary>
    public class UserTableContainer
    {
        /// <summary>
        /// The key is the id read by updateContainer when the record was stored. Changing id on a
        /// stored object later does not move the object to a new key, so the key and the object's
        /// id can then disagree.
        /// </summary>
        public Dictionary<int, trnUserAbility>              trn_user_ability                = new Dictionary<int, trnUserAbility>();
        public Dictionary<int, trnUserAbilityExtra>         trn_user_ability_extra          = new Dictionary<int, trnUserAbilityExtra>();
        public Dictionary<int, trnUserChara>                trn_user_chara                  = new Dictionary<int, trnUserChara>();
        public Dictionary<int, trnUserCharge>               trn_user_charge                 = new Dictionary<int, trnUserCharge>();
        public Dictionary<int, trnUserCoach>                trn_user_coach                  = new Dictionary<int, trnUserCoach>();
        /// <summary>
        /// The dungeon tables have their own record types and dictionaries. A record with id 7 here
        /// and a record with id 7 in trn_user_chara are separate entries that never collide, and
        /// nothing in this class copies rows between the base and dungeon tables.
        /// </summary>
        public Dictionary<int, trnUserDungeon>              trn_user_dungeon                = new Dictionary<int, trnUserDungeon>();
        public Dictionary<int, trnUserDungeonAbility>       trn_user_dungeon_ability        = new Dictionary<int, trnUserDungeonAbility>();
        public Dictionary<int, trnUserDungeonAbilityExtra>  trn_user_dungeon_ability_extra  = new Dictionary<int, trnUserDungeonAbilityExtra>();
        public Dictionary<int, trnUserDungeonChara>         trn_user_dungeon_chara          = new Dictionary<int, trnUserDungeonChara>();
        public Dictionary<int, trnUserDungeonEquip>         trn_user_dungeon_equip          = new Dictionary<int, trnUserDungeonEquip>();
        public Dictionary<int, trnUserDungeonStill>         trn_user_dungeon_still          = new Dictionary<int, trnUserDungeonStill>();
        /// <summary>
        /// trnUserEquip and trnUserDungeonEquip declare the same fields but are distinct types, so
        /// each table keeps its own dictionary and the generic calls in update and delete cannot
        /// mix them up.
        /// </summary>
        public Dictionary<int, trnUserEquip>                trn_user_equip                  = new Dictionary<int, trnUserEquip>();
        public Dictionary<int, trnUserExchange>             trn_user_exchange               = new Dictionary<int, trnUserExchange>();
        public Dictionary<int, trnUserFriend>               trn_user_friend                 = new Dictionary<int, trnUserFriend>();
        public Dictionary<int, trnUserFureai>               trn_user_fureai                 = new Dictionary<int, trnUserFureai>();
        public Dictionary<int, trnUserGachaCount>           trn_user_gacha_count            = new Dictionary<int, trnUserGachaCount>();
        public Dictionary<int, trnUserGachaLimited>         trn_user_gacha_limited          = new Dictionary<int, trnUserGachaLimited>();
        public Dictionary<int, trnUserInformation>          trn_user_information            = new Dictionary<int, trnUserInformation>();
        public Dictionary<int, trnUserInvite>               trn_user_invite                 = new Dictionary<int, trnUserInvite>();
        public Dictionary<int, trnUserItem>                 trn_user_item                   = new Dictionary<int, trnUserItem>();
        public Dictionary<int, trnUserJob>                  trn_user_job                    = new Dictionary<int, trnUserJob>();
        public Dictionary<int, trnUserJobUnlock>            trn_user_job_unlock             = new Dictionary<int, trnUserJobUnlock>();
        public Dictionary<int, trnUserLatestDungeon>        trn_user_latest_dungeon         = new Dictionary<int, trnUserLatestDungeon>();
        public Dictionary<int, trnUserLoginBonus>           trn_user_login_bonus            = new Dictionary<int, trnUserLoginBonus>();
        public Dictionary<int, trnUserMission>              trn_user_mission                = new Dictionary<int, trnUserMission>();
        /// <summary>
        /// The multi-dungeon tables are updated and deleted the same way as every other table,
        /// always by id and only within their own dictionary.
        /// </summary>
        public Dictionary<int, trnUserMultiDungeonAbility>  trn_user_multi_dungeon_ability  = new Dictionary<int, trnUserMultiDungeonAbility>();
        public Dictionary<int, trnUserMultiDungeonAbilityExtra> trn_user_multi_dungeon_ability_extra    = new Dictionary<int, trnUserMultiDungeonAbilityExtra>();
        public Dictionary<int, trnUserMultiDungeonChara>    trn_user_multi_dungeon_chara   = new Dictionary<int, trnUserMultiDungeonChara>();
        public Dictionary<int, trnUserMultiDungeonEquip>    trn_user_multi_dungeon_equip   = new Dictionary<int, trnUserMultiDungeonEquip>();
        public Dictionary<int, trnUserMultiDungeonStill>    trn_user_multi_dungeon_still   = new Dictionary<int, trnUserMultiDungeonStill>();
        public Dictionary<int, trnUserNotice>               trn_user_notice                 = new Dictionary<int, trnUserNotice>();
        public Dictionary<int, trnUserParty>                trn_user_party                  = new Dictionary<int, trnUserParty>();
        /// <summary>
        /// The player table is a dictionary like the rest, even when a payload carries a single
        /// row, so readers look the row up by its id or enumerate Values.
        /// </summary>
        public Dictionary<int, trnUserPlayer>               trn_user_player                 = new Dictionary<int, trnUserPlayer>();
        public Dictionary<int, trnUserPresent>              trn_user_present                = new Dictionary<int, trnUserPresent>();
        public Dictionary<int, trnUserRecord>               trn_user_record                 = new Dictionary<int, trnUserRecord>();
        public Dictionary<int, trnUserResponse>             trn_user_response               = new Dictionary<int, trnUserResponse>();
        public Dictionary<int, trnUserRoom>                 trn_user_room                   = new Dictionary<int, trnUserRoom>();
        public Dictionary<int, trnUserSerial>               trn_user_serial                 = new Dictionary<int, trnUserSerial>();
        public Dictionary<int, trnUserStill>                trn_user_still                  = new Dictionary<int, trnUserStill>();
        public Dictionary<int, trnUserStillSet>             trn_user_still_set              = new Dictionary<int, trnUserStillSet>();
        public Dictionary<int, trnUserTreasureBox>          trn_user_treasure_box           = new Dictionary<int, trnUserTreasureBox>();
        public Dictionary<int, trnUserWorld>                trn_user_world                  = new Dictionary<int, trnUserWorld>();

        /// <summary>
        /// ユーザーテーブルを更新
        /// </summary>
        public void update(UserTable table)
        {
            // The null check lets a partial payload touch only the tables it names. An empty array
            // changes nothing either, because the upsert loop then runs zero times. Example:
            // trn_user_ability holds ids 1 and 2, and the array holds a new id 2 record and an id
            // 3 record. Afterwards id 1 is unchanged, id 2 is replaced and id 3 is added. Ids
            // missing from the array are never removed here; only delete removes them.
            if(table.trn_user_ability != null)                    { this.updateContainer<trnUserAbility>(                  ref table.trn_user_ability,                  ref trn_user_ability             ); }
            if(table.trn_user_ability_extra != null)              { this.updateContainer<trnUserAbilityExtra>(             ref table.trn_user_ability_extra,            ref trn_user_ability_extra       ); }
            if(table.trn_user_chara != null)                      { this.updateContainer<trnUserChara>(                    ref table.trn_user_chara,                    ref trn_user_chara               ); }
            if(table.trn_user_charge != null)                     { this.updateContainer<trnUserCharge>(                   ref table.trn_user_charge,                   ref trn_user_charge              ); }
            if(table.trn_user_coach != null)                      { this.updateContainer<trnUserCoach>(                    ref table.trn_user_coach,                    ref trn_user_coach               ); }
            // The order of these calls does not change the result, since each call reads one array
            // and writes only the dictionary of the same name.
            if(table.trn_user_dungeon != null)                    { this.updateContainer<trnUserDungeon>(                  ref table.trn_user_dungeon,                  ref trn_user_dungeon             ); }
            if(table.trn_user_dungeon_ability != null)            { this.updateContainer<trnUserDungeonAbility>(           ref table.trn_user_dungeon_ability,          ref trn_user_dungeon_ability     ); }
            if(table.trn_user_dungeon_ability_extra != null)      { this.updateContainer<trnUserDungeonAbilityExtra>(      ref table.trn_user_dungeon_ability_extra,    ref trn_user_dungeon_ability_extra ); }
            if(table.trn_user_dungeon_chara != null)              { this.updateContainer<trnUserDungeonChara>(             ref table.trn_user_dungeon_chara,            ref trn_user_dungeon_chara       ); }
            if(table.trn_user_dungeon_equip != null)              { this.updateContainer<trnUserDungeonEquip>(             ref table.trn_user_dungeon_equip,            ref trn_user_dungeon_equip       ); }
            if(table.trn_user_dungeon_still != null)              { this.updateContainer<trnUserDungeonStill>(             ref table.trn_user_dungeon_still,            ref trn_user_dungeon_still       ); }
            if(table.trn_user_equip != null)                      { this.updateContainer<trnUserEquip>(                    ref table.trn_user_equip,                    ref trn_user_equip               ); }
            if(table.trn_user_exchange != null)                   { this.updateContainer<trnUserExchange>(                 ref table.trn_user_exchange,                 ref trn_user_exchange            ); }
            if(table.trn_user_friend != null)                     { this.updateContainer<trnUserFriend>(                   ref table.trn_user_friend,                   ref trn_user_friend              ); }
            if(table.trn_user_fureai != null)                     { this.updateContainer<trnUserFureai>(                   ref table.trn_user_fureai,                   ref trn_user_fureai              ); }
            if(table.trn_user_gacha_count != null)                { this.updateContainer<trnUserGachaCount>(               ref table.trn_user_gacha_count,              ref trn_user_gacha_count         ); }
            if(table.trn_user_gacha_limited != null)              { this.updateContainer<trnUserGachaLimited>(             ref table.trn_user_gacha_limited,            ref trn_user_gacha_limited       ); }
            if(table.trn_user_information != null)                { this.updateContainer<trnUserInformation>(              ref table.trn_user_information,              ref trn_user_information         ); }
            if(table.trn_user_invite != null)                     { this.updateContainer<trnUserInvite>(                   ref table.trn_user_invite,                   ref trn_user_invite              ); }
            if(table.trn_user_item != null)                       { this.updateContainer<trnUserItem>(                     ref table.trn_user_item,                     ref trn_user_item                ); }
            if(table.trn_user_job != null)                        { this.updateContainer<trnUserJob>(                      ref table.trn_user_job,                      ref trn_user_job                 ); }
            if(table.trn_user_job_unlock != null)                 { this.updateContainer<trnUserJobUnlock>(                ref table.trn_user_job_unlock,               ref trn_user_job_unlock          ); }
            if(table.trn_user_latest_dungeon != null)             { this.updateContainer<trnUserLatestDungeon>(            ref table.trn_user_latest_dungeon,           ref trn_user_latest_dungeon      ); }
            if(table.trn_user_login_bonus != null)                { this.updateContainer<trnUserLoginBonus>(               ref table.trn_user_login_bonus,              ref trn_user_login_bonus         ); }
            if(table.trn_user_mission != null)                    { this.updateContainer<trnUserMission>(                  ref table.trn_user_mission,                  ref trn_user_mission             ); }
            if(table.trn_user_multi_dungeon_ability != null)      { this.updateContainer<trnUserMultiDungeonAbility>(      ref table.trn_user_multi_dungeon_ability,     ref trn_user_multi_dungeon_ability ); }
            if(table.trn_user_multi_dungeon_ability_extra != null) { this.updateContainer<trnUserMultiDungeonAbilityExtra>( ref table.trn_user_multi_dungeon_ability_extra, ref trn_user_multi_dungeon_ability_extra ); }
            if(table.trn_user_multi_dungeon_chara != null)        { this.updateContainer<trnUserMultiDungeonChara>(        ref table.trn_user_multi_dungeon_chara,      ref trn_user_multi_dungeon_chara ); }
            if(table.trn_user_multi_dungeon_equip != null)        { this.updateContainer<trnUserMultiDungeonEquip>(        ref table.trn_user_multi_dungeon_equip,      ref trn_user_multi_dungeon_equip ); }
            if(table.trn_user_multi_dungeon_still != null)        { this.updateContainer<trnUserMultiDungeonStill>(        ref table.trn_user_multi_dungeon_still,      ref trn_user_multi_dungeon_still ); }
            if(table.trn_user_notice != null)                     { this.updateContainer<trnUserNotice>(                   ref table.trn_user_notice,                   ref trn_user_notice              ); }
            if(table.trn_user_party != null)                      { this.updateContainer<trnUserParty>(                    ref table.trn_user_party,                    ref trn_user_party               ); }
            if(table.trn_user_player != null)                     { this.updateContainer<trnUserPlayer>(                   ref table.trn_user_player,                   ref trn_user_player              ); }
            if(table.trn_user_present != null)                    { this.updateContainer<trnUserPresent>(                  ref table.trn_user_present,                  ref trn_user_present             ); }
            if(table.trn_user_record != null)                     { this.updateContainer<trnUserRecord>(                   ref table.trn_user_record,                   ref trn_user_record              ); }
            if(table.trn_user_response != null)                   { this.updateContainer<trnUserResponse>(                 ref table.trn_user_response,                 ref trn_user_response            ); }
            if(table.trn_user_room != null)                       { this.updateContainer<trnUserRoom>(                     ref table.trn_user_room,                     ref trn_user_room                ); }
            if(table.trn_user_serial != null)                     { this.updateContainer<trnUserSerial>(                   ref table.trn_user_serial,                   ref trn_user_serial              ); }
            if(table.trn_user_still != null)                      { this.updateContainer<trnUserStill>(                    ref table.trn_user_still,                    ref trn_user_still               ); }
            if(table.trn_user_still_set != null)                  { this.updateContainer<trnUserStillSet>(                 ref table.trn_user_still_set,                ref trn_user_still_set           ); }
            if(table.trn_user_treasure_box != null)               { this.updateContainer<trnUserTreasureBox>(              ref table.trn_user_treasure_box,             ref trn_user_treasure_box        ); }
            // If one array holds the same id twice, the later element is the one kept, because the
            // indexer assignment in updateContainer overwrites the earlier one.
            if(table.trn_user_world != null)                      { this.updateContainer<trnUserWorld>(                    ref table.trn_user_world,                    ref trn_user_world               ); }
        }

        /// <summary>
        /// テーブルを削除
        /// </summary>
        public void delete(UserTableDeletes table)
        {
            // Each int array lists record ids, not positions, and null skips the table. The order
            // of update and delete matters when both name the same id. Update of id 5 followed by
            // delete of 5 leaves it absent; delete of 5 followed by update leaves the new record
            // present.
            if(table.trn_user_ability != null)                    { this.deleteContainer<trnUserAbility>(                  ref table.trn_user_ability,                  ref trn_user_ability             ); }
            if(table.trn_user_ability_extra != null)              { this.deleteContainer<trnUserAbilityExtra>(             ref table.trn_user_ability_extra,            ref trn_user_ability_extra       ); }
            if(table.trn_user_chara != null)                      { this.deleteContainer<trnUserChara>(                    ref table.trn_user_chara,                    ref trn_user_chara               ); }
            if(table.trn_user_charge != null)                     { this.deleteContainer<trnUserCharge>(                   ref table.trn_user_charge,                   ref trn_user_charge              ); }
            if(table.trn_user_coach != null)                      { this.deleteContainer<trnUserCoach>(                    ref table.trn_user_coach,                    ref trn_user_coach               ); }
            if(table.trn_user_dungeon != null)                    { this.deleteContainer<trnUserDungeon>(                  ref table.trn_user_dungeon,                  ref trn_user_dungeon             ); }
            if(table.trn_user_dungeon_ability != null)            { this.deleteContainer<trnUserDungeonAbility>(           ref table.trn_user_dungeon_ability,          ref trn_user_dungeon_ability     ); }
            if(table.trn_user_dungeon_ability_extra != null)      { this.deleteContainer<trnUserDungeonAbilityExtra>(      ref table.trn_user_dungeon_ability_extra,    ref trn_user_dungeon_ability_extra ); }
            if(table.trn_user_dungeon_chara != null)              { this.deleteContainer<trnUserDungeonChara>(             ref table.trn_user_dungeon_chara,            ref trn_user_dungeon_chara       ); }
            if(table.trn_user_dungeon_equip != null)              { this.deleteContainer<trnUserDungeonEquip>(             ref table.trn_user_dungeon_equip,            ref trn_user_dungeon_equip       ); }
            if(table.trn_user_dungeon_still != null)              { this.deleteContainer<trnUserDungeonStill>(             ref table.trn_user_dungeon_still,            ref trn_user_dungeon_still       ); }
            if(table.trn_user_equip != null)                      { this.deleteContainer<trnUserEquip>(                    ref table.trn_user_equip,                    ref trn_user_equip               ); }
            if(table.trn_user_exchange != null)                   { this.deleteContainer<trnUserExchange>(                 ref table.trn_user_exchange,                 ref trn_user_exchange            ); }
            if(table.trn_user_friend != null)                     { this.deleteContainer<trnUserFriend>(                   ref table.trn_user_friend,                   ref trn_user_friend              ); }
            if(table.trn_user_fureai != null)                     { this.deleteContainer<trnUserFureai>(                   ref table.trn_user_fureai,                   ref trn_user_fureai              ); }
            if(table.trn_user_gacha_count != null)                { this.deleteContainer<trnUserGachaCount>(               ref table.trn_user_gacha_count,              ref trn_user_gacha_count         ); }
            if(table.trn_user_gacha_limited != null)              { this.deleteContainer<trnUserGachaLimited>(             ref table.trn_user_gacha_limited,            ref trn_user_gacha_limited       ); }
            if(table.trn_user_information != null)                { this.deleteContainer<trnUserInformation>(              ref table.trn_user_information,              ref trn_user_information         ); }
            if(table.trn_user_invite != null)                     { this.deleteContainer<trnUserInvite>(                   ref table.trn_user_invite,                   ref trn_user_invite              ); }
            if(table.trn_user_item != null)                       { this.deleteContainer<trnUserItem>(                     ref table.trn_user_item,                     ref trn_user_item                ); }
            if(table.trn_user_job != null)                        { this.deleteContainer<trnUserJob>(                      ref table.trn_user_job,                      ref trn_user_job                 ); }
            if(table.trn_user_job_unlock != null)                 { this.deleteContainer<trnUserJobUnlock>(                ref table.trn_user_job_unlock,               ref trn_user_job_unlock          ); }
            if(table.trn_user_latest_dungeon != null)             { this.deleteContainer<trnUserLatestDungeon>(            ref table.trn_user_latest_dungeon,           ref trn_user_latest_dungeon      ); }
            if(table.trn_user_login_bonus != null)                { this.deleteContainer<trnUserLoginBonus>(               ref table.trn_user_login_bonus,              ref trn_user_login_bonus         ); }
            if(table.trn_user_mission != null)                    { this.deleteContainer<trnUserMission>(                  ref table.trn_user_mission,                  ref trn_user_mission             ); }
            // Ids are removed only from the dictionary named on each line. A matching id in
            // trn_user_dungeon_ability or trn_user_ability is left alone, and rows in other tables
            // that refer to a removed row are not touched.
            if(table.trn_user_multi_dungeon_ability != null)      { this.deleteContainer<trnUserMultiDungeonAbility>(      ref table.trn_user_multi_dungeon_ability,     ref trn_user_multi_dungeon_ability ); }
            if(table.trn_user_multi_dungeon_ability_extra != null) { this.deleteContainer<trnUserMultiDungeonAbilityExtra>( ref table.trn_user_multi_dungeon_ability_extra, ref trn_user_multi_dungeon_ability_extra ); }
            if(table.trn_user_multi_dungeon_chara != null)        { this.deleteContainer<trnUserMultiDungeonChara>(        ref table.trn_user_multi_dungeon_chara,      ref trn_user_multi_dungeon_chara ); }
            if(table.trn_user_multi_dungeon_equip != null)        { this.deleteContainer<trnUserMultiDungeonEquip>(        ref table.trn_user_multi_dungeon_equip,      ref trn_user_multi_dungeon_equip ); }
            if(table.trn_user_multi_dungeon_still != null)        { this.deleteContainer<trnUserMultiDungeonStill>(        ref table.trn_user_multi_dungeon_still,      ref trn_user_multi_dungeon_still ); }
            if(table.trn_user_notice != null)                     { this.deleteContainer<trnUserNotice>(                   ref table.trn_user_notice,                   ref trn_user_notice              ); }
            if(table.trn_user_party != null)                      { this.deleteContainer<trnUserParty>(                    ref table.trn_user_party,                    ref trn_user_party               ); }
            if(table.trn_user_player != null)                     { this.deleteContainer<trnUserPlayer>(                   ref table.trn_user_player,                   ref trn_user_player              ); }
            if(table.trn_user_present != null)                    { this.deleteContainer<trnUserPresent>(                  ref table.trn_user_present,                  ref trn_user_present             ); }
            if(table.trn_user_record != null)                     { this.deleteContainer<trnUserRecord>(                   ref table.trn_user_record,                   ref trn_user_record              ); }
            if(table.trn_user_response != null)                   { this.deleteContainer<trnUserResponse>(                 ref table.trn_user_response,                 ref trn_user_response            ); }
            if(table.trn_user_room != null)                       { this.deleteContainer<trnUserRoom>(                     ref table.trn_user_room,                     ref trn_user_room                ); }
            if(table.trn_user_serial != null)                     { this.deleteContainer<trnUserSerial>(                   ref table.trn_user_serial,                   ref trn_user_serial              ); }
            if(table.trn_user_still != null)                      { this.deleteContainer<trnUserStill>(                    ref table.trn_user_still,                    ref trn_user_still               ); }
            if(table.trn_user_still_set != null)                  { this.deleteContainer<trnUserStillSet>(                 ref table.trn_user_still_set,                ref trn_user_still_set           ); }
            if(table.trn_user_treasure_box != null)               { this.deleteContainer<trnUserTreasureBox>(              ref table.trn_user_treasure_box,             ref trn_user_treasure_box        ); }
            // Ids not present in the dictionary are ignored, so replaying the same delete payload
            // twice leaves the same result as applying it once.
            if(table.trn_user_world != null)                      { this.deleteContainer<trnUserWorld>(                    ref table.trn_user_world,                    ref trn_user_world               ); }
        }

        /// <summary>
        /// 配列に変換
        /// </summary>
        public T[] convert<T>(ref Dictionary<int, T> dict)
        {
            // The array is sized from Count so that CopyTo fills it exactly. An empty dictionary
            // gives a zero-length array, and a null dict throws as soon as Count is read. dict is
            // taken by ref but is only read, never reassigned.
            T[] list = new T[dict.Count];
            // Element order follows the dictionary's enumeration of Values, which is not sorted by
            // id, so a caller that needs id order must sort the result. For the record classes,
            // the array holds the same objects as the dictionary, so changing an element's fields
            // changes the stored record.
            dict.Values.CopyTo(list, 0);
            // The array fixes which records it holds at the moment of the call. Later update or
            // delete calls neither add to nor remove from an array that was already returned.
            return list;
        }

        /// <summary>
        /// コンテナをクリアして入れ直し
        /// </summary>
        private void cleanUpdateContainer<T>( ref T[] list, ref Dictionary<int, T> dict )
        {
            // Clearing first makes the dictionary end up holding exactly the ids in list, unlike
            // updateContainer, which keeps ids absent from the array. Example: dict holds 1 and 2
            // and list holds records with ids 2 and 3, so the result holds 2 and 3. If list is
            // null, the foreach throws after Clear has already emptied the dictionary.
            dict.Clear();
            Type   type  = typeof(T);
            // GetField with only a name finds a public field. Every record class shown declares
            // public int id, so the lookup succeeds for them. For a type without such a field, id
            // would be null and the first GetValue call would throw.
            FieldInfo id = type.GetField("id");
            foreach( T t in list ) {
                // GetValue returns the field value boxed as object. The (int) cast unboxes it and
                // succeeds only when the field is declared int; a long or short id would throw
                // InvalidCastException.
                int key = (int)id.GetValue(t);
                // Indexer assignment inserts or overwrites, so a duplicate id in list keeps the
                // last element instead of throwing as Add would.
                dict[ key ] = t;
            }
        }

        /// <summary>
        /// コンテナを更新
        /// </summary>
        private void updateContainer<T>( ref T[] list, ref Dictionary<int, T> dict )
        {
            // The reflection lookup runs once per call rather than once per element; the loop then
            // reads id from each record. list and dict come by ref, but neither is reassigned:
            // list is only read, and dict is changed in place.
            Type   type  = typeof(T);
            FieldInfo id = type.GetField("id");
            // Nothing is cleared first, so this is an upsert: ids present in list are inserted or
            // replaced and all other entries stay. A null element in list would make GetValue
            // throw, because id is an instance field and needs an object to read from.
            foreach( T t in list ) {
                int key = (int)id.GetValue(t);
                // Replacement swaps in the new object as a whole, with no merging field by field.
                // Every field of the stored row, counts included, becomes whatever the payload
                // sent, and the old object itself is left unchanged for anyone still holding it.
                dict[ key ] = t;
            }
        }

        /// <summary>
        /// コンテナを削除
        /// </summary>
        private void deleteContainer<T>( ref int[] list, ref Dictionary<int, T> dict )
        {
            // Each value is used as a dictionary key, the same id that updateContainer read from
            // the record when it stored it.
            foreach( int index in list ) {
                // Remove returns false for a missing key instead of throwing, so ids that are
                // already gone or listed twice cause no error, and an empty array removes nothing.
                dict.Remove( index );
            }
        }
    }

    /// <summary>
    /// ユーザーテーブル削除用
    /// </summary>
    public class UserTableDeletes
    {
        /// <summary>
        /// Each field is an int array named to match one UserTableContainer field. delete removes
        /// those ids from the dictionary of the same name and skips any field left null. None of
        /// the arrays is created by default, so a fresh instance deletes nothing.
        /// </summary>
        public int[] trn_user_ability                     ; //  キャラの個性テーブル
        public int[] trn_user_ability_extra               ; //  キャラの個性（拡張）
        public int[] trn_user_chara                       ; //  キャラクターテーブル
        public int[] trn_user_charge                      ; //  課金管理テーブル
        public int[] trn_user_coach                       ; //  監督生の能力テーブル
        public int[] trn_user_dungeon                     ; //  ダンジョンのクリア状況テーブル
        public int[] trn_user_dungeon_ability             ; //  ダンジョンのキャラの個性テーブル
        public int[] trn_user_dungeon_ability_extra       ; //  ダンジョンのキャラの個性（拡張）
        public int[] trn_user_dungeon_chara               ; //  ダンジョンのキャラクターテーブル
        public int[] trn_user_dungeon_equip               ; //  ダンジョンの装備テーブル
        public int[] trn_user_dungeon_still               ; //  ダンジョンの所持スチルテーブル
        public int[] trn_user_equip                       ; //  装備テーブル
        public int[] trn_user_exchange                    ; //  交換所テーブル
        public int[] trn_user_friend                      ; //  フレンドテーブル
        public int[] trn_user_fureai                      ; //  おしゃべりレベルテーブル
        public int[] trn_user_gacha_count                 ; //  ガチャ回数テーブル
        public int[] trn_user_gacha_limited               ; //  全員ガチャ
        public int[] trn_user_information                 ; //  お知らせテーブル
        public int[] trn_user_invite                      ; //  招待済ユーザーテーブル
        public int[] trn_user_item                        ; //  アイテムテーブル
        public int[] trn_user_job                         ; //  職レベルテーブル
        public int[] trn_user_job_unlock                  ; //  職解放状況テーブル
        public int[] trn_user_latest_dungeon              ; //  最新の挑戦中ダンジョンテーブル
        public int[] trn_user_login_bonus                 ; //  ログインボーナスの表示済テーブル
        public int[] trn_user_mission                     ; //  ミッションテーブル
        public int[] trn_user_multi_dungeon_ability       ; //  マルチダンジョンのキャラの個性テーブル
        public int[] trn_user_multi_dungeon_ability_extra ; //  マルチダンジョンのキャラの個性（拡張）
        public int[] trn_user_multi_dungeon_chara         ; //  マルチダンジョンのキャラクターテーブル
        public int[] trn_user_multi_dungeon_equip         ; //  マルチダンジョンの装備テーブル
        public int[] trn_user_multi_dungeon_still         ; //  マルチダンジョンの所持スチルテーブル
        public int[] trn_user_notice                      ; //  公告テーブル
        public int[] trn_user_party                       ; //  編成テーブル
        /// <summary>
        /// Removing ids from this table works like any other: delete does not cascade to rows in
        /// other tables that carry the same player_data_id.
        /// </summary>
        public int[] trn_user_player                      ; //  ユーザーテーブル
        public int[] trn_user_present                     ; //  プレゼントテーブル
        public int[] trn_user_record                      ; //  冒険中の出来事テーブル
        public int[] trn_user_response                    ; //  直近のAPIレスポンステーブル
        public int[] trn_user_room                        ; //  スタートのルームテーブル
        public int[] trn_user_serial                      ; //  serial ID
        public int[] trn_user_still                       ; //  スチルテーブル
        public int[] trn_user_still_set                   ; //  スチル編成テーブル
        public int[] trn_user_treasure_box                ; //  宝箱テーブル
        /// <summary>
        /// The last array mirrors the last container field, keeping the two lists one for one,
        /// which delete relies on line by line.
        /// </summary>
        public int[] trn_user_world                       ; //  世界ビジュアルテーブル
    }

    /// <summary>
    /// Serializable marks the class as a plain bag of public fields that can be serialized.
    /// updateContainer reads its public id to key it in trn_user_ability. created and modified are
    /// kept as strings, and nothing in this file parses them.
    /// </summary>
    [Serializable]
    public class trnUserAbility
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mst_chara_id              ; //  マスキャラID
        public int        mst_ability_rank_id       ; //  マス個性ランクID
        public int        random_value              ; //  乱数値（ハッシュ用）
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Carries two ability ids as plain ints. The container never checks them against
    /// trn_user_ability, so deleting an ability row can leave these fields holding an id that is no
    /// longer in that dictionary.
    /// </summary>
    [Serializable]
    public class trnUserAbilityExtra
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mst_chara_id              ; //  マスターのキャラID
        public int        mst_job_id                ; //  マスターの職業ID
        public int        trn_user_ability_id       ; //  キャラ特性1番前側
        public int        trn_user_ability_id2      ; //  キャラ特性2番id
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Stats such as hp, attack, defense, speed and search are plain ints with no range checks
    /// here. multi_quest_flg is an int rather than a bool, and explore_search is a separate field
    /// from search, so updating one leaves the other as sent.
    /// </summary>
    [Serializable]
    public class trnUserChara
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        chara_info_id             ; //  マスキャラID
        public int        job_info_id               ; //  職業ID
        public int        multi_quest_flg           ; //  マルチクエ受注時はtrue
        public int        chara_level               ; //  キャラレベル
        public int        chara_exp                 ; //  キャラ経験値
        public int        hp                        ; //  HP
        public int        attack                    ; //  攻撃力
        public int        defense                   ; //  守備力
        public int        speed                     ; //  素早さ
        public int        search                    ; //  探索力
        public int        explore_search            ; // 冒険時の探索力
        public int        random_value              ; // 乱数値
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// The product appears both as the int mst_product_id and as the string product_id. order_id is
    /// a string, the amounts are ints, and the two datetimes are strings like created and modified;
    /// none of them is validated or cross-checked here.
    /// </summary>
    [Serializable]
    public class trnUserCharge
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        device_type               ; //  デバイスタイプ
        public int        mst_product_id            ; //  プロダクトID
        public string     order_id                  ;
        public string     product_id                ;
        public int        price                     ; //  商品金額
        public int        charge_gem                ; //  チャージ
        public int        free_gem                  ; //  フリー
        public string     original_datetime         ; //  元の日時
        public string     charge_datetime           ; //  チャージ日時
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Holds twelve int bonuses, one for each pairing of the four stats (attack, defense, speed,
    /// search) with the three sources (chara job, equip, still). Nothing here sums or derives them;
    /// they arrive as sent and are replaced whole on update.
    /// </summary>
    [Serializable]
    public class trnUserCoach
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        chara_job_attack          ; //  キャラ生得職業切替 攻撃
        public int        chara_job_defense         ; //  キャラ生得職業切替 守備
        public int        chara_job_speed           ; //  キャラ生得職業切替 素早さ
        public int        chara_job_search          ; //  キャラ生得職業切替 探索
        public int        equip_attack              ; //  装備 攻撃
        public int        equip_defense             ; //  装備 守備
        public int        equip_speed               ; //  装備 素早さ
        public int        equip_search              ; //  装備 探索
        public int        still_attack              ; //  スチル 攻撃
        public int        still_defense             ; //  スチル 守備
        public int        still_speed               ; //  スチル 素早さ
        public int        still_search              ; //  スチル 探索
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// The flag fields are ints, not bools. clear_time and try_count are ints too, and
    /// last_start_datetime is a string. The id used as the dictionary key is separate from
    /// dungeon_info_id, so two rows can share a dungeon_info_id under different ids.
    /// </summary>
    [Serializable]
    public class trnUserDungeon
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        dungeon_info_id           ; //  マスダンジョンID
        public int        challenge_flg             ; //  挑戦確認フラグ
        public int        unlock_flg                ; //  アンロック確認ﾌﾗｸﾞ
        public int        clear_flg                 ; //  クリア
        public int        clear_rank                ; //  クリアランク
        public int        clear_time                ; //  クリア時間
        public int        try_count                 ; //  トライ回数
        public int        random_value              ; //  乱数値（ハッシュ用）
        public string     last_start_datetime       ; //  最終開始日時
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Has the same fields as trnUserAbility except random_value. It is a separate type, so its
    /// rows go only to trn_user_dungeon_ability and are deleted only from there.
    /// </summary>
    [Serializable]
    public class trnUserDungeonAbility
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mst_chara_id              ; //  マスキャラID
        public int        mst_ability_rank_id       ; //  マス個性ランクID
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Has the same fields as trnUserAbilityExtra, kept as its own type so its rows stay in
    /// trn_user_dungeon_ability_extra.
    /// </summary>
    [Serializable]
    public class trnUserDungeonAbilityExtra
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mst_chara_id              ; //  マスターのキャラID
        public int        mst_job_id                ; //  マスターの職業ID
        public int        trn_user_ability_id       ; //  キャラ特性1番前側
        public int        trn_user_ability_id2      ; //  キャラ特性2番id
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Adds chara_data_id, job_level and the fureai fields to the shape of trnUserChara, so one row
    /// carries both stats and chat progress. id is the dictionary key; chara_data_id is a separate
    /// int that the container never looks up.
    /// </summary>
    [Serializable]
    public class trnUserDungeonChara
    {
        public int        id                        ; //  ID
        public int        chara_data_id             ; //  トランザキャラID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        chara_info_id             ; //  マスキャラID
        public int        job_info_id               ; //  職業ID
        public int        multi_quest_flg           ; //  マルチクエ受注時true
        public int        chara_level               ; //  キャラレベル
        public int        job_level                 ; //  職レベル
        public int        chara_exp                 ; //  キャラ経験値
        public int        hp                        ; //  HP
        public int        attack                    ; //  攻撃
        public int        defense                   ; //  守備
        public int        speed                     ; //  素早さ
        public int        search                    ; //  探索
        public int        explore_search            ; // 冒険時の探索力
        public int        fureai_level              ; //  おしゃべりレベル
        public int        fureai_exp                ; //  おしゃべり経験値
        public string     fureai_date               ; //  おしゃべり最終日
        public string     dont_fureai_date          ; //  あまりおしゃべりしてない日付
        public int        fureai_touch_num          ; //  なでた回数
        public int        random_value              ; //  乱数値（ハッシュ用）
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Has the same fields as trnUserEquip but is a separate type, so the two tables never share a
    /// dictionary even when their ids overlap.
    /// </summary>
    [Serializable]
    public class trnUserDungeonEquip
    {
        public int        id                        ; //  ユーザ別装備ID
        public int        player_data_id            ; //  所有しているユーザのID
        /// <summary>
        /// As a non-nullable int, this field can show a free slot only as 0, never as null.
        /// </summary>
        public int        use_chara_data_id         ; //  使用しているキャラのID、装備してない場合はnullか0
        public int        use_job_data_id           ; //  使用している職のID
        public int        skill_info_id             ; //  スキルマスタデータID
        public int        equip_info_id             ; //  装備マスタID
        /// <summary>
        /// equipment_type is a string, so any code that reads it compares text rather than an enum
        /// value.
        /// </summary>
        public string     equipment_type            ; //  武器=wpn 防具=prt
        public string     image_id                  ; //  マスタのimage_id
        public int        rarity                    ; //  最大
        public int        equipment_lv              ; //  装備レベル
        public int        limit_num                 ; //  限界突破回数
        public int        attack                    ; //  攻撃倍率マスタ値
        public int        defense                   ; //  防御倍率マスタ値
        public int        speed                     ; //  攻撃速度マスタ値
        public int        search                    ; //  探索能力マスタ値
        public int        random_value              ; //  乱数
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// number and limit_num are ints and horo_flg is an int flag; the container only stores and
    /// replaces the row by id.
    /// </summary>
    [Serializable]
    public class trnUserDungeonStill
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mst_still_id              ; //  マスタースチルID
        public int        number                    ; //  枚数
        public int        horo_flg                  ; //  ほろフラグ
        public int        limit_num                 ; //  限界突破回数
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Same shape as trnUserDungeonEquip. Equipment rows are keyed by id, so several rows with the
    /// same equip_info_id can sit side by side.
    /// </summary>
    [Serializable]
    public class trnUserEquip
    {
        public int        id                        ; //  ユーザ別装備ID
        public int        player_data_id            ; //  所有しているユーザのID
        public int        use_chara_data_id         ; //  使用しているキャラのID、装備してない場合はnullか0
        public int        use_job_data_id           ; //  使用している職のID
        public int        skill_info_id             ; //  スキルマスタデータID
        public int        equip_info_id             ; //  装備マスタID
        public string     equipment_type            ; //  武器=wpn 防具=prt
        public string     image_id                  ; //  マスタのimage_id
        public int        rarity                    ; //  最大
        public int        equipment_lv              ; //  装備レベル
        public int        limit_num                 ; //  限界突破回数
        public int        attack                    ; //  攻撃倍率マスタ値
        public int        defense                   ; //  防御倍率マスタ値
        public int        speed                     ; //  攻撃速度マスタ値
        public int        search                    ; //  探索能力マスタ値
        public int        random_value              ; //  乱数
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// count is replaced whole on update rather than increased here, so the stored value is always
    /// the one in the latest payload for this id.
    /// </summary>
    [Serializable]
    public class trnUserExchange
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mst_exchange_detail_id    ; //  マス交換所詳細ID
        public int        count                     ; //  交換回数
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// friend_id is an int reference to another player that is never resolved here, and status is
    /// an int that the container does not read.
    /// </summary>
    [Serializable]
    public class trnUserFriend
    {
        public int        id                        ; //  フレンドNO
        public int        player_data_id            ; //  プレイヤーデータID
        public int        friend_id                 ; //  フレンドユーザ
        public int        status                    ; //  申請状況(0:申請、1：承認)
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Chat progress is keyed by the row id, not by mst_chara_id, so the container does not stop
    /// two rows from naming the same character.
    /// </summary>
    [Serializable]
    public class trnUserFureai
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mst_chara_id              ; //  キャラID
        public int        mst_costume_id            ; //  コスチュームID
        public int        fureai_level              ; //  おしゃべりレベル
        public int        fureai_exp                ; //  おしゃべり経験値
        public string     fureai_date               ; //  おしゃべり最終日
        public int        fureai_touch_num          ; //  なでた回数
        public int        random_value              ; //  乱数値（ハッシュ用）
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// count and total_count are separate ints. Update replaces the whole record, so both come
    /// straight from the payload and are never incremented by this code.
    /// </summary>
    [Serializable]
    public class trnUserGachaCount
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mst_gacha_id              ; //  マスガチャID
        public int        count                     ; //  ガチャ回数
        public int        total_count               ; //  総ガチャ回数
        public string     last_execute_datetime     ; //  最終のガチャ日時
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// count is an int replaced whole on update. last_modified_datetime is a string in addition to
    /// modified.
    /// </summary>
    [Serializable]
    public class trnUserGachaLimited
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mst_gacha_limited_id      ; //  マス全員ガチャID
        public int        count                     ; //  所有数
        public string     last_modified_datetime    ; //  最終の全員ガチャ日時
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// new_flg is an int. Clearing it means sending a record with the same id through update, since
    /// nothing here edits fields in place.
    /// </summary>
    [Serializable]
    public class trnUserInformation
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mst_information_id        ; //  マスお知らせID
        public int        new_flg                   ; //  新着フラグ
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Carries two player ids. Deleting a player row does not touch invite rows that name it.
    /// </summary>
    [Serializable]
    public class trnUserInvite
    {
        public int        id                        ; //  ID
        public int        mst_campaign_id           ; //  マスキャンペーンID
        public int        player_data_id            ; //  紹介者のプレイヤーデータID
        public int        invite_player_data_id     ; //  被紹介者のプレイヤーデータID
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// num is replaced whole by update. A row whose num reaches 0 stays in trn_user_item until its
    /// id is listed in a delete payload.
    /// </summary>
    [Serializable]
    public class trnUserItem
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        item_info_id              ; //  マスアイテムID
        public int        num                       ; //  所有数
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// The weapon and armor fields are plain ints. Nothing keeps them in step with use_job_data_id
    /// or use_chara_data_id on trnUserEquip.
    /// </summary>
    [Serializable]
    public class trnUserJob
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        chara_data_id             ; //  キャラデータID
        public int        job_info_id               ; //  職業ID
        public int        job_level                 ; //  職レベル
        public int        equip_did_wpn             ; //  武器
        public int        equip_did_prt             ; //  防具
        public int        total_exp                 ; //  総経験値
        public int        random_value              ; //  乱数値（ハッシュ用）
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Holds only ids and timestamps; its presence or absence under an id is the only state the
    /// container tracks for it.
    /// </summary>
    [Serializable]
    public class trnUserJobUnlock
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        job_info_id               ; //  職業ID
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Mixes int counters, string times and one float. Each update replaces every field, so a
    /// payload that sends this row must carry all current values, not only the changed ones.
    /// </summary>
    [Serializable]
    public class trnUserLatestDungeon
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        leader_chara_data_id      ; //  リーダーのトランザキャラID
        public int        dungeon_data_id           ; //  マスダンジョンID
        public int        main_mst_still_id         ; //  メインのマスタースチルID
        public string     start_time                ; //  開始時間
        public string     end_time                  ; //  終了時間
        public int        quest_seed                ; //  クエスト乱数シード
        public int        quest_result              ; //  クエスト結果(0の場合、冒険終了)
        public int        total_exp                 ; //  累計EXP
        public int        total_gold                ; //  累計ゴールド
        public int        total_touch_point         ; //  累計タッチポイント
        public int        use_now_end               ; //  クエスト消費アイテムi:0の場合、終了時戦績一覧取得可能
        public int        use_exp_up                ; //  クエスト消費アイテムi:0の場合、おしゃべりEXPアップ消費中
        public int        use_rare_drop_up          ; //  クエスト消費アイテムi:0の場合、レアドロップ率アップ消費中
        public int        type                      ; //  クエストタイプ
        public int        enemy_id                  ; //  敵のマスタID
        public int        enemy_hp                  ; //  敵HP
        public int        action_count              ; //  アクション回数
        /// <summary>
        /// The only float field among the shown records, so it is not an exact integer total like
        /// total_exp or total_gold.
        /// </summary>
        public float      total_over_kill_damage    ; //  累計オーバーキルダメージ
        public string     continue_start_time       ; //  コンティニュー開始時間
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// Holds only a master reward id and timestamps. Rows are added or removed purely by update and
    /// delete through id.
    /// </summary>
    [Serializable]
    public class trnUserLoginBonus
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mst_login_reward_id       ; //  マスログインリワードID
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

    /// <summary>
    /// The four flags are ints, and update_datetime is a string kept apart from modified. value is
    /// a running total that comes from the payload, since update never adds to it here.
    /// </summary>
    [Serializable]
    public class trnUserMission
    {
        public int        id                        ; //  ID
        public int        player_data_id            ; //  プレイヤーデータID
        public int        mission_info_id           ; //  マスミッションID
        public int        value                     ; //  累計値
        public int        clear_flg                 ; //  クリアフラグ
        public string     update_datetime           ; //  最終更新日時
        public int        unlock_flg                ; //  アンロックフラグ
        public int        new_flg                   ; //  新着フラグ
        public int        accept_flg                ; //  受取フラグとカウント0でクリック済
        public string     created                   ; //  作成日時
        public string     modified                  ; //  更新日時
    }

}
