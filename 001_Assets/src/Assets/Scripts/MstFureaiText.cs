/// <summary>
/// ふれあいのセリフ1件（mst_fureai_text から Live2DManager が作り、LAppModel に渡す）
/// </summary>
public class MstFureaiText
{
	public readonly int id;
	public readonly int chara_info_id;
	public readonly string type;		// 通常テキストor定時テキスト
	public readonly string region;		// 位置
	public readonly int level;			// ふれあいレベル
	public readonly string expression;	// 表情
	public readonly string text;
	public readonly string voice_id;
	public readonly int mst_costume_id;

	public MstFureaiText(int id, int chara_info_id, string type, string region, int level, string expression, string text, string voice_id, int mst_costume_id)
	{
		this.id = id;
		this.chara_info_id = chara_info_id;
		this.type = type;
		this.region = region;
		this.level = level;
		this.expression = expression;
		this.text = text;
		this.voice_id = voice_id;
		this.mst_costume_id = mst_costume_id;
	}
}
