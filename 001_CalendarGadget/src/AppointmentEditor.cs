/*
 * Provides a modal dialog for editing one Appointment and its Recurrence. OnLoad works on its own
 * copy of the appointment, fills the option lists, and pushes every field into the controls
 * through LoadAppointment. From then on, control events write each change straight back into that
 * copy, and UpdateDialog shows or hides the recurrence controls that suit the chosen pattern.
 * Closing runs ValidateChildren, so a title, duration or interval that fails its Validating
 * handler keeps the dialog open. Callers read the edited copy back through the Appointment
 * property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace CalendarGadget {
    public class AppointmentEditor : Form {

        /// <summary>
        /// Positions of the twelve recurrsComboBox items, which InitializeComponent adds in this
        /// order. LoadAppointment maps Pattern to a position and
        /// recurrsComboBox_SelectedIndexChanged maps it back, so the item list and both switches
        /// must change together.
        /// </summary>
        const int noneIndex = 0;
        const int dailyIndex = 1;
        const int weeklyIndex = 2;
        const int dayOfMonthIndex = 3;
        const int weekOfMonthIndex = 4;
        const int yearlyIndex = 5;
        const int springIndex = 6;
        const int summerIndex = 7;
        const int autumnIndex = 8;
        const int winterIndex = 9;
        const int easterIndex = 10;
        const int adventIndex = 11;

        /// <summary>
        /// The working copy that every handler writes into. It is null until the property setter or
        /// OnLoad assigns it.
        /// </summary>
        private Appointment appointment;

        private IContainer components;
        private Label titleLabel;
        private Label categoryLabel;
        private TextBox titleTextBox;
        private ComboBox categoryComboBox;
        private TextBox descriptionTextBox;
        private ComboBox reminderComboBox;
        private Label reminderLabel;
        private Button OKbutton;
        private Button cancelButton;
        private Label startsLabel;
        private CheckBox allDayCheckBox;
        private DateTimePicker startDatePicker;
        private DateTimePicker startTimePicker;
        private GroupBox patternGroupBox;
        private Label offsetDaysLabel;
        private NumericUpDown offsetUpDown;
        private Label offsetLabel;
        private ComboBox monthlyComboBox;
        private CheckBox sundayCheckBox;
        private CheckBox saturdayCheckBox;
        private CheckBox fridayCheckBox;
        private CheckBox thursdayCheckBox;
        private CheckBox wednesdayCheckBox;
        private CheckBox tuesdayCheckBox;
        private CheckBox mondayCheckBox;
        private Label unitsLabel;
        private NumericUpDown repeatUpDown;
        private Label repeatLabel;
        private ComboBox recurrsComboBox;
        private Label recurrsLabel;
        private GroupBox appointmentGroupBox;
        private ComboBox durationComboBox;
        private Label descriptionLabel;
        private Label durationLabel;
        private GroupBox repeatGroupBox;
        private RadioButton untilRadioButton;
        private RadioButton repeatRadioButton;
        private RadioButton foreverRadioButton;
        private DateTimePicker untilDateTimePicker;
        private NumericUpDown repeatCountUpDown;
        private CheckBox reminderCheckBox;

        /// <summary>
        /// Only builds the controls. No appointment exists yet, so the setter must run before the
        /// dialog is shown if an existing appointment is to be edited.
        /// </summary>
        public AppointmentEditor() {
            InitializeComponent();
        }

        /// <summary>
        /// The setter builds a new Appointment from value and rejects null. The getter returns that
        /// working instance, so it holds the user's edits once the dialog has closed.
        /// </summary>
        public Appointment Appointment {
            get {
                return appointment;
            }

            set {
                if (value == null) {
                    throw new ArgumentNullException("value");
                }
                appointment = new Appointment(value);
            }
        }

        #region protected methods

        protected override void OnLoad(EventArgs e) {
            // set dialog to default appt if null
            if (this.appointment == null) {
                this.appointment = new Appointment();
            }

            // set default title
            if (String.IsNullOrEmpty(this.appointment.Title)) {
                this.appointment.Title = Properties.Resources.AppointmentDialogNewAppointment;
            }

            // Assigning Location raises LocationChanged, and AppointmentEditor_LocationChanged
            // writes the same point back to the configuration.
            this.Location = Program.UserConfiguration.AppointmentDialogLocation;

            // load comboBox's and then appt data into dialog
            this.LoadDurationComboBox();
            this.LoadReminderComboBox();
            // Adds every Week value, in the order of their underlying numbers as Enum.GetValues
            // returns them.
            foreach (Week week in Enum.GetValues(typeof(Week))) {
                this.monthlyComboBox.Items.Add(week);
            }
            this.LoadAppointment();

            // Called last, so handlers of the Load event see a fully populated dialog.
            base.OnLoad(e);
        }

        protected override void OnActivated(EventArgs e) {
            // Runs on every activation. Typing at once replaces the whole title, such as the
            // default new-appointment text.
            this.titleTextBox.SelectAll();
            this.titleTextBox.Focus();

            base.OnActivated(e);
        }

        protected override void OnClosing(CancelEventArgs e) {
            // forces validation for controls with CausesValidation=true
            if (!this.ValidateChildren()) {
                // Applies to any close, the Cancel button included. While one child's Validating
                // handler sets Cancel, the form stays open.
                e.Cancel = true;
            }

            base.OnClosing(e);
        }
        #endregion

        #region private form methods

        /// <summary>
        /// Pushes the working appointment into the controls. Many of these assignments raise change
        /// events whose handlers write the value straight back into the appointment, so the order
        /// below matters.
        /// </summary>
        private void LoadAppointment() {
            this.titleTextBox.Text = appointment.Title;
            this.descriptionTextBox.Text = appointment.Description;
            this.startDatePicker.Value = appointment.Start;
            this.startTimePicker.Value = appointment.Start;
            this.allDayCheckBox.Checked = appointment.AllDayEvent;
            // The duration box is editable, so this text need not match one of the preset items.
            // durationComboBox_Validating parses it back.
            this.durationComboBox.Text = appointment.Duration.ToString();
            this.reminderCheckBox.Checked = appointment.Notify;
            this.reminderComboBox.Text = appointment.Reminder.ToString();
            // Interval must lie within repeatUpDown's Minimum and Maximum, otherwise the
            // NumericUpDown Value setter throws.
            this.repeatUpDown.Value = appointment.Recurrence.Interval;
            // Raises offsetUpDown_ValueChanged when the value differs, and that handler writes the
            // same Offset back.
            this.offsetUpDown.Value = appointment.Recurrence.Offset;
            // Matches one of the boxed Week items added in OnLoad.
            this.monthlyComboBox.SelectedItem = appointment.Recurrence.Week;
            // Read before the boxes are set, since each box writes all seven back.
            bool[] weekdays = appointment.Recurrence.Weekdays;
            for (int day = 0; day < weekdays.Length; day++) {
                this.WeekdayBoxes()[day].Checked = weekdays[day];
            }

            // Patterns not listed below stay at noneIndex, which the selection handler maps to
            // Pattern.None.
            int recurrenceIndex = noneIndex;
            switch (appointment.Recurrence.Pattern) {
                case Pattern.Daily:
                    recurrenceIndex = dailyIndex;
                    break;
                case Pattern.Weekly:
                    recurrenceIndex = weeklyIndex;
                    break;
                case Pattern.DayOfMonth:
                    recurrenceIndex = dayOfMonthIndex;
                    break;
                case Pattern.WeekOfMonth:
                    recurrenceIndex = weekOfMonthIndex;
                    break;
                case Pattern.Yearly:
                    recurrenceIndex = yearlyIndex;
                    break;
                case Pattern.Spring:
                    recurrenceIndex = springIndex;
                    break;
                case Pattern.Summer:
                    recurrenceIndex = summerIndex;
                    break;
                case Pattern.Autumn:
                    recurrenceIndex = autumnIndex;
                    break;
                case Pattern.Winter:
                    recurrenceIndex = winterIndex;
                    break;
                case Pattern.Easter:
                    recurrenceIndex = easterIndex;
                    break;
                case Pattern.Advent:
                    recurrenceIndex = adventIndex;
                    break;
            } // switch
            // On first load the index moves from -1, so recurrsComboBox_SelectedIndexChanged runs,
            // writes the same Pattern back and calls UpdateDialog to show the matching controls.
            this.recurrsComboBox.SelectedIndex = recurrenceIndex;

            // The count and the date are shown before a radio button is checked, because
            // checking one writes them into the recurrence.
            this.repeatCountUpDown.Value = Math.Max(1, appointment.Recurrence.Iterate);
            // MaximumDateTime marks an endless recurrence and is left out of the picker, which
            // keeps its current date.
            if (appointment.Recurrence.End != DateTimePicker.MaximumDateTime) {
                this.untilDateTimePicker.Value = appointment.Recurrence.End;
            }
            // A nonzero Iterate wins over any End value. For example, Iterate 5 with a set End
            // date still selects the count button.
            if (appointment.Recurrence.Iterate != 0) {
                this.repeatRadioButton.Checked = true;
            } else if (appointment.Recurrence.End == DateTimePicker.MaximumDateTime) {
                this.foreverRadioButton.Checked = true;
            } else {
                this.untilRadioButton.Checked = true;
            }
        }

        /// <summary>
        /// Syncs the enabled state and visibility of controls with the working appointment. It is
        /// called after every change to AllDayEvent, Notify or Pattern.
        /// </summary>
        private void UpdateDialog() {
            // An all-day event uses only the date, so start time and duration are locked.
            this.startTimePicker.Enabled = !appointment.AllDayEvent;
            this.durationComboBox.Enabled = !appointment.AllDayEvent;
            this.reminderComboBox.Enabled = appointment.Notify;

            switch (appointment.Recurrence.Pattern) {
                case Pattern.Daily:
                    RepeatEvery(true);
                    unitsLabel.Text = Properties.Resources.AppointmentDialogDays;
                    RepeatOffset(false);
                    WeekdayCheckBoxes(false);
                    monthlyComboBox.Visible = false;
                    RepeatUntil(true);
                    break;
                case Pattern.Weekly:
                    RepeatEvery(true);
                    unitsLabel.Text = Properties.Resources.AppointmentDialogWeeks;
                    RepeatOffset(false);
                    WeekdayCheckBoxes(true);
                    monthlyComboBox.Visible = false;
                    RepeatUntil(true);
                    break;
                case Pattern.DayOfMonth:
                case Pattern.WeekOfMonth:
                    RepeatEvery(true);
                    unitsLabel.Text = Properties.Resources.AppointmentDialogMonths;
                    RepeatOffset(false);
                    // A week of month recurrence falls on the checked weekdays.
                    WeekdayCheckBoxes(appointment.Recurrence.Pattern == Pattern.WeekOfMonth);
                    monthlyComboBox.Visible = true;
                    RepeatUntil(true);
                    break;
                case Pattern.Yearly:
                    RepeatEvery(true);
                    unitsLabel.Text = Properties.Resources.AppointmentDialogYears;
                    RepeatOffset(false);
                    WeekdayCheckBoxes(false);
                    monthlyComboBox.Visible = false;
                    RepeatUntil(true);
                    break;
                case Pattern.Spring:
                case Pattern.Summer:
                case Pattern.Autumn:
                case Pattern.Winter:
                case Pattern.Easter:
                case Pattern.Advent:
                    // The season and holiday patterns take only a day offset, with no interval,
                    // weekdays, week-of-month or end rule.
                    RepeatEvery(false);
                    RepeatOffset(true);
                    WeekdayCheckBoxes(false);
                    monthlyComboBox.Visible = false;
                    RepeatUntil(false);
                    break;
                // Pattern.None, and any pattern not listed above, hides every recurrence detail.
                default:
                    RepeatEvery(false);
                    RepeatOffset(false);
                    WeekdayCheckBoxes(false);
                    monthlyComboBox.Visible = false;
                    RepeatUntil(false);
                    break;
            }
        }

        /// <summary>
        /// Shows or hides the interval row together with its units label.
        /// </summary>
        private void RepeatEvery(bool enable) {
            this.repeatLabel.Visible = enable;
            this.repeatUpDown.Visible = enable;
            this.unitsLabel.Visible = enable;
        }

        /// <summary>
        /// Hides rather than disables, so the boxes keep their checked state while hidden.
        /// </summary>
        private void WeekdayCheckBoxes(bool enable) {
            this.mondayCheckBox.Visible = enable;
            this.tuesdayCheckBox.Visible = enable;
            this.wednesdayCheckBox.Visible = enable;
            this.thursdayCheckBox.Visible = enable;
            this.fridayCheckBox.Visible = enable;
            this.saturdayCheckBox.Visible = enable;
            this.sundayCheckBox.Visible = enable;
        }

        /// <summary>
        /// Unlike the other helpers, this one disables rather than hides. It enables both inputs
        /// along with the three buttons.
        /// </summary>
        private void RepeatUntil(bool enable) {
            this.foreverRadioButton.Enabled = enable;
            this.repeatRadioButton.Enabled = enable;
            this.repeatCountUpDown.Enabled = enable;
            this.untilRadioButton.Enabled = enable;
            this.untilDateTimePicker.Enabled = enable;
        }

        /// <summary>
        /// The weekday boxes in the order of System.DayOfWeek, from Sunday.
        /// </summary>
        private CheckBox[] WeekdayBoxes() {
            return new CheckBox[] { sundayCheckBox, mondayCheckBox, tuesdayCheckBox, wednesdayCheckBox,
                thursdayCheckBox, fridayCheckBox, saturdayCheckBox };
        }

        /// <summary>
        /// Shows or hides the day offset used by the season and holiday patterns.
        /// </summary>
        private void RepeatOffset(bool enable) {
            this.offsetLabel.Visible = enable;
            this.offsetUpDown.Visible = enable;
            this.offsetDaysLabel.Visible = enable;
        }

        /// <summary>
        /// Appends 17 preset spans, from zero up to 14 days. A second call would append duplicates,
        /// so it runs once per load. Items display through TimeSpan.ToString, for example one day
        /// shows as "1.00:00:00".
        /// </summary>
        private void LoadDurationComboBox() {
            TimeSpan ts = TimeSpan.Zero;

            durationComboBox.Items.Add(ts);

            ts = new TimeSpan(0, 5, 0);
            durationComboBox.Items.Add(ts);

            ts = new TimeSpan(0, 10, 0);
            durationComboBox.Items.Add(ts);

            ts = new TimeSpan(0, 15, 0);
            durationComboBox.Items.Add(ts);
            ts = new TimeSpan(0, 30, 0);
            durationComboBox.Items.Add(ts);

            // Three arguments mean hours, minutes and seconds, so this is one hour. The
            // four-argument form below starts with days.
            ts = new TimeSpan(1, 0, 0);
            durationComboBox.Items.Add(ts);
            ts = new TimeSpan(2, 0, 0);
            durationComboBox.Items.Add(ts);
            ts = new TimeSpan(3, 0, 0);
            durationComboBox.Items.Add(ts);
            ts = new TimeSpan(4, 0, 0);
            durationComboBox.Items.Add(ts);
            ts = new TimeSpan(5, 0, 0);
            durationComboBox.Items.Add(ts);
            ts = new TimeSpan(6, 0, 0);
            durationComboBox.Items.Add(ts);
            ts = new TimeSpan(12, 0, 0);
            durationComboBox.Items.Add(ts);
            ts = new TimeSpan(18, 0, 0);
            durationComboBox.Items.Add(ts);

            ts = new TimeSpan(1, 0, 0, 0);
            durationComboBox.Items.Add(ts);
            ts = new TimeSpan(2, 0, 0, 0);
            durationComboBox.Items.Add(ts);
            ts = new TimeSpan(7, 0, 0, 0);
            durationComboBox.Items.Add(ts);
            ts = new TimeSpan(14, 0, 0, 0);
            durationComboBox.Items.Add(ts);
        }

        /// <summary>
        /// Appends six preset reminder spans, from zero to one hour. Like the duration loader, it
        /// appends on every call.
        /// </summary>
        public void LoadReminderComboBox() {
            TimeSpan ts = TimeSpan.Zero;

            reminderComboBox.Items.Add(ts);

            ts = new TimeSpan(0, 5, 0);
            reminderComboBox.Items.Add(ts);

            ts = new TimeSpan(0, 10, 0);
            reminderComboBox.Items.Add(ts);

            ts = new TimeSpan(0, 15, 0);
            reminderComboBox.Items.Add(ts);
            ts = new TimeSpan(0, 30, 0);
            reminderComboBox.Items.Add(ts);

            ts = new TimeSpan(1, 0, 0);
            reminderComboBox.Items.Add(ts);
            // Selects the zero span so the box shows a value before LoadAppointment replaces its
            // text.
            reminderComboBox.SelectedIndex = 0;
        }
        #endregion

        #region control event handlers

        /// <summary>
        /// Stores each move so OnLoad can reopen the dialog at the same place.
        /// </summary>
        private void AppointmentEditor_LocationChanged(object sender, EventArgs e) {
            Program.UserConfiguration.AppointmentDialogLocation = this.Location;
        }

        /// <summary>
        /// Empty text cancels validation, which keeps focus in the box and blocks closing. Text
        /// made only of spaces passes.
        /// </summary>
        private void titleTextBox_Validating(object sender, CancelEventArgs e) {
            if (String.IsNullOrEmpty(this.titleTextBox.Text)) {
                e.Cancel = true;
                return;
            }
            this.appointment.Title = this.titleTextBox.Text;
        }

        /// <summary>
        /// Parses the free text with TimeSpan.TryParse. For example "1:30" gives 1 hour 30 minutes
        /// and "2" gives 2 days. Text that does not parse cancels and keeps the old Duration.
        /// </summary>
        private void durationComboBox_Validating(object sender, CancelEventArgs e) {
            TimeSpan ts;
            if (!TimeSpan.TryParse(durationComboBox.Text, out ts)) {
                e.Cancel = true;
                return;
            }
            this.appointment.Duration = ts;
        }

        /// <summary>
        /// Both pickers share this handler. It takes the date from one and the time of day from the
        /// other, for example a date picker at midnight plus 14:30 gives that day at 14:30.
        /// </summary>
        private void startDateTimePicker_Validated(object sender, EventArgs e) {
            this.appointment.Start = this.startDatePicker.Value.Date.Add(this.startTimePicker.Value.TimeOfDay);
        }

        /// <summary>
        /// Writes the flag first, because UpdateDialog reads it from the appointment rather than
        /// from the box.
        /// </summary>
        private void allDayCheckBox_CheckedChanged(object sender, EventArgs e) {
            this.appointment.AllDayEvent = this.allDayCheckBox.Checked;
            UpdateDialog();
        }

        /// <summary>
        /// Writes Notify before UpdateDialog, which enables the reminder list from it.
        /// </summary>
        private void reminderCheckBox_CheckedChanged(object sender, EventArgs e) {
            this.appointment.Notify = this.reminderCheckBox.Checked;
            UpdateDialog();
        }

        /// <summary>
        /// Text that TimeSpan.TryParse does not accept leaves Reminder unchanged.
        /// </summary>
        private void reminderComboBox_Validated(object sender, EventArgs e) {
            // Runs on Validated rather than Validating, so bad text here never blocks focus or
            // closing.
            TimeSpan ts;
            if (TimeSpan.TryParse(this.reminderComboBox.Text, out ts)) {
                this.appointment.Reminder = ts;
            }
        }

        /// <summary>
        /// Any text, including empty, is accepted.
        /// </summary>
        private void descriptionTextBox_Validated(object sender, EventArgs e) {
            this.appointment.Description = this.descriptionTextBox.Text;
        }

        /// <summary>
        /// Every selection writes the Pattern, then refreshes which detail controls are visible.
        /// </summary>
        private void recurrsComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            switch (this.recurrsComboBox.SelectedIndex) {
                case dailyIndex:
                    this.appointment.Recurrence.Pattern = Pattern.Daily;
                    break;
                case weeklyIndex:
                    this.appointment.Recurrence.Pattern = Pattern.Weekly;
                    break;
                case dayOfMonthIndex:
                    this.appointment.Recurrence.Pattern = Pattern.DayOfMonth;
                    break;
                case weekOfMonthIndex:
                    this.appointment.Recurrence.Pattern = Pattern.WeekOfMonth;
                    break;
                case yearlyIndex:
                    this.appointment.Recurrence.Pattern = Pattern.Yearly;
                    break;
                case springIndex:
                    this.appointment.Recurrence.Pattern = Pattern.Spring;
                    break;
                case summerIndex:
                    this.appointment.Recurrence.Pattern = Pattern.Summer;
                    break;
                case autumnIndex:
                    this.appointment.Recurrence.Pattern = Pattern.Autumn;
                    break;
                case winterIndex:
                    this.appointment.Recurrence.Pattern = Pattern.Winter;
                    break;
                case easterIndex:
                    this.appointment.Recurrence.Pattern = Pattern.Easter;
                    break;
                case adventIndex:
                    this.appointment.Recurrence.Pattern = Pattern.Advent;
                    break;
                // Index -1, when nothing is selected, also falls here and becomes Pattern.None.
                case noneIndex:
                default:
                    this.appointment.Recurrence.Pattern = Pattern.None;
                    break;
            }
            UpdateDialog();
        }

        /// <summary>
        /// All three radio buttons share this handler, so it runs twice per switch: once for the
        /// button losing the check and once for the one gaining it. Both runs test which button is
        /// checked and write the same state.
        /// The count box and the until date share it too, so their values reach the recurrence.
        /// </summary>
        private void repeatCheckedChanged(object sender, EventArgs e) {
            if (this.foreverRadioButton.Checked) {
                // MaximumDateTime is the same no-end marker that LoadAppointment tests for when
                // choosing the forever button.
                appointment.Recurrence.End = DateTimePicker.MaximumDateTime;
                appointment.Recurrence.Iterate = 0;
                this.repeatCountUpDown.Enabled = false;
                this.untilDateTimePicker.Enabled = false;
            } else if (this.repeatRadioButton.Checked) {
                // End is left as it was. LoadAppointment checks Iterate first, so a leftover End
                // does not change which button it selects.
                appointment.Recurrence.Iterate = (int)this.repeatCountUpDown.Value;
                this.repeatCountUpDown.Enabled = true;
                this.untilDateTimePicker.Enabled = false;
            } else if (this.untilRadioButton.Checked) {
                // The whole end day counts, whatever time of day the picker holds.
                this.appointment.Recurrence.End = this.untilDateTimePicker.Value.Date.AddDays(1).AddTicks(-1);
                appointment.Recurrence.Iterate = 0;
                this.repeatCountUpDown.Enabled = false;
                this.untilDateTimePicker.Enabled = true;
            }
        }

        /// <summary>
        /// Any single box change rebuilds the whole seven-entry array from all boxes, with index 0
        /// for Sunday as WeekdayBoxes orders them.
        /// </summary>
        private void weekdayCheckBox_CheckedChanged(object sender, EventArgs e) {
            CheckBox[] boxes = this.WeekdayBoxes();
            bool[] weekdays = new bool[boxes.Length];
            for (int day = 0; day < boxes.Length; day++) {
                weekdays[day] = boxes[day].Checked;
            }
            // Assigns a fresh array each time, so the appointment never holds the array used here.
            this.appointment.Recurrence.Weekdays = weekdays;
        }

        /// <summary>
        /// Writes on every change, within the Minimum and Maximum that InitializeComponent sets on
        /// offsetUpDown.
        /// </summary>
        private void offsetUpDown_ValueChanged(object sender, EventArgs e) {
            this.appointment.Recurrence.Offset = (int)this.offsetUpDown.Value;
        }

        /// <summary>
        /// The list holds only Week values and is a DropDownList, so the selected item is always a
        /// Week while one is selected.
        /// </summary>
        private void monthlyComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            this.appointment.Recurrence.Week = (Week)this.monthlyComboBox.SelectedItem;
        }

        /// <summary>
        /// Writes Interval only when validation passes. This differs from the offset, which updates
        /// on every value change.
        /// </summary>
        private void repeatUpDown_Validating(object sender, CancelEventArgs e) {
            if (repeatUpDown.Value <= 0) {
                e.Cancel = true;
                return;
            }
            this.appointment.Recurrence.Interval = (int)repeatUpDown.Value;
        }
        #endregion

        #region dispose

        /// <summary>
        /// Disposes the components container when it exists, then lets Form dispose the controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Builds the controls and applies their text, sizes and positions from the form's
        /// resources. It also attaches every event handler used above, including the shared
        /// handlers for the weekday boxes, the start pickers and the end-rule controls.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppointmentEditor));
            this.titleLabel = new System.Windows.Forms.Label();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.reminderComboBox = new System.Windows.Forms.ComboBox();
            this.reminderLabel = new System.Windows.Forms.Label();
            this.titleTextBox = new System.Windows.Forms.TextBox();
            this.categoryComboBox = new System.Windows.Forms.ComboBox();
            this.OKbutton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.startsLabel = new System.Windows.Forms.Label();
            this.allDayCheckBox = new System.Windows.Forms.CheckBox();
            this.startDatePicker = new System.Windows.Forms.DateTimePicker();
            this.startTimePicker = new System.Windows.Forms.DateTimePicker();
            this.patternGroupBox = new System.Windows.Forms.GroupBox();
            this.offsetDaysLabel = new System.Windows.Forms.Label();
            this.offsetUpDown = new System.Windows.Forms.NumericUpDown();
            this.offsetLabel = new System.Windows.Forms.Label();
            this.monthlyComboBox = new System.Windows.Forms.ComboBox();
            this.sundayCheckBox = new System.Windows.Forms.CheckBox();
            this.saturdayCheckBox = new System.Windows.Forms.CheckBox();
            this.fridayCheckBox = new System.Windows.Forms.CheckBox();
            this.thursdayCheckBox = new System.Windows.Forms.CheckBox();
            this.wednesdayCheckBox = new System.Windows.Forms.CheckBox();
            this.tuesdayCheckBox = new System.Windows.Forms.CheckBox();
            this.mondayCheckBox = new System.Windows.Forms.CheckBox();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.repeatUpDown = new System.Windows.Forms.NumericUpDown();
            this.repeatLabel = new System.Windows.Forms.Label();
            this.recurrsComboBox = new System.Windows.Forms.ComboBox();
            this.recurrsLabel = new System.Windows.Forms.Label();
            this.appointmentGroupBox = new System.Windows.Forms.GroupBox();
            this.reminderCheckBox = new System.Windows.Forms.CheckBox();
            this.durationLabel = new System.Windows.Forms.Label();
            this.durationComboBox = new System.Windows.Forms.ComboBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.repeatGroupBox = new System.Windows.Forms.GroupBox();
            this.untilDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.repeatCountUpDown = new System.Windows.Forms.NumericUpDown();
            this.untilRadioButton = new System.Windows.Forms.RadioButton();
            this.repeatRadioButton = new System.Windows.Forms.RadioButton();
            this.foreverRadioButton = new System.Windows.Forms.RadioButton();
            this.patternGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.offsetUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repeatUpDown)).BeginInit();
            this.appointmentGroupBox.SuspendLayout();
            this.repeatGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repeatCountUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, "titleLabel");
            this.titleLabel.Name = "titleLabel";
            // 
            // categoryLabel
            // 
            resources.ApplyResources(this.categoryLabel, "categoryLabel");
            this.categoryLabel.Name = "categoryLabel";
            // 
            // descriptionTextBox
            // 
            resources.ApplyResources(this.descriptionTextBox, "descriptionTextBox");
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.Validated += new System.EventHandler(this.descriptionTextBox_Validated);
            // 
            // reminderComboBox
            // 
            this.reminderComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.reminderComboBox, "reminderComboBox");
            this.reminderComboBox.Name = "reminderComboBox";
            this.reminderComboBox.Validated += new System.EventHandler(this.reminderComboBox_Validated);
            // 
            // reminderLabel
            // 
            resources.ApplyResources(this.reminderLabel, "reminderLabel");
            this.reminderLabel.Name = "reminderLabel";
            // 
            // titleTextBox
            // 
            resources.ApplyResources(this.titleTextBox, "titleTextBox");
            this.titleTextBox.Name = "titleTextBox";
            this.titleTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.titleTextBox_Validating);
            // 
            // categoryComboBox
            // 
            this.categoryComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.categoryComboBox, "categoryComboBox");
            this.categoryComboBox.Name = "categoryComboBox";
            this.categoryComboBox.Sorted = true;
            // 
            // OKbutton
            // 
            this.OKbutton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OKbutton, "OKbutton");
            this.OKbutton.Name = "OKbutton";
            this.OKbutton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // startsLabel
            // 
            resources.ApplyResources(this.startsLabel, "startsLabel");
            this.startsLabel.Name = "startsLabel";
            // 
            // allDayCheckBox
            // 
            resources.ApplyResources(this.allDayCheckBox, "allDayCheckBox");
            this.allDayCheckBox.Name = "allDayCheckBox";
            this.allDayCheckBox.UseVisualStyleBackColor = true;
            this.allDayCheckBox.CheckedChanged += new System.EventHandler(this.allDayCheckBox_CheckedChanged);
            // 
            // startDatePicker
            // 
            resources.ApplyResources(this.startDatePicker, "startDatePicker");
            this.startDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.startDatePicker.Name = "startDatePicker";
            this.startDatePicker.Validated += new System.EventHandler(this.startDateTimePicker_Validated);
            // 
            // startTimePicker
            // 
            resources.ApplyResources(this.startTimePicker, "startTimePicker");
            this.startTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.startTimePicker.Name = "startTimePicker";
            this.startTimePicker.ShowUpDown = true;
            this.startTimePicker.Validated += new System.EventHandler(this.startDateTimePicker_Validated);
            // 
            // patternGroupBox
            // 
            this.patternGroupBox.Controls.Add(this.offsetDaysLabel);
            this.patternGroupBox.Controls.Add(this.offsetUpDown);
            this.patternGroupBox.Controls.Add(this.offsetLabel);
            this.patternGroupBox.Controls.Add(this.monthlyComboBox);
            this.patternGroupBox.Controls.Add(this.sundayCheckBox);
            this.patternGroupBox.Controls.Add(this.saturdayCheckBox);
            this.patternGroupBox.Controls.Add(this.fridayCheckBox);
            this.patternGroupBox.Controls.Add(this.thursdayCheckBox);
            this.patternGroupBox.Controls.Add(this.wednesdayCheckBox);
            this.patternGroupBox.Controls.Add(this.tuesdayCheckBox);
            this.patternGroupBox.Controls.Add(this.mondayCheckBox);
            this.patternGroupBox.Controls.Add(this.unitsLabel);
            this.patternGroupBox.Controls.Add(this.repeatUpDown);
            this.patternGroupBox.Controls.Add(this.repeatLabel);
            this.patternGroupBox.Controls.Add(this.recurrsComboBox);
            this.patternGroupBox.Controls.Add(this.recurrsLabel);
            resources.ApplyResources(this.patternGroupBox, "patternGroupBox");
            this.patternGroupBox.Name = "patternGroupBox";
            this.patternGroupBox.TabStop = false;
            // 
            // offsetDaysLabel
            // 
            resources.ApplyResources(this.offsetDaysLabel, "offsetDaysLabel");
            this.offsetDaysLabel.Name = "offsetDaysLabel";
            // 
            // offsetUpDown
            // 
            resources.ApplyResources(this.offsetUpDown, "offsetUpDown");
            this.offsetUpDown.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.offsetUpDown.Minimum = new decimal(new int[] {
            99,
            0,
            0,
            -2147483648});
            this.offsetUpDown.Name = "offsetUpDown";
            this.offsetUpDown.ValueChanged += new System.EventHandler(this.offsetUpDown_ValueChanged);
            // 
            // offsetLabel
            // 
            resources.ApplyResources(this.offsetLabel, "offsetLabel");
            this.offsetLabel.Name = "offsetLabel";
            // 
            // monthlyComboBox
            // 
            this.monthlyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.monthlyComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.monthlyComboBox, "monthlyComboBox");
            this.monthlyComboBox.Name = "monthlyComboBox";
            this.monthlyComboBox.SelectedIndexChanged += new System.EventHandler(this.monthlyComboBox_SelectedIndexChanged);
            // 
            // sundayCheckBox
            // 
            resources.ApplyResources(this.sundayCheckBox, "sundayCheckBox");
            this.sundayCheckBox.Name = "sundayCheckBox";
            this.sundayCheckBox.UseVisualStyleBackColor = true;
            this.sundayCheckBox.CheckedChanged += new System.EventHandler(this.weekdayCheckBox_CheckedChanged);
            // 
            // saturdayCheckBox
            // 
            resources.ApplyResources(this.saturdayCheckBox, "saturdayCheckBox");
            this.saturdayCheckBox.Name = "saturdayCheckBox";
            this.saturdayCheckBox.UseVisualStyleBackColor = true;
            this.saturdayCheckBox.CheckedChanged += new System.EventHandler(this.weekdayCheckBox_CheckedChanged);
            // 
            // fridayCheckBox
            // 
            resources.ApplyResources(this.fridayCheckBox, "fridayCheckBox");
            this.fridayCheckBox.Name = "fridayCheckBox";
            this.fridayCheckBox.UseVisualStyleBackColor = true;
            this.fridayCheckBox.CheckedChanged += new System.EventHandler(this.weekdayCheckBox_CheckedChanged);
            // 
            // thursdayCheckBox
            // 
            resources.ApplyResources(this.thursdayCheckBox, "thursdayCheckBox");
            this.thursdayCheckBox.Name = "thursdayCheckBox";
            this.thursdayCheckBox.UseVisualStyleBackColor = true;
            this.thursdayCheckBox.CheckedChanged += new System.EventHandler(this.weekdayCheckBox_CheckedChanged);
            // 
            // wednesdayCheckBox
            // 
            resources.ApplyResources(this.wednesdayCheckBox, "wednesdayCheckBox");
            this.wednesdayCheckBox.Name = "wednesdayCheckBox";
            this.wednesdayCheckBox.UseVisualStyleBackColor = true;
            this.wednesdayCheckBox.CheckedChanged += new System.EventHandler(this.weekdayCheckBox_CheckedChanged);
            // 
            // tuesdayCheckBox
            // 
            resources.ApplyResources(this.tuesdayCheckBox, "tuesdayCheckBox");
            this.tuesdayCheckBox.Name = "tuesdayCheckBox";
            this.tuesdayCheckBox.UseVisualStyleBackColor = true;
            this.tuesdayCheckBox.CheckedChanged += new System.EventHandler(this.weekdayCheckBox_CheckedChanged);
            // 
            // mondayCheckBox
            // 
            resources.ApplyResources(this.mondayCheckBox, "mondayCheckBox");
            this.mondayCheckBox.Name = "mondayCheckBox";
            this.mondayCheckBox.UseVisualStyleBackColor = true;
            this.mondayCheckBox.CheckedChanged += new System.EventHandler(this.weekdayCheckBox_CheckedChanged);
            // 
            // unitsLabel
            // 
            resources.ApplyResources(this.unitsLabel, "unitsLabel");
            this.unitsLabel.Name = "unitsLabel";
            // 
            // repeatUpDown
            // 
            resources.ApplyResources(this.repeatUpDown, "repeatUpDown");
            this.repeatUpDown.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.repeatUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repeatUpDown.Name = "repeatUpDown";
            this.repeatUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repeatUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.repeatUpDown_Validating);
            // 
            // repeatLabel
            // 
            resources.ApplyResources(this.repeatLabel, "repeatLabel");
            this.repeatLabel.Name = "repeatLabel";
            // 
            // recurrsComboBox
            // 
            this.recurrsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.recurrsComboBox.FormattingEnabled = true;
            this.recurrsComboBox.Items.AddRange(new object[] {
            resources.GetString("recurrsComboBox.Items"),
            resources.GetString("recurrsComboBox.Items1"),
            resources.GetString("recurrsComboBox.Items2"),
            resources.GetString("recurrsComboBox.Items3"),
            resources.GetString("recurrsComboBox.Items4"),
            resources.GetString("recurrsComboBox.Items5"),
            resources.GetString("recurrsComboBox.Items6"),
            resources.GetString("recurrsComboBox.Items7"),
            resources.GetString("recurrsComboBox.Items8"),
            resources.GetString("recurrsComboBox.Items9"),
            resources.GetString("recurrsComboBox.Items10"),
            resources.GetString("recurrsComboBox.Items11")});
            resources.ApplyResources(this.recurrsComboBox, "recurrsComboBox");
            this.recurrsComboBox.Name = "recurrsComboBox";
            this.recurrsComboBox.SelectedIndexChanged += new System.EventHandler(this.recurrsComboBox_SelectedIndexChanged);
            // 
            // recurrsLabel
            // 
            resources.ApplyResources(this.recurrsLabel, "recurrsLabel");
            this.recurrsLabel.Name = "recurrsLabel";
            // 
            // appointmentGroupBox
            // 
            this.appointmentGroupBox.Controls.Add(this.reminderCheckBox);
            this.appointmentGroupBox.Controls.Add(this.durationLabel);
            this.appointmentGroupBox.Controls.Add(this.durationComboBox);
            this.appointmentGroupBox.Controls.Add(this.descriptionLabel);
            this.appointmentGroupBox.Controls.Add(this.descriptionTextBox);
            this.appointmentGroupBox.Controls.Add(this.titleLabel);
            this.appointmentGroupBox.Controls.Add(this.reminderLabel);
            this.appointmentGroupBox.Controls.Add(this.categoryLabel);
            this.appointmentGroupBox.Controls.Add(this.startsLabel);
            this.appointmentGroupBox.Controls.Add(this.reminderComboBox);
            this.appointmentGroupBox.Controls.Add(this.categoryComboBox);
            this.appointmentGroupBox.Controls.Add(this.allDayCheckBox);
            this.appointmentGroupBox.Controls.Add(this.startTimePicker);
            this.appointmentGroupBox.Controls.Add(this.startDatePicker);
            this.appointmentGroupBox.Controls.Add(this.titleTextBox);
            resources.ApplyResources(this.appointmentGroupBox, "appointmentGroupBox");
            this.appointmentGroupBox.Name = "appointmentGroupBox";
            this.appointmentGroupBox.TabStop = false;
            // 
            // reminderCheckBox
            // 
            resources.ApplyResources(this.reminderCheckBox, "reminderCheckBox");
            this.reminderCheckBox.Name = "reminderCheckBox";
            this.reminderCheckBox.UseVisualStyleBackColor = true;
            this.reminderCheckBox.CheckedChanged += new System.EventHandler(this.reminderCheckBox_CheckedChanged);
            // 
            // durationLabel
            // 
            resources.ApplyResources(this.durationLabel, "durationLabel");
            this.durationLabel.Name = "durationLabel";
            // 
            // durationComboBox
            // 
            this.durationComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.durationComboBox, "durationComboBox");
            this.durationComboBox.Name = "durationComboBox";
            this.durationComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.durationComboBox_Validating);
            // 
            // descriptionLabel
            // 
            resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
            this.descriptionLabel.Name = "descriptionLabel";
            // 
            // repeatGroupBox
            // 
            this.repeatGroupBox.Controls.Add(this.untilDateTimePicker);
            this.repeatGroupBox.Controls.Add(this.repeatCountUpDown);
            this.repeatGroupBox.Controls.Add(this.untilRadioButton);
            this.repeatGroupBox.Controls.Add(this.repeatRadioButton);
            this.repeatGroupBox.Controls.Add(this.foreverRadioButton);
            resources.ApplyResources(this.repeatGroupBox, "repeatGroupBox");
            this.repeatGroupBox.Name = "repeatGroupBox";
            this.repeatGroupBox.TabStop = false;
            // 
            // untilDateTimePicker
            // 
            resources.ApplyResources(this.untilDateTimePicker, "untilDateTimePicker");
            this.untilDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.untilDateTimePicker.Name = "untilDateTimePicker";
            this.untilDateTimePicker.ValueChanged += new System.EventHandler(this.repeatCheckedChanged);
            // 
            // repeatCountUpDown
            // 
            resources.ApplyResources(this.repeatCountUpDown, "repeatCountUpDown");
            this.repeatCountUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repeatCountUpDown.Name = "repeatCountUpDown";
            this.repeatCountUpDown.ValueChanged += new System.EventHandler(this.repeatCheckedChanged);
            this.repeatCountUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // untilRadioButton
            // 
            resources.ApplyResources(this.untilRadioButton, "untilRadioButton");
            this.untilRadioButton.Name = "untilRadioButton";
            this.untilRadioButton.TabStop = true;
            this.untilRadioButton.UseVisualStyleBackColor = true;
            this.untilRadioButton.CheckedChanged += new System.EventHandler(this.repeatCheckedChanged);
            // 
            // repeatRadioButton
            // 
            resources.ApplyResources(this.repeatRadioButton, "repeatRadioButton");
            this.repeatRadioButton.Name = "repeatRadioButton";
            this.repeatRadioButton.TabStop = true;
            this.repeatRadioButton.UseVisualStyleBackColor = true;
            this.repeatRadioButton.CheckedChanged += new System.EventHandler(this.repeatCheckedChanged);
            // 
            // foreverRadioButton
            // 
            resources.ApplyResources(this.foreverRadioButton, "foreverRadioButton");
            this.foreverRadioButton.Name = "foreverRadioButton";
            this.foreverRadioButton.TabStop = true;
            this.foreverRadioButton.UseVisualStyleBackColor = true;
            this.foreverRadioButton.CheckedChanged += new System.EventHandler(this.repeatCheckedChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.repeatGroupBox);
            this.Controls.Add(this.patternGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.OKbutton);
            this.Controls.Add(this.appointmentGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AppointmentEditor";
            this.ShowInTaskbar = false;
            this.LocationChanged += new System.EventHandler(this.AppointmentEditor_LocationChanged);
            this.patternGroupBox.ResumeLayout(false);
            this.patternGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.offsetUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repeatUpDown)).EndInit();
            this.appointmentGroupBox.ResumeLayout(false);
            this.appointmentGroupBox.PerformLayout();
            this.repeatGroupBox.ResumeLayout(false);
            this.repeatGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repeatCountUpDown)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
