/*
 * Converts times to Unix seconds and advances a timed recovery counter. updateRepaireTime reads
 * the current time through getUnixTime and moves the stored timestamp forward only by whole
 * intervals, so leftover seconds carry over to the next call.
 */
using System;

// 概要：DateTime型変数使用関数群
public static partial class Util
{
	// 引数で指定されたDateTimeをUnix時間（1970年1月1日からの経過秒数）に変換する
    public static long GetUnixTime(DateTime targetTime)
    {
        // Converting to UTC first keeps local zone offsets out of the result; fractional seconds
        // are cut off by the long cast.
        targetTime = targetTime.ToUniversalTime();
        return (long)(targetTime - UNIX_EPOCH).TotalSeconds;
    }
	
    private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0,0);

    /// <summary>
    /// 現在日時をUNIX時間に変換して返します。
    /// </summary>
    public static long getUnixTime()
    {
        DateTime playTime = DateTime.Now;
        long unixTime     = Util.GetUnixTime(playTime);

        return unixTime;
    }

    /// <summary>
    /// 最終更新時間を現在のサーバ時間に更新する
    /// </summary>
    /// <param name="lastTime">最終更新日時(UNIX時間)</param>
    /// <param name="repairTime">上限に達する時間(秒)</param>
    /// <returns>参照渡し変数lastTimeを更新、戻り値として回数分の値を返す</returns>
    public static int updateRepaireTime(ref long lastTime, int repairTime)
    {
        long second = getUnixTime();     // 現在の時刻
        // Whole intervals only, and repairTime must not be zero; lastTime 1000, now 1250 and
        // repairTime 100 give 2 and set lastTime to 1200, keeping the extra 50 seconds.
        int recoveryTimes = int.Parse((second - lastTime).ToString()) / repairTime;   // 回復量と最大値から減算後、うまる時間数を取得する
        
        // 時間額の変更        
        lastTime = lastTime + (recoveryTimes * repairTime);
        
        return recoveryTimes;
    }
}
