/*
 * One room record: id, creation time as text, dungeon id, a friend flag, a status code and three
 * MultiMember slots held by value.
 */
using LitJson;

namespace DBRecord
{
	public struct MultiRoomData
	{
		public int room_data_id;

		public string create_datetime;

		public int dungeon_info_id;

		public bool friend;

		public int multi_quest_status;

		public MultiMember member_1;

		public MultiMember member_2;

		public MultiMember member_3;
	}
}
