/*
 * Declares one response whose string-keyed dictionaries map to a character record or to arrays of
 * equipment, still and ability records, beside room_order ints and three member id fields.
 */
using System.Collections.Generic;

namespace DBRecord
{
	public class MultiQuestResponse
	{
		public int ErrorCode;
		public int latestDungeonDatasId;
		public Dictionary<string, int> room_order;
		public Dictionary<string, trnUserMultiDungeonChara> trn_user_multi_dungeon_chara;
		public Dictionary<string, trnUserMultiDungeonEquip[]> trn_user_multi_dungeon_equip;
		public Dictionary<string, trnUserMultiDungeonStill[]> trn_user_multi_dungeon_still;
		public Dictionary<string, trnUserMultiDungeonAbility[]> trn_user_multi_dungeon_ability;
		public Dictionary<string, trnUserMultiDungeonAbilityExtra[]> trn_user_multi_dungeon_ability_extra;
		public int member1_playerDataId;
		public int member2_playerDataId;
		public int member3_playerDataId;
	}
}
