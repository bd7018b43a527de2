/*
 * Singleton that holds the current multi room record and a breakup flag, which room screens set
 * and read. ParseJson replaces the record wholesale from a server room object.
 */
using DBRecord;
using LitJson;

public class RoomData : MonoSingleton<RoomData>
{
    private DBRecord.MultiRoomData data;

    /// <summary>
    /// Set by room screens when the room has ended or been left, and read through
    /// IsBeforeRoomBreakup.
    /// </summary>
    private bool roomBreakupFlg;

    public DBRecord.MultiRoomData GetData()
    {
        return this.data;
    }

    public void SetData(DBRecord.MultiRoomData data)
    {
        this.data = data;
    }

    public bool IsBeforeRoomBreakup()
    {
        return this.roomBreakupFlg;
    }

    public void SetRoomBreakupFlg(bool flg)
    {
        this.roomBreakupFlg = flg;
    }

    /// <summary>
    /// Keys are the KEY_JSON member names taken through ToString, so those names must match the
    /// JSON keys exactly; a missing numeric or text key fails here. The friend field is true only
    /// when its text is exactly "true".
    /// </summary>
    public void ParseJson(JsonData json)
    {
        DBRecord.MultiRoomData multiRoomData = new DBRecord.MultiRoomData();
        multiRoomData.room_data_id = int.Parse(json[RoomData.KEY_JSON.room_data_id.ToString()].ToString());
        multiRoomData.create_datetime = json[RoomData.KEY_JSON.create_datetime.ToString()].ToString();
        multiRoomData.dungeon_info_id = int.Parse(json[RoomData.KEY_JSON.dungeon_info_id.ToString()].ToString());
        multiRoomData.friend = ((!(json[RoomData.KEY_JSON.friend.ToString()].ToString() == "true")) ? false : true);
        multiRoomData.multi_quest_status = int.Parse(json[RoomData.KEY_JSON.multi_quest_status.ToString()].ToString());
        // A null member entry leaves that member at whatever default the new MultiRoomData gives
        // it.
        if (json[RoomData.KEY_JSON.member_1.ToString()] != null)
        {
            multiRoomData.member_1 = JsonMapper.ToObject<MultiMember>(json[RoomData.KEY_JSON.member_1.ToString()].ToJson());
        }
        if (json[RoomData.KEY_JSON.member_2.ToString()] != null)
        {
            multiRoomData.member_2 = JsonMapper.ToObject<MultiMember>(json[RoomData.KEY_JSON.member_2.ToString()].ToJson());
        }
        if (json[RoomData.KEY_JSON.member_3.ToString()] != null)
        {
            multiRoomData.member_3 = JsonMapper.ToObject<MultiMember>(json[RoomData.KEY_JSON.member_3.ToString()].ToJson());
        }
        // The record is swapped only after all fields parse, so a failing parse keeps the previous
        // data.
        this.data = multiRoomData;
    }

    /// <summary>
    /// Enum of JSON key names; only some of these are read in ParseJson.
    /// </summary>
    private enum KEY_JSON
    {
        RoomList,
        RoomData,
        room_data_id,
        create_datetime,
        dungeon_info_id,
        friend,
        multi_quest_status,
        member_1,
        member_2,
        member_3,
        player_data_id,
        name,
        player_rank,
        fame,
        chara_job_attack,
        chara_job_defense,
        chara_job_speed,
        chara_job_search,
        equip_attack,
        equip_defense,
        equip_speed,
        equip_search,
        still_attack,
        still_defense,
        still_speed,
        still_search,
        chara_info_id,
        job_info_id
    }
}
