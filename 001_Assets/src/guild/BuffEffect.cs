/// <summary>
/// Mutable buff record holding a rate, remaining time, source type and master id. Character stores
/// these and counts EffectTime down in UpdateBuff.
/// </summary>
public class BuffEffect
{

    public BuffEffect(float effectRate, int effectTime, StatusUtility.EffectType type, int mstId)
    {
        EffectRate = effectRate;
        EffectTime = effectTime;
        EffectType = type;
        MstId = mstId;
    }

    public StatusUtility.EffectType EffectType { get; set; }

    public int MstId { get; set; }

    public float EffectRate { get; set; }

    public int EffectTime { get; set; }

}
