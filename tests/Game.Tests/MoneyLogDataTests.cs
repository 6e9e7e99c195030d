/*
 * Checks how MoneyLogData turns its before and after currency fields into differences, and which
 * currencies it flags as changed.
 */
using Xunit;

namespace Game.Tests
{
	// The money log of every purchase sends these differences.
	public class MoneyLogDataTests
	{
		[Fact]
		public void Differences_AreAfterLessBefore_AndFlagOnlyChangedCurrencies()
		{
			MoneyLogData log = new MoneyLogData { bpjewel = 150, pjewel = 120, bfrjewel = 5, frjewel = 5, bClover = 3, aClover = 4, bpcoin = 10, pcoin = 10 };
			// Paid jewels go from 150 to 120, giving -30; clover goes from 3 to 4, giving 1.
			Assert.Equal(-30, log.GetPJewelDifference());
			Assert.Equal(0, log.GetFrJewelDifference());
			Assert.Equal(1, log.GetCloverDifference());
			Assert.True(log.IsDifferenceJewel());
			Assert.True(log.IsDifferenceClover());
			Assert.False(log.IsDifferenceCoin());
			Assert.False(log.IsDifferenceWing());
		}
	}
}
