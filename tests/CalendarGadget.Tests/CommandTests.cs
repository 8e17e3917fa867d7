/*
 * Checks the navigation commands by running them the way the face does: Click sets a command on a
 * throwaway TextControl and calls its OnClick, and the test then reads Program.ActiveDate or the
 * year menu the command filled. Both tests start the gadget and reset the active date to today in
 * finally, and the year menu test also closes its menu.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CalendarGadget;
using Xunit;

namespace CalendarGadget.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// Clicks a control whose OnClick is the command, as the face does.
        /// </summary>
        private static void Click(Command command)
        {
            using (TextControl control = new TextControl())
            {
                control.OnClickCommand = command;
                // The control's own location is passed as the click point, since only its command
                // matters.
                control.OnClick(control.Location);
            }
        }

        [Fact]
        public void MonthYearAndTodayCommandsMoveTheActiveDate()
        {
            Gadget.Start();
            try
            {
                // The day is clamped to the end of a February in a common year.
                Program.ActiveDate = new DateTime(2024, 2, 29);
                Click(Command.NextYear);
                Assert.Equal(new DateTime(2025, 2, 28), Program.ActiveDate);
                // Going back a year keeps the 28th; the day lost to clamping does not return.
                Click(Command.PreviousYear);
                Assert.Equal(new DateTime(2024, 2, 28), Program.ActiveDate);
                Click(Command.GoToToday);
                Assert.Equal(DateTime.Today, Program.ActiveDate);
            }
            finally
            {
                Program.ActiveDate = DateTime.Today;
            }
        }

        [Theory]
        [InlineData(2024, 2000, 2100)]
        // A year divisible by 100 lists the decades of the century before it.
        [InlineData(2000, 1900, 2100)]
        public void YearMenuListsDecadesAndTheTenYearsAroundTheActiveOne(int year, int firstDecade, int lastDecade)
        {
            Gadget.Start();
            try
            {
                Program.ActiveDate = new DateTime(year, 6, 15);
                Click(Command.YearMenu);
                // Each item's text must be a year, since int.Parse throws on any other text.
                int[] years = Commander.YearMenu.Items.Cast<ToolStripItem>().Select(item => int.Parse(item.Text)).ToArray();
                Assert.Equal(firstDecade, years.First());
                Assert.Equal(lastDecade, years.Last());
                // For 2024 the ten years 2019 to 2028 appear in order; every other item must be a
                // whole decade, and each decade from first to last must be present.
                Assert.Contains(string.Join(" ", Enumerable.Range(year - 5, 10)), string.Join(" ", years));
                Assert.All(years.Where(y => y < year - 5 || y >= year + 5), y => Assert.Equal(0, y % 10));
                Assert.All(Enumerable.Range(0, (lastDecade - firstDecade) / 10 + 1), decade => Assert.Contains(firstDecade + decade * 10, years));
            }
            finally
            {
                Commander.YearMenu.Close();
                Program.ActiveDate = DateTime.Today;
            }
        }
    }
}
