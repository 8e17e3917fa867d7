/*
 * Checks appointment recurrence through the appointment editor and also directly through GetDates.
 * Each editor row opens AppointmentEditor under Gadget.WithDialogs, sets the controls named in its
 * settings string and presses OK. The edited appointment is then saved to a book file, loaded back
 * and scheduled for one month. A second editor opens on the loaded copy, asserts the same settings
 * and cancels. The interval theory runs GetDates on a worker task with a time limit.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalendarGadget;
using Xunit;

namespace CalendarGadget.Tests
{
    public class RecurrenceTests
    {
        /// <summary>
        /// Each pattern of the editor's list, with its own controls set, reaches the Recurrence,
        /// goes through the book file and back, gives the days of the month, and shows again in
        /// the editor. The appointment starts on Tuesday 6 January 2026 at 09:00 unless a row sets
        /// another day.
        /// </summary>
        [Theory]
        [InlineData(1, "repeatUpDown=3;untilRadioButton;untilDateTimePicker=2026-01-15", 2026, 1, new[] { 6, 9, 12, 15 })]
        [InlineData(1, "startDatePicker=2026-12-30;repeatRadioButton;repeatCountUpDown=3", 2027, 1, new[] { 1 })]
        [InlineData(2, "repeatUpDown=2;tuesdayCheckBox;thursdayCheckBox;repeatRadioButton;repeatCountUpDown=4", 2026, 1, new[] { 6, 8, 20, 22 })]
        [InlineData(3, "repeatUpDown=2", 2026, 3, new[] { 6 })]
        [InlineData(3, "startDatePicker=2027-01-31", 2027, 3, new[] { 31 })]
        [InlineData(4, "monthlyComboBox=4;fridayCheckBox", 2026, 1, new[] { 30 })]
        [InlineData(4, "monthlyComboBox=0;mondayCheckBox;fridayCheckBox", 2026, 2, new[] { 2, 6 })]
        [InlineData(5, "reminderCheckBox;reminderComboBox=1", 2027, 1, new[] { 6 })]
        [InlineData(6, "offsetUpDown=1", 2026, 3, new[] { 21 })]
        [InlineData(7, "", 2026, 6, new[] { 21 })]
        [InlineData(8, "", 2026, 9, new[] { 23 })]
        [InlineData(9, "", 2026, 12, new[] { 21 })]
        [InlineData(10, "offsetUpDown=-2", 2026, 4, new[] { 3 })]
        [InlineData(11, "", 2026, 11, new[] { 29 })]
        public void EditorPatternReachesTheMonth(int index, string settings, int year, int month, int[] days)
        {
            Gadget.Start();
            // The pattern index goes first. The first row becomes
            // recurrsComboBox=1;repeatUpDown=3;untilRadioButton;untilDateTimePicker=2026-01-15,
            // every third day from 6 January up to the 15th: 6, 9, 12 and 15.
            settings = "recurrsComboBox=" + index + (settings.Length > 0 ? ";" + settings : "");
            Appointment edited = Edit(new Appointment { Title = "Lesson", Start = new DateTime(2026, 1, 6, 9, 0, 0) }, form =>
            {
                foreach (string setting in settings.Split(';'))
                    Set(form, setting, true);
                Click(form, "OKbutton");
            });
            // The combo box index is taken as the Pattern value itself.
            Assert.Equal((Pattern)index, edited.Recurrence.Pattern);

            string path = Path.Combine(Gadget.DataFolder, "recurrence.cga");
            new AppointmentCollection { edited }.Save(path);
            // Saving and loading again checks the recurrence after a round trip through the file.
            Appointment loaded = AppointmentCollection.Load(path).Single();
            // Only the days of the month's occurrences are compared, in order.
            Schedule[] schedules = new AppointmentCollection { loaded }.Schedule(year, month);
            Assert.Equal(days, schedules.Select(schedule => schedule.Date.Day));
            // The weekly row's count of 4 ends it before its fifth occurrence, 3 February.
            if (index == 2)
                Assert.Empty(new AppointmentCollection { loaded }.Schedule(year, month + 1));
            // Up to index 5, every occurrence must keep the 09:00 start.
            if (index <= 5)
                Assert.All(schedules, schedule => Assert.Equal(new TimeSpan(9, 0, 0), schedule.Date.TimeOfDay));

            // With set false, each setting is asserted against the loaded copy shown in the
            // editor, and Cancel then closes it.
            Edit(loaded, form =>
            {
                foreach (string setting in settings.Split(';'))
                    Set(form, setting, false);
                Click(form, "cancelButton");
            });
        }

        [Theory]
        [InlineData(Pattern.Daily)]
        [InlineData(Pattern.Weekly)]
        [InlineData(Pattern.DayOfMonth)]
        [InlineData(Pattern.WeekOfMonth)]
        [InlineData(Pattern.Yearly)]
        public async Task IntervalBelowOneGivesNoDates(Pattern pattern)
        {
            Appointment appointment = new Appointment { Start = new DateTime(2025, 1, 6) };
            appointment.Recurrence.Pattern = pattern;
            appointment.Recurrence.Interval = 0;
            appointment.Recurrence.Weekdays = Enumerable.Repeat(true, 7).ToArray();
            // GetDates must finish before the 5 s delay. If WhenAny returns the delay task
            // instead, Assert.Same fails.
            Task<DateTime[]> dates = Task.Run(() => appointment.GetDates(2026));
            Assert.Same(dates, await Task.WhenAny(dates, Task.Delay(5000)));
            // An interval of 0 must give no dates for any listed pattern, even with all seven
            // weekdays on.
            Assert.Empty(await dates);
        }

        /// <summary>
        /// Opens the editor on the appointment; answer must close it. Returns the edited copy. A
        /// failed check in answer closes the editor and fails the test.
        /// </summary>
        private static Appointment Edit(Appointment appointment, Action<Form> answer)
        {
            // Holds an exception raised in answer, so it can be thrown once ShowDialog has
            // returned.
            Exception failure = null;
            using (AppointmentEditor editor = new AppointmentEditor())
            {
                editor.Appointment = appointment;
                Gadget.WithDialogs(() => editor.ShowDialog(), form =>
                {
                    // Disposing the form ends its ShowDialog, so a failed check does not leave the
                    // editor open.
                    try { answer(form); }
                    catch (Exception exception) { failure = exception; form.Dispose(); }
                });
                if (failure != null)
                    throw failure;
                // Read after the editor closes, whether OK or Cancel closed it.
                return editor.Appointment;
            }
        }

        /// <summary>
        /// Sets ("name=value", or "name" to check a box) or asserts the value of a control.
        /// </summary>
        private static void Set(Form form, string setting, bool set)
        {
            string[] parts = setting.Split('=');
            // Searches every depth, and Single fails when the name is missing or found twice.
            Control control = form.Controls.Find(parts[0], true).Single();
            // A setting must name a control that the chosen pattern shows.
            Assert.True(control.Visible, parts[0]);
            if (control is NumericUpDown)
            {
                if (set) ((NumericUpDown)control).Value = decimal.Parse(parts[1], CultureInfo.InvariantCulture);
                else Assert.Equal(decimal.Parse(parts[1], CultureInfo.InvariantCulture), ((NumericUpDown)control).Value);
            }
            else if (control is ComboBox)
            {
                if (set) ((ComboBox)control).SelectedIndex = int.Parse(parts[1], CultureInfo.InvariantCulture);
                else Assert.Equal(int.Parse(parts[1], CultureInfo.InvariantCulture), ((ComboBox)control).SelectedIndex);
            }
            else if (control is DateTimePicker)
            {
                // Dates are written yyyy-MM-dd and parsed with the invariant culture; an assert
                // compares only the date part.
                DateTime value = DateTime.Parse(parts[1], CultureInfo.InvariantCulture);
                if (set) ((DateTimePicker)control).Value = value;
                else Assert.Equal(value, ((DateTimePicker)control).Value.Date);
            }
            else
            {
                CheckBox box = control as CheckBox;
                RadioButton radio = control as RadioButton;
                // A bare name only ever checks a box or a radio button, and in assert mode it must
                // be checked.
                if (set && box != null) box.Checked = true;
                else if (set) radio.Checked = true;
                else Assert.True(box != null ? box.Checked : radio.Checked, parts[0]);
            }
        }

        private static void Click(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true).Single()).PerformClick();
        }
    }
}
