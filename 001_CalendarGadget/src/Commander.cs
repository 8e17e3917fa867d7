using System;
using System.Globalization;
using System.Windows.Forms;

namespace CalendarGadget
{
	/// <summary>
	/// Runs the commands that controls carry in OnClickCommand.
	/// </summary>
	internal static class Commander
	{
		#region Representation
		private const string newAppointment = "New Appointment...";
		/// <summary>
		/// The menus are made once and reused; the year and appointment menus are filled anew
		/// each time they open.
		/// </summary>
		private static YearMenu yearMenu;
		private static ContextMenuStrip monthMenu;
		private static ContextMenuStrip appointmentMenu;
		#endregion

		#region Commands
		internal static void ExitCommand() {
			Application.Exit();
		}

		internal static void PreviousMonthCommand() {
			// AddMonths clamps the day, so 31 March goes back to 28 or 29 February.
			Program.ActiveDate = Program.ActiveDate.AddMonths(-1);
		}

		internal static void NextMonthCommand() {
			Program.ActiveDate = Program.ActiveDate.AddMonths(1);
		}

		internal static void PreviousYearCommand() {
			Program.ActiveDate = Program.ActiveDate.AddYears(-1);
		}

		internal static void NextYearCommand() {
			Program.ActiveDate = Program.ActiveDate.AddYears(1);
		}

		internal static void GoToTodayCommand() {
			Program.ActiveDate = DateTime.Today;
		}

		/// <summary>
		/// Shows the years around the active one at the cursor.
		/// </summary>
		internal static void YearMenuCommand() {
			YearMenu.Show(Cursor.Position);
		}

		/// <summary>
		/// Shows the twelve month names of the current culture at the cursor.
		/// </summary>
		internal static void MonthMenuCommand() {
			MonthMenu.Show(Cursor.Position);
		}

		/// <summary>
		/// Shows the day's appointments, each opening the editor on it, and an entry that opens
		/// the editor on a new appointment of that day.
		/// </summary>
		/// <param name="date">Day the new appointment starts on.</param>
		/// <param name="schedules">Appointments of the day, or null for none.</param>
		internal static void AppointmentMenuCommand(DateTime date, Schedule[] schedules) {
			AppointmentMenu.Items.Clear();
			if (schedules != null) {
				foreach (Schedule schedule in schedules) {
					AppointmentMenu.Items.Add(schedule.ToString()).Tag = schedule.Appointment;
				}
			}
			Appointment appointment = new Appointment();
			// The new appointment starts on that day at the current hour.
			appointment.Start = date.Date.AddHours(DateTime.Now.Hour);
			AppointmentMenu.Items.Add(newAppointment).Tag = appointment;
			AppointmentMenu.Show(Cursor.Position);
		}
		#endregion

		#region Menus
		internal static YearMenu YearMenu {
			get {
				if (yearMenu == null) {
					yearMenu = new YearMenu();
					yearMenu.ItemClicked += YearMenuItemClicked;
				}
				return yearMenu;
			}
		}

		internal static ContextMenuStrip MonthMenu {
			get {
				if (monthMenu == null) {
					monthMenu = new ContextMenuStrip();
					for (int month = 1; month <= 12; month++) {
						monthMenu.Items.Add(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month)).Tag = month;
					}
					monthMenu.ItemClicked += MonthMenuItemClicked;
				}
				return monthMenu;
			}
		}

		internal static ContextMenuStrip AppointmentMenu {
			get {
				if (appointmentMenu == null) {
					appointmentMenu = new ContextMenuStrip();
					appointmentMenu.ItemClicked += AppointmentMenuItemClicked;
				}
				return appointmentMenu;
			}
		}
		#endregion

		#region Menu handlers
		private static void YearMenuItemClicked(object sender, ToolStripItemClickedEventArgs e) {
			int year = int.Parse(e.ClickedItem.Text, CultureInfo.CurrentCulture);
			Program.ActiveDate = Program.ActiveDate.AddYears(year - Program.ActiveDate.Year);
		}

		private static void MonthMenuItemClicked(object sender, ToolStripItemClickedEventArgs e) {
			Program.ActiveDate = Program.ActiveDate.AddMonths((int)e.ClickedItem.Tag - Program.ActiveDate.Month);
		}

		/// <summary>
		/// Edits the chosen appointment; on OK it replaces the one with its identifier, or joins
		/// the book, and the book is saved.
		/// </summary>
		private static void AppointmentMenuItemClicked(object sender, ToolStripItemClickedEventArgs e) {
			// The menu is closed first, so it does not stay open under the dialog.
			AppointmentMenu.Close();
			using (AppointmentEditor editor = new AppointmentEditor()) {
				editor.Appointment = (Appointment)e.ClickedItem.Tag;
				if (editor.ShowDialog() == DialogResult.OK) {
					Appointment appointment = editor.Appointment;
					Program.Appointments.Remove(appointment.Identifier);
					Program.Appointments.Add(appointment);
					Program.Appointments.OnAppointmentChanged();
				}
			}
		}
		#endregion
	}
}
