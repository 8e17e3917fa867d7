/*
 * A borderless form whose look comes from the calendar part of the program's skin; ApplySkin is
 * the one path by which it is redrawn, and it is called on load, when the border setting changes
 * and on redraw ticks. The redraw timer re-arms itself from the skin's interval after each tick.
 * The reminder timer checks the appointments of this month and the next once a minute. Menu items
 * hand their work to the skin editor, the appointment book and Commander.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace CalendarGadget {
    /// <summary>
    /// The calendar face. Its right-click menu starts the jobs no control reaches, a timer redraws
    /// it while a control changes over time, and a minute timer shows the notice when a reminder
    /// falls due.
    /// </summary>
    public class Calendar : SkinableForm {
        /// <summary>
        /// Starts false, matching the unchecked menu item, so no outlines show until the item is
        /// checked.
        /// </summary>
        private bool showBorders;

        public Calendar() {
            InitializeComponent();
            Icon = Properties.Resources.CalendarGadget;
            Text = Properties.Resources.ApplicationTitle;
        }

        /// <summary>
        /// Read from Program.Skin on each access rather than stored, so it follows whatever skin
        /// Program holds at that moment.
        /// </summary>
        public override Skinlet Skinlet {
            get { return Program.Skin.Calendar; }
        }

        /// <summary>
        /// Gets or sets whether every control is outlined.
        /// </summary>
        public bool ShowBorders {
            get { return showBorders; }
            set {
                // Only a real change redraws, so setting the same value again does nothing.
                if (showBorders != value) {
                    showBorders = value;
                    ApplySkin();
                }
            }
        }

        /// <summary>
        /// The skin is applied before base.OnLoad, so Load handlers already see the skinned form.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            ApplySkin();
            base.OnLoad(e);
        }

        private void editSkinToolStripMenuItem_Click(object sender, EventArgs e) {
            // Keeps to one skin editor: an open one is brought to the front instead of a second
            // being made.
            foreach (Form form in Application.OpenForms) {
                if (form is SkinEditor) {
                    form.Activate();
                    return;
                }
            }
            var editor = new SkinEditor();
            editor.Skin = Program.Skin;
            editor.Show();
        }

        private void importAppointmentsToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                Program.Appointments.ImportAppointmentsDialog(this);
            } catch (Exception exception) {
                // A file that is not an appointment book cannot be read.
                Program.Alert(exception.Message);
            }
        }

        private void showBordersToolStripMenuItem_Click(object sender, EventArgs e) {
            // CheckOnClick has already toggled the item when Click runs, so Checked holds the new
            // state.
            ShowBorders = showBordersToolStripMenuItem.Checked;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
            Commander.ExitCommand();
        }

        private void redrawTimer_Tick(object sender, EventArgs e) {
            // int.MaxValue is taken to mean no timed redraws. For example, 250 redraws and re-arms
            // at 250 ms, while int.MaxValue skips the redraw and re-arms at 1000 ms.
            int interval = Program.Skin.Interval;
            if (interval < int.MaxValue) {
                ApplySkin();
            }
            // Without a control that changes over time the timer only looks again each second, so
            // a clock added in the skin editor starts to tick.
            redrawTimer.Interval = Math.Min(interval, 1000);
        }

        private void reminderTimer_Tick(object sender, EventArgs e) {
            ShowDueReminders(DateTime.Now);
        }

        /// <summary>
        /// Shows the notice when an appointment with a reminder reached its reminder time, its
        /// lead time before the occurrence, within the last minute. The next month's occurrences
        /// are read too, for a reminder that comes before the month turns.
        /// </summary>
        internal void ShowDueReminders(DateTime now) {
            // For example, on 31 January AddMonths gives the last day of February, so February's
            // schedule is read too.
            DateTime next = now.AddMonths(1);
            foreach (Schedule schedule in Program.Appointments.Schedule(now.Year, now.Month).Concat(Program.Appointments.Schedule(next.Year, next.Month))) {
                // For example, a 15-minute reminder on a 10:00 occurrence gives 09:45.
                DateTime remind = schedule.Date - schedule.Appointment.Reminder;
                // The window (now minus one minute, now] matches the minute between reminder
                // ticks. Each due appointment calls Show, so several falling due together call it
                // several times.
                if (schedule.Appointment.Notify && remind > now.AddMinutes(-1) && remind <= now) {
                    Program.Notice.Show();
                }
            }
        }

        /// <summary>
        /// Owns the context menu and both timers, which Dispose releases through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem editSkinToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importAppointmentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showBordersToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Timer redrawTimer;
        private System.Windows.Forms.Timer reminderTimer;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both timers start enabled at construction, so reminders are checked from the first
        /// minute even before the form loads.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editSkinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importAppointmentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showBordersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redrawTimer = new System.Windows.Forms.Timer(this.components);
            this.reminderTimer = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editSkinToolStripMenuItem,
            this.importAppointmentsToolStripMenuItem,
            this.showBordersToolStripMenuItem,
            this.toolStripSeparator,
            this.exitToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            // 
            // editSkinToolStripMenuItem
            // 
            this.editSkinToolStripMenuItem.Name = "editSkinToolStripMenuItem";
            this.editSkinToolStripMenuItem.Text = "Edit Skin...";
            this.editSkinToolStripMenuItem.Click += new System.EventHandler(this.editSkinToolStripMenuItem_Click);
            // 
            // importAppointmentsToolStripMenuItem
            // 
            this.importAppointmentsToolStripMenuItem.Name = "importAppointmentsToolStripMenuItem";
            this.importAppointmentsToolStripMenuItem.Text = "Import Appointments...";
            this.importAppointmentsToolStripMenuItem.Click += new System.EventHandler(this.importAppointmentsToolStripMenuItem_Click);
            // 
            // showBordersToolStripMenuItem
            // 
            this.showBordersToolStripMenuItem.CheckOnClick = true;
            this.showBordersToolStripMenuItem.Name = "showBordersToolStripMenuItem";
            this.showBordersToolStripMenuItem.Text = "Show Borders";
            this.showBordersToolStripMenuItem.Click += new System.EventHandler(this.showBordersToolStripMenuItem_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // redrawTimer
            // 
            this.redrawTimer.Enabled = true;
            this.redrawTimer.Interval = 1000;
            this.redrawTimer.Tick += new System.EventHandler(this.redrawTimer_Tick);
            // 
            // reminderTimer
            // 
            this.reminderTimer.Enabled = true;
            this.reminderTimer.Interval = 60000;
            this.reminderTimer.Tick += new System.EventHandler(this.reminderTimer_Tick);
            // 
            // Calendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(350, 260);
            this.ContextMenuStrip = this.contextMenuStrip;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Calendar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
