/*
 * Drives the running gadget through its appointment features: the day menu and editor dialog, the
 * month's drawing and tooltips, importing a saved book, reminder notices, range checks and loading
 * a missing or broken book. Most tests call Gadget.Start and then work on shared program state
 * (Program.ActiveDate, Program.Appointments, the user configuration, an environment variable), so
 * changes are undone in finally blocks. Dialogs are answered through Gadget.WithDialogs, which
 * runs the action that opens them and passes each form to a callback that fills it in and closes
 * it. Choose raises a menu pick by reflection, so the editor opens as it would from a click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalendarGadget;
using Xunit;

namespace CalendarGadget.Tests
{
    public class AppointmentTests
    {
        /// <summary>
        /// Centre of a day's cell in the default skin's month grid, for a month that starts on
        /// the given weekday (face coordinates).
        /// </summary>
        private static Point Cell(int day, DayOfWeek first)
        {
            // Cells are counted from the grid's top-left, so a month that starts on first leaves
            // (int)first empty cells before day 1; for the 17th of a month starting on Sunday,
            // index is 16.
            int index = day - 1 + (int)first;
            // Seven columns of 35 by 25 pixels start at (50, 85), and 17 and 12 move to about the
            // middle of a cell: index 16 gives column 2, row 2 and the point (137, 147).
            return new Point(50 + index % 7 * 35 + 17, 85 + index / 7 * 25 + 12);
        }

        [Fact]
        public void DayMenuAddsAnAppointmentThatTheBookKeepsAndTheMonthShows()
        {
            Gadget.Start();
            // The active date is restored in finally because the test moves the face to its own
            // month.
            DateTime active = Program.ActiveDate;
            MonthControl month = Program.Skin.Calendar.Controls.OfType<MonthControl>().Single();
            // The test month starts on a Sunday, which is the weekday Cell is given.
            DateTime day = new DateTime(2026, 3, 17);
            Point cell = Cell(17, DayOfWeek.Sunday);
            Guid identifier = Guid.Empty;
            try
            {
                // The face now shows the test month, so the capture taken next is the 17th's cell
                // before any appointment.
                Program.ActiveDate = day;
                Color[] plain = Pixels(cell);
                // The menu for a day with no schedules holds only the new-appointment entry, as
                // the next line checks.
                Commander.AppointmentMenuCommand(day, month.ScheduleFromDay(17));
                Assert.Equal(new[] { "New Appointment..." }, Commander.AppointmentMenu.Items.Cast<ToolStripItem>().Select(item => item.Text));
                // Item 0 opens the editor, and the callback gives it a title, a start at 10:30 and
                // a duration of 1:30 before confirming.
                Choose(0, form =>
                {
                    Find<TextBox>(form, "titleTextBox").Text = "Dentist";
                    Find<DateTimePicker>(form, "startTimePicker").Value = day.AddHours(10.5);
                    Find<ComboBox>(form, "durationComboBox").Text = "01:30:00";
                    Find<Button>(form, "OKbutton").PerformClick();
                });

                // The identifier is kept at once so finally can remove the appointment even if a
                // later assert fails.
                Appointment added = Program.Appointments.Single(appointment => appointment.Title == "Dentist");
                identifier = added.Identifier;
                Assert.Equal(day.AddHours(10.5), added.Start);
                Assert.Equal(TimeSpan.FromMinutes(90), added.Duration);
                // Load reads the stored book, so this shows that confirming the editor also saved
                // the new appointment.
                Assert.Equal("Dentist", AppointmentCollection.Load()[identifier].Title);
                // A changed cell shows that the month draws the day's appointment.
                Assert.NotEqual(plain, Pixels(cell));
                Schedule schedule = month.ScheduleFromDay(17).Single();
                // The cell's tooltip ends with the text of the day's single schedule.
                Assert.EndsWith(schedule.ToString(), month.GetTooltip(cell));

                // With one schedule on the day, the rebuilt menu lists it first, so item 0 now
                // opens the editor on the existing appointment.
                Commander.AppointmentMenuCommand(day, month.ScheduleFromDay(17));
                Assert.Equal(schedule.ToString(), Commander.AppointmentMenu.Items[0].Text);
                // shown records the title the editor loaded, proving it opened on the stored
                // appointment.
                string shown = null;
                Choose(0, form =>
                {
                    shown = Find<TextBox>(form, "titleTextBox").Text;
                    Find<TextBox>(form, "titleTextBox").Text = "Dentist at ten";
                    Find<Button>(form, "OKbutton").PerformClick();
                });
                Assert.Equal("Dentist", shown);
                Assert.Equal("Dentist at ten", Program.Appointments.Single(appointment => appointment.Identifier == identifier).Title);
                // The edit must reach the stored book as well as the live one.
                Assert.Equal("Dentist at ten", AppointmentCollection.Load()[identifier].Title);
            }
            finally
            {
                // identifier stays Guid.Empty if the appointment was never found, and Forget
                // removes only what the book contains.
                Forget(identifier);
                Program.ActiveDate = active;
            }
        }

        [Theory]
        [InlineData("titleTextBox", "")]
        [InlineData("durationComboBox", "abc")]
        public void EditorStaysOpenOnEmptyTitleOrUnreadableDuration(string name, string text)
        {
            Gadget.Start();
            bool stayedOpen = false;
            // The timer is disposed with the editor once the test ends.
            using (AppointmentEditor editor = new AppointmentEditor())
            using (Timer later = new Timer { Interval = 300 })
            {
                DialogResult result = DialogResult.None;
                // The callback spoils one field and clicks OK; 300 ms later the timer records
                // whether the form is still visible, puts the field back and cancels so ShowDialog
                // returns.
                Gadget.WithDialogs(() => result = editor.ShowDialog(), form =>
                {
                    Control control = form.Controls.Find(name, true).Single();
                    string good = control.Text;
                    control.Text = text;
                    Find<Button>(form, "OKbutton").PerformClick();
                    // Looks again once the dialog has handled the click.
                    later.Tick += (sender, e) =>
                    {
                        later.Stop();
                        stayedOpen = form.Visible;
                        control.Text = good;
                        Find<Button>(form, "cancelButton").PerformClick();
                    };
                    later.Start();
                });
                // Staying visible means OK was refused; the result is Cancel because only the
                // cancel button closed the dialog.
                Assert.True(stayedOpen);
                Assert.Equal(DialogResult.Cancel, result);
            }
        }

        [Fact]
        public void EditorOpensWhereTheUserLeftIt()
        {
            Gadget.Start();
            // The saved location is shared user configuration, so finally puts it back.
            Point saved = Program.UserConfiguration.AppointmentDialogLocation;
            Program.UserConfiguration.AppointmentDialogLocation = new Point(120, 80);
            Point shown = Point.Empty;
            try
            {
                using (AppointmentEditor editor = new AppointmentEditor())
                    Gadget.WithDialogs(() => editor.ShowDialog(), form =>
                    {
                        // The location is read while the dialog is still shown, before cancel
                        // closes it.
                        shown = form.Location;
                        Find<Button>(form, "cancelButton").PerformClick();
                    });
                Assert.Equal(new Point(120, 80), shown);
            }
            finally
            {
                Program.UserConfiguration.AppointmentDialogLocation = saved;
            }
        }

        [Fact]
        public void MonthDescribesEachAppointmentOfADayInTimeOrder()
        {
            Gadget.Start();
            DateTime active = Program.ActiveDate;
            MonthControl month = Program.Skin.Calendar.Controls.OfType<MonthControl>().Single();
            // late is added before early, so a tooltip listing early first shows the day is sorted
            // by start time, not by order of adding.
            Appointment late = new Appointment { Title = "Late", Start = new DateTime(2026, 2, 10, 18, 0, 0) };
            Appointment early = new Appointment { Title = "Early", Start = new DateTime(2026, 2, 10, 8, 0, 0) };
            Program.Appointments.Add(late);
            Program.Appointments.Add(early);
            try
            {
                // Two settings in a row make the second a real change of date within the same
                // month, whatever the active date was before.
                Program.ActiveDate = new DateTime(2026, 2, 1);
                Program.ActiveDate = new DateTime(2026, 2, 2);
                // The tooltip for the 10th ends with early's schedule, a newline, then late's.
                Assert.EndsWith(new Schedule(early.Start, early) + Environment.NewLine + new Schedule(late.Start, late),
                    month.GetTooltip(Cell(10, DayOfWeek.Sunday)));
            }
            finally
            {
                Program.Appointments.Remove(late);
                Program.Appointments.Remove(early);
                Program.ActiveDate = active;
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ImportAsksBeforeReplacingAnAppointmentOfTheBook(bool replace)
        {
            Gadget.Start();
            Appointment own = new Appointment { Title = "Piano", Start = new DateTime(2026, 5, 4, 16, 0, 0) };
            // The copy shares own's identifier, so importing it meets an appointment already in
            // the book with another title.
            Appointment moved = new Appointment(own) { Title = "Piano moved" };
            Appointment added = new Appointment { Title = "Choir", Start = new DateTime(2026, 5, 6, 19, 0, 0) };
            string path = Path.Combine(Gadget.DataFolder, "import.cga");
            // The import file holds the changed copy and one new appointment, and is written
            // before own joins the book.
            new AppointmentCollection { moved, added }.Save(path);
            Program.Appointments.Add(own);
            try
            {
                // WithDialogs returns the texts of the dialogs it met; a form with an Open button
                // is the file dialog and gets the path, and any other form is the replace question
                // and gets Yes or No.
                List<string> texts = Gadget.WithDialogs(() => Program.Appointments.ImportAppointmentsDialog(Program.Calendar), form =>
                {
                    List<Control> controls = Gadget.Descendants(form).ToList();
                    Button open = controls.OfType<Button>().FirstOrDefault(button => button.Text.Contains("Open"));
                    if (open == null)
                    {
                        form.DialogResult = replace ? DialogResult.Yes : DialogResult.No;
                        return;
                    }
                    // The exact type and DropDown style pick the first plain, editable combo box,
                    // into which the file path is typed.
                    controls.OfType<ComboBox>().First(box => box.GetType() == typeof(ComboBox) && box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    open.PerformClick();
                });
                // Mono's message box draws its text itself, so only its buttons tell it was asked.
                Assert.Contains(texts, text => text.Contains("Yes") && text.Contains("No"));
                // No keeps the book's appointment and still imports the rest, and the saved book agrees.
                AppointmentCollection saved = AppointmentCollection.Load();
                Assert.Equal(replace ? "Piano moved" : "Piano", Program.Appointments[own.Identifier].Title);
                Assert.Equal(replace ? "Piano moved" : "Piano", saved[own.Identifier].Title);
                // The new appointment was not in the book, so it is imported whichever answer was
                // given.
                Assert.True(Program.Appointments.Contains(added.Identifier) && saved.Contains(added.Identifier));
            }
            finally
            {
                // Both identifiers are forgotten, since either may be in the book after the
                // import.
                Forget(own.Identifier);
                Forget(added.Identifier);
            }
        }

        [Fact]
        public void DueReminderSlidesTheNoticeUpAndDownAgain()
        {
            Gadget.Start();
            // A fixed now is passed to ShowDueReminders so the clock does not matter; the call
            // starts 4 minutes 30 seconds after it.
            DateTime now = new DateTime(2026, 5, 20, 12, 0, 0);
            Appointment call = new Appointment { Title = "Call", Start = now.AddMinutes(5).AddSeconds(-30) };
            Program.Appointments.Add(call);
            try
            {
                // Without a reminder set, an appointment 4.5 minutes away shows no notice.
                Program.Calendar.ShowDueReminders(now);
                Assert.False(Program.Notice.Visible);
                // Remind me 5 minutes before the start.
                Commander.AppointmentMenuCommand(call.Start.Date, new[] { new Schedule(call.Start, call) });
                // Item 0 is the call's schedule, so the editor opens on the call; the reminder is
                // switched on with list entry 1 and saved with OK.
                Choose(0, form =>
                {
                    Find<CheckBox>(form, "reminderCheckBox").Checked = true;
                    Find<ComboBox>(form, "reminderComboBox").SelectedIndex = 1;
                    Find<Button>(form, "OKbutton").PerformClick();
                });
                // With the reminder set and 4.5 minutes left, the reminder is due, so the notice
                // is shown.
                Program.Calendar.ShowDueReminders(now);
                Assert.True(Program.Notice.Visible);
                int bottom = Screen.PrimaryScreen.WorkingArea.Bottom;
                // The notice must rise until its bottom is within the working area, within 5000
                // ms.
                Assert.True(Gadget.Pump(() => Program.Notice.Bottom <= bottom, 5000));
                // up marks when the notice is fully up, to time how long it stays.
                DateTime up = DateTime.UtcNow;
                Assert.True(Gadget.Pump(() => Program.Notice.Bottom > bottom, 8000));
                // It must stay up between 4.5 and 6.5 seconds before it starts down again.
                Assert.InRange((DateTime.UtcNow - up).TotalSeconds, 4.5, 6.5);
                // After going down, the notice hides.
                Assert.True(Gadget.Pump(() => !Program.Notice.Visible, 5000));
            }
            finally
            {
                Forget(call.Identifier);
            }
        }

        [Theory]
        [InlineData(10000, 1)]
        [InlineData(2026, 13)]
        public void ScheduleRejectsYearOrMonthOutOfRange(int year, int month)
        {
            // Year 10000 lies past DateTime's last year 9999 and month 13 past 12; each must throw
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new AppointmentCollection().Schedule(year, month));
        }

        [Fact]
        public void MissingOrUnreadableBookGivesAnEmptyBook()
        {
            Gadget.Start();
            string home = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // Pointing XDG_CONFIG_HOME at a folder of its own keeps the book and log below away
            // from the user's files; finally restores the old value.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Gadget.DataFolder, "other"));
            try
            {
                // With no book file there, Load gives an empty book instead of failing.
                Assert.Empty(AppointmentCollection.Load());
                string folder = UserConfiguration.ApplicationDataPath();
                Directory.CreateDirectory(folder);
                // Text that is not a book is written where the book is read from.
                File.WriteAllText(Path.Combine(folder, "AppointmentBook.xml"), "not a book");
                Assert.Empty(AppointmentCollection.Load());
                // An unreadable book also loads empty, and the failure writes a log file into the
                // same folder.
                Assert.True(File.Exists(Path.Combine(folder, "CalendarGadget.log")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            }
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // The search covers nested controls; Single throws unless exactly one control has the
            // name, and the cast throws if it is of another type.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Clicks an item of the appointment menu. Mono's PerformClick does not raise the menu's
        /// ItemClicked (only a mouse release does), so the menu raises it as a click would.
        /// </summary>
        private static void Choose(int index, Action<Form> answer)
        {
            ToolStripItemClickedEventArgs click = new ToolStripItemClickedEventArgs(Commander.AppointmentMenu.Items[index]);
            // OnItemClicked is not public on ToolStrip, so reflection finds it; WithDialogs then
            // answers the editor the pick opens.
            MethodInfo onItemClicked = typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance);
            Gadget.WithDialogs(() => onItemClicked.Invoke(Commander.AppointmentMenu, new object[] { click }), answer);
        }

        private static Color[] Pixels(Point centre)
        {
            // The calendar window is captured, and a block of 30 by 24 pixels around the centre is
            // read row by row, so two captures compare with Assert.Equal.
            using (Bitmap shot = Gadget.Capture(Program.Calendar))
                return Enumerable.Range(-12, 24).SelectMany(y => Enumerable.Range(-15, 30).Select(x => shot.GetPixel(centre.X + x, centre.Y + y))).ToArray();
        }

        /// <summary>
        /// Takes an appointment out of the shared book and saves the book.
        /// </summary>
        private static void Forget(Guid identifier)
        {
            // The change notice is raised only after a real removal, so an identifier not in the
            // book saves nothing.
            if (Program.Appointments.Contains(identifier))
            {
                Program.Appointments.Remove(identifier);
                Program.Appointments.OnAppointmentChanged();
            }
        }
    }
}
