using System;
using CalendarGadget;
using Xunit;

namespace CalendarGadget.Tests
{
    public class DateComputationsTests
    {
        [Fact]
        public void FeastsAndSeasonsFallOnTheirDays()
        {
            Assert.Equal(new DateTime(2025, 4, 20), DateComputations.Easter(2025));
            // Christmas 2022 is a Sunday.
            Assert.Equal(new DateTime(2022, 11, 27), DateComputations.Advent(2022));
            Assert.Equal(new DateTime(2026, 3, 20), DateComputations.EquinoxSolstice(2026, Season.Spring));
        }

        /// <summary>
        /// The last weekday is four weeks after the first, or three when four pass the month end.
        /// </summary>
        [Theory]
        [InlineData(Week.Second, DayOfWeek.Tuesday, 1, 13)]
        [InlineData(Week.Last, DayOfWeek.Friday, 2, 27)]
        public void NthWeekdayOf2026(Week week, DayOfWeek weekday, int month, int day)
        {
            Assert.Equal(new DateTime(2026, month, day), DateComputations.NthWeekday(week, weekday, month, 2026));
        }
    }
}
