namespace GameDataEnum
{
	/// <summary>
	/// 装備のカテゴリ（mst_equip_family.equip_category_id の値）
	/// </summary>
	public static class EquipCategoryEnum
	{
		// 武器
		public const int WEAPON = 1;
		// 防具
		public const int PROTECTOR = 2;
	}
}
