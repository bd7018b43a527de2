/*
 * Declares gacha reply shapes: GachaDetailParam nests rarity lists per gacha with id_list arrays,
 * and GachaExecuteResponseParam returns results as type, id and num.
 */
namespace DBRecord
{
	public class GachaDetailParam
	{
		public int ErrorCode;
		public GachaRarityList[] gacha_list;
	}
	public class GachaRarityList
	{
		public int gacha_id;
		public RarityList[] rarity_list;
	}
	public class RarityList
	{
		public string type;
		public int rarity;
		public int rate;
		public int rate2;
		public int rate3;
		public int[] id_list;
	}

	public class GachaResult
	{
		public string type;
		public int id;
		public int num;
	}

	public class GachaExecuteResponseParam
	{
		public GachaResult[] list;
		public int ErrorCode;
	}
}
