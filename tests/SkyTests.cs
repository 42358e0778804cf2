/*
 * Unit tests check how the sky parameter classes bring out-of-range settings back into range, and
 * how the cycle settings convert to and from a DateTime and ticks.
 */
using System;
using Xunit;

public class SkyTests
{
	[Fact]
	public void CheckRangeHoldsEachValueInRange()
	{
		// Resolution 40 is expected to fall to 16, and the negative exposure and interval to rise
		// to 0.
		TOD_AmbientParameters ambient = new TOD_AmbientParameters { Resolution = 40, Exposure = -1, UpdateInterval = -2 };
		ambient.CheckRange();
		Assert.Equal((16, 0f, 0f), (ambient.Resolution, ambient.Exposure, ambient.UpdateInterval));
		TOD_ReflectionParameters reflection = new TOD_ReflectionParameters { Resolution = 1 };
		reflection.CheckRange();
		Assert.Equal(2, reflection.Resolution);
		TOD_FogParameters fog = new TOD_FogParameters { UpdateInterval = -1, HeightBias = 2 };
		fog.CheckRange();
		Assert.Equal((0f, 1f), (fog.UpdateInterval, fog.HeightBias));
		TOD_StarParameters stars = new TOD_StarParameters { Tiling = -1, Brightness = 5 };
		stars.CheckRange();
		Assert.Equal((0f, 5f), (stars.Tiling, stars.Brightness));
		TOD_WorldParameters world = new TOD_WorldParameters { ViewerHeight = 2, HorizonOffset = -1 };
		world.CheckRange();
		Assert.Equal((1f, 0f), (world.ViewerHeight, world.HorizonOffset));
		// February 2001 has 28 days, so day 30 drops to 28; hour 25 wraps to 1 rather than
		// clamping, while longitude and latitude clamp to 180 and -90.
		TOD_CycleParameters cycle = new TOD_CycleParameters { Year = 2001, Month = 2, Day = 30, Hour = 25, Longitude = 200, Latitude = -100 };
		cycle.CheckRange();
		Assert.Equal((28, 1f, 180f, -90f), (cycle.Day, cycle.Hour, cycle.Longitude, cycle.Latitude));
		// Hour -1 wraps round to 23, but month 13 clamps to 12 instead of wrapping.
		cycle.Hour = -1;
		cycle.Month = 13;
		cycle.CheckRange();
		Assert.Equal((23f, 12), (cycle.Hour, cycle.Month));
	}

	[Fact]
	public void CycleConvertsDateTimeAndTicksBothWays()
	{
		TOD_CycleParameters cycle = new TOD_CycleParameters { Year = 2000, Month = 3, Day = 1, Hour = 6.25f };
		Assert.Equal(new DateTime(2000, 3, 1, 6, 15, 0, 0), cycle.DateTime);
		// The 500 ms are expected to be lost: Hour keeps only 6 h 15 min 30 s.
		cycle.DateTime = new DateTime(2004, 7, 9, 6, 15, 30, 500);
		Assert.Equal((2004, 7, 9, 6 + 15 / 60f + 30 / 3600f), (cycle.Year, cycle.Month, cycle.Day, cycle.Hour));
		DateTime four = new DateTime(2001, 2, 3, 4, 0, 0);
		// 5000 ticks is half a millisecond, which the round trip is expected to drop.
		cycle.Ticks = four.Ticks + 5000;
		Assert.Equal(four.Ticks, cycle.Ticks);
	}
}
