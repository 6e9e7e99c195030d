using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The fortune cookie (attendance) is offered once a day, by the server's clock (Global.ResetTime/GetTime) and the
	// game's calendar day (Global.GetDateTime, nine hours ahead of UTC), while the CDN's event runs.
	[Collection("engine")]
	public class AttendanceTests
	{
		// Seconds since the epoch of a wall-clock time in the game's time zone (UTC+9).
		static int Jst(int year, int month, int day, int hour, int minute)
		{
			return (int)new DateTimeOffset(year, month, day, hour, minute, 0, TimeSpan.FromHours(9)).ToUnixTimeSeconds();
		}

		static ManagerData MakeData()
		{
			Engine.Reset();
			new GameObject("Global").AddComponent<ManagerCdn>();
			return new GameObject("ManagerData").AddComponent<ManagerData>();
		}

		[Fact]
		public void Cookie_IsOfferedOncePerDay_FifteenTimes_WhileTheEventRuns()
		{
			ManagerData data = MakeData();
			int now = Jst(2024, 5, 10, 12, 0);
			Global.ResetTime(now);
			ManagerCdn.instanse._cdnData.fsts = now - 10 * 86400;
			ManagerCdn.instanse._cdnData.fets = now + 10 * 86400;
			data._protoUser.fortunecnt = 3;

			data._protoUser.fortunets = Jst(2024, 5, 10, 0, 5);
			Assert.False(data._protoUser.CheckFortuneCookieEvent());	// taken today
			data._protoUser.fortunets = Jst(2024, 5, 9, 23, 55);
			Assert.True(data._protoUser.CheckFortuneCookieEvent());	// taken yesterday
			data._protoUser.fortunecnt = 15;
			Assert.False(data._protoUser.CheckFortuneCookieEvent());	// all fifteen taken

			// A cookie taken before this event began: the count starts again.
			data._protoUser.fortunets = now - 11 * 86400;
			Assert.True(data._protoUser.CheckFortuneCookieEvent());
			Assert.Equal(1, data._protoUser.fortunecnt);

			Global.ResetTime(ManagerCdn.instanse._cdnData.fets);
			Assert.False(data._protoUser.CheckFortuneCookieEvent());	// the event is over
		}

		// The day turns at midnight in the game's time zone, and across months and years.
		[Theory]
		[InlineData(2024, 5, 10, 0, 1, 2024, 5, 10, 23, 59, false)]
		[InlineData(2024, 5, 10, 8, 30, 2024, 5, 10, 9, 30, false)]	// the UTC date turns here, the game's day does not
		[InlineData(2024, 5, 9, 23, 59, 2024, 5, 10, 0, 1, true)]
		[InlineData(2024, 1, 31, 23, 0, 2024, 2, 1, 1, 0, true)]
		[InlineData(2023, 12, 31, 23, 0, 2024, 1, 1, 1, 0, true)]
		[InlineData(2024, 5, 11, 8, 0, 2024, 5, 10, 12, 0, false)]
		public void FortuneTs_IsPastWhenTheStoredTimeFallsOnAnEarlierDay(int ly, int lmo, int ld, int lh, int lmi, int ny, int nmo, int nd, int nh, int nmi, bool offered)
		{
			ManagerData data = MakeData();
			data._protoUser.fortunets = Jst(ly, lmo, ld, lh, lmi);
			Global.ResetTime(Jst(ny, nmo, nd, nh, nmi));
			Assert.Equal(offered, data.CheckFortuneTs());
		}
	}
}
