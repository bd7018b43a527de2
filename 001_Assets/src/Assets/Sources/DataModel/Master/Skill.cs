using System;

namespace QuaviRex.DataModel.Master
{
	/// <summary>
	/// スキルマスターデータ
	/// 探索では mst_skill をそのまま使う（StatusUtility.SkillEffectType）ので、項目は持たない
	/// </summary>
	[Serializable]
	public class Skill
	{
	}
}
