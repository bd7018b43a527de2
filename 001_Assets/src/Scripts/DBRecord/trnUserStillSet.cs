/*
 * Still set for one party. Ten slots numbered 0 to 9 hold still ids as separate fields, the same
 * layout as in trnUserMultiDungeonChara, so each slot must be addressed by name.
 */
namespace DBRecord
{
    public class trnUserStillSet
    {
		public int id;
		public int player_data_id;
		public int party_id;
		public int trn_user_still_id0;
		public int trn_user_still_id1;
		public int trn_user_still_id2;
		public int trn_user_still_id3;
		public int trn_user_still_id4;
		public int trn_user_still_id5;
		public int trn_user_still_id6;
		public int trn_user_still_id7;
		public int trn_user_still_id8;
		public int trn_user_still_id9;
		public string created;
		public string modified;
    }
}
