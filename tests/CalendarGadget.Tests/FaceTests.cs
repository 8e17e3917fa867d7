/*
 * Drives the running calendar face, and separately launched copies of the program, on the X
 * display, and checks what they show by reading screen pixels. Real pointer moves and clicks go
 * through Xlib: Mouse warps the pointer, finds the deepest window under it, sends that window a
 * press and a release, then pumps events for 300 ms. OnFace and Pick turn face points and menu
 * items into screen points for Mouse. Gadget.Capture and HasInk, with the Cell grid, tell whether
 * a spot on the face is drawn. Each test calls Gadget.Start first, and since all of them share the
 * one face, most put back the shown date, borders or skin and move the pointer away in finally.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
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
            // Column c and row r give x = 50 + 35c and y = 85 + 25r, so Cell(4, 0), the Thursday
            // of the first row, spans 190,85 to 225,110.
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
                // In January 2026 the first row's Sunday cell is empty and its Thursday holds the
                // 1st. The 200 by 30 band along the top, where the title is clicked in another
                // test, must carry ink too.
                Assert.False(Gadget.HasInk(january, Cell(0, 0)));
                Assert.True(Gadget.HasInk(january, Cell(4, 0)));
                Assert.True(Gadget.HasInk(january, new Rectangle(75, 25, 200, 30)));
            }
            Program.ActiveDate = new DateTime(2026, 2, 15);
            using (Bitmap february = Gadget.Capture(Program.Calendar))
                Assert.True(Gadget.HasInk(february, Cell(0, 0)));
        }

        /// <summary>
        /// Native Xlib calls used by Mouse, which closes every display it opens before returning.
        /// </summary>
        private const string X11 = "libX11.so.6";
        [DllImport(X11)] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport(X11)] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport(X11)] private static extern bool XTranslateCoordinates(IntPtr display, IntPtr from, IntPtr to, int x, int y, out int toX, out int toY, out IntPtr child);
        [DllImport(X11)] private static extern int XWarpPointer(IntPtr display, IntPtr from, IntPtr to, int fromX, int fromY, uint width, uint height, int x, int y);
        [DllImport(X11)] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XButtonEvent e);
        [DllImport(X11)] private static extern int XCloseDisplay(IntPtr display);

        // The size of an XEvent, which XSendEvent reads whole.
        [StructLayout(LayoutKind.Sequential, Size = 192)]
        private struct XButtonEvent
        {
            /// <summary>
            /// Fields follow Xlib's XButtonEvent in order. IntPtr stands for each C long, pointer
            /// and XID, and bool's default four-byte marshalling matches Xlib's int Bool.
            /// </summary>
            public int type;
            public IntPtr serial;
            public bool send_event;
            public IntPtr display, window, root, subwindow, time;
            public int x, y, x_root, y_root;
            public uint state, button;
            public bool same_screen;
        }

        /// <summary>
        /// Moves the pointer to a screen point and, given a button, clicks it there on the window
        /// under the pointer (a face, a menu or another program's face).
        /// </summary>
        private static void Mouse(Point screen, uint button = 0)
        {
            // A zero display name makes Xlib open the display named by the DISPLAY environment
            // variable.
            IntPtr display = XOpenDisplay(IntPtr.Zero), root = XDefaultRootWindow(display), window = root, child;
            int x, y;
            // A zero source window with zero width and height warps the pointer to an absolute
            // point of the root window, wherever it was before.
            XWarpPointer(display, IntPtr.Zero, root, 0, 0, 0, 0, screen.X, screen.Y);
            // Descends from the root, one containing child at a time, until no child of the
            // current window holds the point.
            while (XTranslateCoordinates(display, root, window, screen.X, screen.Y, out x, out y, out child) && child != IntPtr.Zero)
                window = child;
            XTranslateCoordinates(display, root, window, screen.X, screen.Y, out x, out y, out child);
            // ButtonPress then ButtonRelease (with the button's state mask), as the server sends them.
            for (int type = 4; button != 0 && type <= 5; type++)
            {
                // On release the state carries the button's mask: for button 1 that is 0x80 << 1 =
                // 0x100, Button1Mask, and for button 3 it is 0x400, Button3Mask. A button of 0
                // skips the loop, so the pointer only moves.
                XButtonEvent e = new XButtonEvent { type = type, display = display, window = window, root = root, x = x, y = y,
                    x_root = screen.X, y_root = screen.Y, button = button, same_screen = true, state = type == 5 ? 0x80u << (int)button : 0 };
                XSendEvent(display, window, true, new IntPtr(type == 4 ? 4 : 8), ref e);
            }
            XCloseDisplay(display);
            // Gives the program 300 ms to handle the events before the caller looks at the result.
            Pump(300);
        }

        // Off the face, so no tooltip stays over it.
        private static void Away()
        {
            Mouse(new Point(0, Screen.PrimaryScreen.Bounds.Bottom - 1));
        }

        private static Point OnFace(int x, int y)
        {
            return Program.Calendar.PointToScreen(new Point(x, y));
        }

        private static void Pick(ToolStrip menu, string text)
        {
            // Single fails the test when no item, or more than one, has the text. The click lands
            // on the item's centre in screen coordinates.
            Rectangle bounds = menu.Items.Cast<ToolStripItem>().Single(item => item.Text == text).Bounds;
            Mouse(menu.PointToScreen(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2)), 1);
        }

        private static void Pump(int milliseconds)
        {
            Gadget.Pump(() => false, milliseconds);
        }

        private static bool Until(Func<bool> condition)
        {
            return Gadget.Pump(condition, 30000);
        }

        private static float Brightness(Point screen)
        {
            // A 1 by 1 bitmap reads back one screen pixel, and GetBrightness ranges from 0 for
            // black to 1 for white.
            using (Bitmap shot = new Bitmap(1, 1))
            {
                using (Graphics graphics = Graphics.FromImage(shot))
                    graphics.CopyFromScreen(screen, Point.Empty, shot.Size);
                return shot.GetPixel(0, 0).GetBrightness();
            }
        }

        [Fact]
        public void ArrowsMoveTheShownMonthAndTodaysCircleStaysInTodaysMonth()
        {
            Gadget.Start();
            DateTime today = DateTime.Today;
            int first = (int)new DateTime(today.Year, today.Month, 1).DayOfWeek;
            // The top of the circle round today's cell.
            Rectangle circle = new Rectangle(Cell((int)today.DayOfWeek, (first + today.Day - 1) / 7).X + 12, Cell(0, (first + today.Day - 1) / 7).Y - 1, 11, 3);
            try
            {
                Program.ActiveDate = today;
                using (Bitmap shot = Gadget.Capture(Program.Calendar))
                    Assert.True(Gadget.HasInk(shot, circle));
                // Face point 315,40 is the next-month arrow and 30,40 the previous-month one; each
                // click moves the shown date by one month.
                Mouse(OnFace(315, 40), 1);
                Assert.Equal(today.AddMonths(1), Program.ActiveDate);
                using (Bitmap shot = Gadget.Capture(Program.Calendar))
                    Assert.False(Gadget.HasInk(shot, circle));
                Mouse(OnFace(30, 40), 1);
                // The expected date takes both steps, not today, because AddMonths clamps the day:
                // 31 January 2026 becomes 28 February, then 28 January. The circle still returns,
                // since it follows today's month.
                Assert.Equal(today.AddMonths(1).AddMonths(-1), Program.ActiveDate);
                using (Bitmap shot = Gadget.Capture(Program.Calendar))
                    Assert.True(Gadget.HasInk(shot, circle));
            }
            finally
            {
                Away();
                Program.ActiveDate = today;
            }
        }

        [Fact]
        public void TitleAndYearOpenMenusWhosePickIsShown()
        {
            Gadget.Start();
            try
            {
                // 31 January makes the month pick clamp the day. February 2024 has 29 days, so the
                // date becomes the 29th, and picking 2023, which is not a leap year, then turns it
                // into the 28th.
                Program.ActiveDate = new DateTime(2024, 1, 31);
                // Face point 175,40 is on the title and 275,35 on the year; each opens its own
                // menu.
                Mouse(OnFace(175, 40), 1);
                Assert.True(Commander.MonthMenu.Visible);
                Pick(Commander.MonthMenu, CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(2));
                Assert.Equal(new DateTime(2024, 2, 29), Program.ActiveDate);
                Mouse(OnFace(275, 35), 1);
                Assert.True(Commander.YearMenu.Visible);
                Pick(Commander.YearMenu, "2023");
                Assert.Equal(new DateTime(2023, 2, 28), Program.ActiveDate);
                Assert.False(Commander.YearMenu.Visible);
            }
            finally
            {
                Away();
                Program.ActiveDate = DateTime.Today;
            }
        }

        [Fact]
        public void RestingOnADayShowsItsTooltip()
        {
            Gadget.Start();
            // January 2026 ends on a Saturday in the fifth row, so the sixth row is empty.
            Rectangle below = new Rectangle(280, 214, 60, 12);
            MonthControl month = Program.Skin.Calendar.Controls.OfType<MonthControl>().Single();
            try
            {
                Program.ActiveDate = new DateTime(2026, 1, 15);
                using (Bitmap shot = Gadget.Capture(Program.Calendar))
                    Assert.False(Gadget.HasInk(shot, below));
                // Again once the face was raised above the first tip (as a second launch does).
                for (int time = 0; time < 2; time++, Program.Calendar.BringToFront(), Away())
                {
                    // Face point 276,197 falls in Cell(6, 4), the Saturday of the fifth row, which
                    // holds 31 January 2026, and its tooltip must reach the empty band below. On
                    // the second pass the pointer rests one pixel further right, in the same cell.
                    Mouse(OnFace(276 + time, 197));
                    Pump(1500);
                    using (Bitmap shot = Gadget.Capture(Program.Calendar))
                        Assert.True(Gadget.HasInk(shot, below));
                }
                // Five rows: January 2027's 31st is folded under the 24th, and each shows its own day.
                month.MonthStyle = MonthControl.MonthControlStyle.SevenByFive;
                // January 2027 starts on a Friday, so its 24th is the Sunday of row 4 and its 31st
                // would need a sixth row.
                Program.ActiveDate = new DateTime(2027, 1, 15);
                foreach (int day in new[] { 24, 31 })
                {
                    // Probes the top and the bottom of Cell(0, 4), at 60,190 and 60,205. The top
                    // must name the 24th and the bottom the 31st.
                    Point point = new Point(Cell(0, 4).X + 10, day == 24 ? Cell(0, 4).Top + 5 : Cell(0, 4).Bottom - 5);
                    // HitTest and GetTooltip on the face's skinlet give the tooltip text without
                    // waiting for it to appear. The text starts with the long date of the day.
                    Assert.StartsWith(new DateTime(2027, 1, day).ToString("D"), Program.Calendar.Skinlet.HitTest(point).GetTooltip(point));
                }
            }
            finally
            {
                month.MonthStyle = MonthControl.MonthControlStyle.SevenBySix;
                Away();
                Program.ActiveDate = DateTime.Today;
            }
        }

        [Fact]
        public void RightClickMenuShowsBordersEditsTheSkinAndImports()
        {
            Gadget.Start();
            ContextMenuStrip menu = Program.Calendar.ContextMenuStrip;
            Action rightClick = () => Mouse(OnFace(200, 245), 3);
            // The left edge of the weekday row.
            Rectangle edge = new Rectangle(50, 70, 1, 10);
            try
            {
                rightClick();
                Assert.True(menu.Visible);
                // The item toggles: the first pick turns borders on and the second turns them off
                // again.
                Pick(menu, "Show Borders");
                Assert.True(Program.Calendar.ShowBorders);
                using (Bitmap shot = Gadget.Capture(Program.Calendar))
                    Assert.True(Gadget.HasInk(shot, edge));
                rightClick();
                Pick(menu, "Show Borders");
                using (Bitmap shot = Gadget.Capture(Program.Calendar))
                    Assert.False(Gadget.HasInk(shot, edge));

                rightClick();
                Pick(menu, "Edit Skin...");
                Application.OpenForms.OfType<SkinEditor>().Single().Close();

                rightClick();
                // Cancel answers the modal window the import item opens, and Single checks that
                // exactly one appeared.
                Assert.Single(Gadget.WithDialogs(() => Pick(menu, "Import Appointments..."), Gadget.Answer(DialogResult.Cancel)));
            }
            finally
            {
                Away();
                Program.Calendar.ShowBorders = false;
            }
        }

        [Fact]
        public void ClockHandsMoveEverySecond()
        {
            Gadget.Start();
            Rectangle bounds = new Rectangle(0, 190, 50, 50);
            using (AnalogClockControl clock = new AnalogClockControl())
            {
                clock.Location = bounds.Location;
                clock.Size = bounds.Size;
                Program.Skin.Calendar.Controls.Add(clock);
                try
                {
                    // The first wait lets the clock draw. The second puts more than a second
                    // between the two captures.
                    Pump(1200);
                    Bitmap before = Gadget.Capture(Program.Calendar);
                    Pump(1200);
                    using (before)
                    using (Bitmap after = Gadget.Capture(Program.Calendar))
                    {
                        Assert.True(Gadget.HasInk(before, bounds));
                        // Index i of the 2500 pixels maps to x = i % 50 and y = 190 + i / 50, and
                        // at least one of those pixels must differ between the captures.
                        Assert.Contains(Enumerable.Range(0, 50 * 50), i => before.GetPixel(i % 50, 190 + i / 50) != after.GetPixel(i % 50, 190 + i / 50));
                    }
                }
                finally
                {
                    // The clock leaves the skin and the skin is applied again, so the face is
                    // drawn without it; the using block then disposes the clock.
                    Program.Skin.Calendar.Controls.Remove(clock);
                    Program.Calendar.ApplySkin();
                }
            }
        }

        // Where a launched program's face opens (CenterScreen); a corner of it is probed.
        private static readonly Rectangle Middle = new Rectangle((Screen.PrimaryScreen.Bounds.Width - 350) / 2,
            (Screen.PrimaryScreen.Bounds.Height - 260) / 2, 350, 260);
        private static readonly Point Probe = new Point(Middle.X + 5, Middle.Bottom - 5);

        // The dark background of a face, not the black screen.
        private static bool ShowsFace()
        {
            // Between 0 and 0.5, both exclusive: a black screen reads 0, and the white cover in
            // SecondLaunch reads above 0.5.
            float brightness = Brightness(Probe);
            return brightness > 0 && brightness < 0.5f;
        }

        /// <summary>
        /// Starts CalendarGadget.exe with its own user folder, whose skin's ">" is Exit; its face
        /// opens in the middle, away from this program's face in the corner.
        /// </summary>
        private static Process Launch()
        {
            string folder = Path.Combine(Gadget.DataFolder, "launched");
            string skinPath = Path.Combine(folder, "exit.cgs");
            Directory.CreateDirectory(Path.Combine(folder, "CalendarGadget"));
            string userSkin = Program.UserConfiguration.SkinFileName;
            using (Skin skin = Skin.DefaultSkin())
            {
                // The launched copy's Next Month control runs Exit when clicked; ExitOnAControl
                // clicks it at 315,40 of that face.
                skin.Calendar.Controls.Single(control => control.Name == "Next Month").OnClickCommand = Command.Exit;
                skin.Save(skinPath, null);
            }
            Program.UserConfiguration.SkinFileName = userSkin;
            // With XDG_CONFIG_HOME set to this folder, the launched copy reads this configuration
            // and loads the saved skin. Each launch rewrites both files.
            File.WriteAllText(Path.Combine(folder, "CalendarGadget", "UserConfiguration.xml"),
                "<UserConfiguration xmlns=\"CalendarGadget.UserConfiguration\"><SkinFileName>" + skinPath + "</SkinFileName></UserConfiguration>");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(Program).Assembly.Location + "\"");
            start.UseShellExecute = false;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = folder;
            return Process.Start(start);
        }

        [Fact]
        public void SecondLaunchExitsAndBringsTheFirstFaceToTheFront()
        {
            Gadget.Start();
            using (Form cover = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, BackColor = Color.White })
            using (Process first = Launch())
            {
                try
                {
                    Assert.True(Until(ShowsFace));
                    // A white borderless form over the whole face area turns the probe bright.
                    cover.Bounds = Middle;
                    cover.Show();
                    Assert.True(Until(() => Brightness(Probe) > 0.5f));
                    using (Process second = Launch())
                    {
                        Assert.True(second.WaitForExit(30000));
                        Assert.Equal(0, second.ExitCode);
                    }
                    // The probe shows the face again, so the second start raised the first face
                    // above the cover, and the first copy must still be running.
                    Assert.True(Until(ShowsFace));
                    Assert.False(first.HasExited);
                }
                finally
                {
                    if (!first.HasExited)
                        first.Kill();
                    first.WaitForExit();
                }
            }
        }

        [Fact]
        public void ExitOnAControlEndsTheProgram()
        {
            Gadget.Start();
            using (Process gadget = Launch())
            {
                try
                {
                    Assert.True(Until(ShowsFace));
                    // Point 315,40 of the launched face is its Next Month control, which that
                    // copy's skin turns into Exit.
                    Mouse(new Point(Middle.X + 315, Middle.Y + 40), 1);
                    Assert.True(gadget.WaitForExit(30000));
                    Assert.Equal(0, gadget.ExitCode);
                }
                finally
                {
                    Away();
                    if (!gadget.HasExited)
                        gadget.Kill();
                }
            }
        }
    }
}
