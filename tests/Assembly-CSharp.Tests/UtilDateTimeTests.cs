using System;
using Xunit;

public class UtilDateTimeTests
{
	[Fact]
	public void UnixTimeCountsSecondsFromTheEpochInUtc()
	{
		Assert.Equal(86400 + 61, Util.GetUnixTime(new DateTime(1970, 1, 2, 0, 1, 1, DateTimeKind.Utc)));
	}

	[Fact]
	public void RepairTimeCountsWholePeriodsAndKeepsTheRest()
	{
		long lastTime = Util.getUnixTime() - 250;
		long before = lastTime;
		Assert.Equal(2, Util.updateRepaireTime(ref lastTime, 100));
		Assert.Equal(before + 200, lastTime);
	}
}
