using System;
using System.Drawing;
using CalendarGadget;
using Xunit;

namespace CalendarGadget.Tests
{
    public class FaceTests
    {
        /// <summary>
        /// Month grid of the default skin: at (50,85) with 35x25 cells, Sunday first.
        /// </summary>
        private static Rectangle Cell(int column, int row)
        {
            return new Rectangle(50 + column * 35, 85 + row * 25, 35, 25);
        }

        [Fact]
        public void FaceShowsTheActiveMonth()
        {
            Gadget.Start();
            // January 2026 begins on a Thursday, February 2026 on a Sunday.
            Program.ActiveDate = new DateTime(2026, 1, 15);
            using (Bitmap january = Gadget.Capture(Program.Calendar))
            {
                Assert.False(Gadget.HasInk(january, Cell(0, 0)));
                Assert.True(Gadget.HasInk(january, Cell(4, 0)));
                Assert.True(Gadget.HasInk(january, new Rectangle(75, 25, 200, 30)));
            }
            Program.ActiveDate = new DateTime(2026, 2, 15);
            using (Bitmap february = Gadget.Capture(Program.Calendar))
                Assert.True(Gadget.HasInk(february, Cell(0, 0)));
        }
    }
}
