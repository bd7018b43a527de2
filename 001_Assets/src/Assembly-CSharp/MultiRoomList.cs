/*
 * Pairs an error code with a list of room records; in a default struct RoomList is null.
 */
using System.Collections.Generic;

using LitJson;

namespace DBRecord
{
	public struct MultiRoomList
	{
		public int ErrorCode;
		public List<MultiRoomData> RoomList;
		
	}
}
