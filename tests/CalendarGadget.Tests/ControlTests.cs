/*
 * Renders single controls into bitmaps and checks where ink falls, covering day, weekday, text,
 * image and month controls, and tooltips with a time zone. Render sizes a bitmap to the control's
 * location plus size, clears it black and calls Draw, so any other colour comes from the control.
 * Solid makes one-colour images, which are added to Program.Skin.Images under test names and
 * removed in finally; the culture change is undone the same way. Most checks read single pixels or
 * count ink in rectangles, so they depend on cell sizes and positions set in each test.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalendarGadget;
using Xunit;
using MonthStyle = CalendarGadget.MonthControl.MonthControlStyle;
using NameStyle = CalendarGadget.WeekdaysControl.WeekdayNameStyle;

namespace CalendarGadget.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// Draws a control as the face does, into a black bitmap that reaches just past it.
        /// </summary>
        private static Bitmap Render(ControlBase control)
        {
            // A control at (50, 85) of size 250 by 150 gets a bitmap of 301 by 236, enough to hold
            // a pixel on its last row or column.
            Bitmap bitmap = new Bitmap(control.Location.X + control.Size.Width + 1, control.Location.Y + control.Size.Height + 1);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.Black);
                control.Draw(graphics);
            }
            return bitmap;
        }

        private static Bitmap Solid(Color color, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
                graphics.Clear(color);
            return bitmap;
        }

        [Fact]
        public void DayDayOfWeekTextAndImageControlsDraw()
        {
            Gadget.Start();
            // Each control is drawn with its defaults, except the text control, which writes the
            // month name; each must leave ink inside its own rectangle.
            foreach (ControlBase control in new ControlBase[] { new DayControl(), new DayOfWeekControl(), new TextControl { Text = "{0:MMMM}" } })
                using (control)
                using (Bitmap bitmap = Render(control))
                    Assert.True(Gadget.HasInk(bitmap, new Rectangle(control.Location, control.Size)), control.Name);

            // Japanese abbreviates each day name to one character, shorter than two letters.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ja-JP");
            try
            {
                // TwoLetters must still draw when the name is shorter than two letters.
                using (DayOfWeekControl control = new DayOfWeekControl { WeekdayStyle = NameStyle.TwoLetters })
                using (Bitmap bitmap = Render(control))
                    Assert.True(Gadget.HasInk(bitmap, new Rectangle(control.Location, control.Size)));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Program.Skin.Images.Add("ControlTests.Red", Solid(Color.Red, 20, 20));
            Program.Skin.Images.Add("ControlTests.Lime", Solid(Color.Lime, 20, 20));
            try
            {
                using (ImageControl image = new ImageControl())
                {
                    image.Add("ControlTests.Red");
                    image.Add("ControlTests.Lime");
                    // The names take turns month by month.
                    foreach (var month in new[] { Tuple.Create(2, Color.Lime), Tuple.Create(3, Color.Red) })
                    {
                        // February shows the second name's colour and March the first's.
                        image.Date = new DateTime(2026, month.Item1, 1);
                        using (Bitmap bitmap = Render(image))
                            Assert.Equal(month.Item2.ToArgb(), bitmap.GetPixel(20, 20).ToArgb());
                    }
                }
            }
            finally
            {
                Program.Skin.Images.Remove("ControlTests.Red");
                Program.Skin.Images.Remove("ControlTests.Lime");
            }
        }

        [Fact]
        public void WeekdaysControlWritesSevenNamesInEachStyle()
        {
            Gadget.Start();
            using (WeekdaysControl weekdays = new WeekdaysControl())
            {
                // Cells of 80 by 20 fill a 560-pixel row, Sunday at x 0 to 79 and each later day
                // 80 pixels further.
                weekdays.Location = Point.Empty;
                weekdays.CellSize = new Size(80, 20);
                weekdays.Size = new Size(7 * 80, 20);
                int previous = 0;
                // From OneLetter to FullName.
                foreach (NameStyle style in Enum.GetValues(typeof(NameStyle)).Cast<NameStyle>().Reverse())
                {
                    weekdays.WeekdayStyle = style;
                    using (Bitmap bitmap = Render(weekdays))
                    {
                        for (int day = 0; day < 7; day++)
                            Assert.True(Gadget.HasInk(bitmap, new Rectangle(day * 80, 0, 80, 20)), style + " " + day);
                        // Each style writes Sunday longer than the one before.
                        int width = Enumerable.Range(0, 80).Count(x => Gadget.HasInk(bitmap, new Rectangle(x, 0, 1, 20)));
                        Assert.True(width > previous, style.ToString());
                        previous = width;
                    }
                }
            }
        }

        [Fact]
        public void MonthControlPlacesDayImagesAndGridInEachStyle()
        {
            Gadget.Start();
            // A red strip of 640 by 20 makes every frame cut from it red, whichever day it is.
            Program.Skin.Images.Add("ControlTests.Days", Solid(Color.Red, 32 * 20, 20));
            try
            {
                using (MonthControl month = new MonthControl())
                {
                    month.Location = Point.Empty;
                    month.Size = new Size(640, 640);
                    month.CellSize = new Size(20, 20);
                    month.ShowGrid = true;
                    month.DayImageName = "ControlTests.Days";
                    // January 2027 begins on a Friday, so its 31st needs a sixth row.
                    month.Date = new DateTime(2027, 1, 1);
                    // pixel sets the style, renders the whole month and reads one point.
                    Func<MonthStyle, int, int, int> pixel = (style, x, y) =>
                    {
                        month.MonthStyle = style;
                        using (Bitmap bitmap = Render(month))
                            return bitmap.GetPixel(x, y).ToArgb();
                    };
                    int red = Color.Red.ToArgb(), white = Color.White.ToArgb(), black = Color.Black.ToArgb();
                    // The first cell holds no day, as the month starts on a Friday, and stays
                    // black; y 115 falls in the sixth row of 20-pixel cells, where the 31st sits,
                    // and y 120 is the grid line below it.
                    Assert.Equal(black, pixel(MonthStyle.SevenBySix, 10, 10));
                    Assert.Equal(red, pixel(MonthStyle.SevenBySix, 10, 115));
                    Assert.Equal(white, pixel(MonthStyle.SevenBySix, 10, 120));
                    // Five rows: the 31st shares the fifth row's cell, below a half-height divider.
                    Assert.Equal(white, pixel(MonthStyle.SevenByFive, 10, 90));
                    Assert.Equal(red, pixel(MonthStyle.SevenByFive, 10, 105));
                    // y 115, red with six rows, is black here because no sixth row is drawn.
                    Assert.Equal(black, pixel(MonthStyle.SevenByFive, 10, 115));
                    // In a single row the 31st's cell spans x 600 to 619, and nothing is drawn
                    // below the row.
                    Assert.Equal(red, pixel(MonthStyle.Horizontal, 610, 10));
                    Assert.Equal(black, pixel(MonthStyle.Horizontal, 10, 30));
                    // The vertical style is the same turned down one column.
                    Assert.Equal(red, pixel(MonthStyle.Vertical, 10, 610));
                    Assert.Equal(black, pixel(MonthStyle.Vertical, 30, 10));
                    // With no today image, today keeps its frame of the day image.
                    DateTime today = DateTime.Today;
                    // index is today's cell: for a month starting on a Tuesday and today the 10th,
                    // 2 + 9 = 11 gives column 4, row 1 and the pixel (90, 30).
                    int index = (int)new DateTime(today.Year, today.Month, 1).DayOfWeek + today.Day - 1;
                    month.Date = today;
                    Assert.Equal(red, pixel(MonthStyle.SevenBySix, index % 7 * 20 + 10, index / 7 * 20 + 10));
                    // In text, the 24th takes the top half of its cell and the folded 31st the bottom half.
                    month.Date = new DateTime(2027, 1, 1);
                    month.DayImageName = String.Empty;
                    month.ShowGrid = false;
                    month.CellSize = new Size(20, 40);
                    // An 8-pixel font lets each number fit in half of a 40-pixel cell.
                    month.Font = new Font(FontFamily.GenericSansSerif, 8, GraphicsUnit.Pixel);
                    month.MonthStyle = MonthStyle.SevenByFive;
                    // The 24th's cell is row 4, y 160 to 199: ink must show in 160 to 176, none in
                    // the gap from 177 to 182, and ink again in 183 to 199.
                    using (Bitmap bitmap = Render(month))
                        Assert.Equal(new[] { true, false, true }, new[] { 160, 177, 183 }.Select(y => Gadget.HasInk(bitmap, new Rectangle(0, y, 20, y == 177 ? 6 : 17))));
                }
            }
            finally
            {
                Program.Skin.Images.Remove("ControlTests.Days");
            }
        }

        [Fact]
        public void MonthTooltipIsEmptyOnACellWithoutADay()
        {
            Gadget.Start();
            using (MonthControl month = new MonthControl())
            {
                // The grid matches the cell layout of the default skin that AppointmentTests.Cell
                // assumes.
                month.Location = new Point(50, 85);
                month.Size = new Size(250, 150);
                month.CellSize = new Size(35, 25);
                month.Date = new DateTime(2026, 1, 1);
                month.TooltipFormat = "{0:yyyy-MM-dd}: {4}";
                // January 2026 begins on a Thursday, so the first cell holds no day.
                Assert.Equal("", month.GetTooltip(new Point(50 + 5, 85 + 5)));
            }
        }

        [Fact]
        public void TooltipShowsTheTimeInTheControlsZoneAndABadFormatAlerts()
        {
            Gadget.Start();
            DateTime january = new DateTime(2026, 1, 1);
            // The zone is the first one nine hours ahead of UTC on that day; First throws if the
            // machine has none.
            TimeZoneInformation tokyo = TimeZoneInformation.TimeZones.First(zone => zone.FromUniversalTime(january) == january.AddHours(9));
            using (TextControl text = new TextControl())
            {
                text.TooltipFormat = "{1:yyyy-MM-dd HH:mm}|{2:yyyy-MM-dd HH:mm}|{3}";
                text.TimeZoneName = tokyo;
                text.UseTimeZone = true;
                // expected is built before and after GetTooltip and the tip may match either, so a
                // minute turning over during the call does not fail the test.
                Func<string> expected = () =>
                {
                    DateTime utc = DateTime.UtcNow;
                    return String.Format("{0:yyyy-MM-dd HH:mm}|{1:yyyy-MM-dd HH:mm}|{2}", utc.AddHours(9), utc, tokyo.DisplayName);
                };
                string before = expected();
                string tip = text.GetTooltip(Point.Empty);
                Assert.Contains(tip, new[] { before, expected() });

                // An unclosed format item makes formatting fail: exactly one dialog is shown,
                // answered OK, and the tooltip comes back empty.
                text.TooltipFormat = "{0:D";
                Assert.Single(Gadget.WithDialogs(() => tip = text.GetTooltip(Point.Empty), Gadget.Answer(DialogResult.OK)));
                Assert.Equal("", tip);

                // An index past the machine's zones reads as no zone.
                text.TimeZone = TimeZoneInformation.TimeZones.Length;
                // TimeZones.Length is one past the last index, so no zone matches and the name is
                // null.
                Assert.Null(text.TimeZoneName);
            }
        }
    }
}
