using System;

/// <summary>
/// 略してXorshift
/// XorshiftはWikipediaからの抜粋
/// 作者はG.Marsaglia
/// xor演算とシフト演算および、加算を使い計算する方法
/// メルセンヌ・ツイスター等と同様に周期長が非常に長く、疑似乱数としての品質が良いと言われている。
/// 周期長の232-1 (=4,294,967,295) は、Xorshiftの計算において状態を表すときに使われる変数個数に起因している。
/// 産生性と品質は、周期長が2128-1の状態数4変数のものが優れているとの報告がされている。
/// 生成速度は速い。
/// </summary>
/// createTime 2015/09/03
internal class Xorshift
{
    // 0x7FFFFFFF
    private const long Mask31 = 0x7FFFFFFF;

    //状態を表すシフトレジスタ
    private readonly long[] _s;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="seed">初期値</param>
    public Xorshift(int seed)
    {
        //4つのカーネルを持つ、疑似乱数源
        _s = new long[4];

        //初期化処理
        Init(seed);
    }

    /// <summary>
    /// 引数で受け取ったSEED値で初期化
    /// </summary>
    /// <param name="seed">SEED値</param>
    private void Init(long seed)
    {
        for (int i = 0; i < _s.Length; ++i)
        {
            // Each state word comes from the previous one, masked to 31 bits before the multiply,
            // plus its index.
            _s[i] = seed = (1812433253 * ((seed ^ (seed >> 30)) & Mask31) + i);
        }
    }

    /// <summary>
    /// 次のハッシュ値を算出
    /// </summary>
    /// <returns>ハッシュ値</returns>
    public int Next()
    {
        // The state is held in long, so left shifts keep bits above 31. Only the output is masked.
        long tmp = _s[0] ^ (_s[0] << 11);

        _s[0] = _s[1];
        _s[1] = _s[2];
        _s[2] = _s[3];

        _s[3] = (_s[3] ^ (_s[3] >> 19)) ^ (tmp ^ (tmp >> 8));
        // The mask keeps the result non-negative.
        return (int)(_s[3] & Mask31);
    }

    /// <summary>
    /// 最小値、最大値(minValue以上、maxValue未満)
    /// </summary>
    /// <param name="minValue">最小値</param>
    /// <param name="maxValue">最大値</param>
    /// <returns>最小値、最大値内のランダム値</returns>
    public int Next(int minValue, int maxValue)
    {
        // 最大値を求める
        return (Next() >> 1) % (maxValue - minValue) + minValue;
    }

    /// <summary>
    ///  0以上、引数の値未満
    /// </summary>
    /// <param name="maxValue">最大値</param>
    /// <returns>0以上、maxValue未満の値</returns>
    public int Next(int maxValue)
    {
        // Next(min, max) halves a draw and reduces it modulo (max - min). This gives 0 to maxValue
        // - 1, and maxValue 0 divides by zero.
        return Next(0, maxValue);
    }

    public override string ToString()
    {
        return String.Format("_s[0]={0}, _s[1]={1}, _s[2]={2}, _s[3]={3}", _s[0], _s[1], _s[2], _s[3]);
    }
}
