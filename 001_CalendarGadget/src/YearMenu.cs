using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace CalendarGadget
{
	/// <summary>
	/// Context menu of years around Program.ActiveDate, rebuilt every time it opens so it follows
	/// the active date.
	/// </summary>
	internal class YearMenu : ContextMenuStrip
	{
		public YearMenu()
		{
			InitializeComponent();
		}

		public YearMenu(IContainer container)
		{
			if (container == null) throw new ArgumentNullException("container", typeof(YearMenu).Name);

			container.Add(this);

			InitializeComponent();

			BuildMenu();
		}

		protected override void OnOpening(CancelEventArgs e)
		{
			BuildMenu();

			base.OnOpening(e);
		}

		private void BuildMenu()
		{
			this.Items.Clear();

			int centerYear = Program.ActiveDate.Year;
			// A year divisible by 100 starts from the previous century. Example: 2000 gives 1900,
			// 2024 gives 2000.
			int topCentury = centerYear % 100 == 0 ? centerYear - (centerYear % 100) - 100 :
											   centerYear - (centerYear % 100);

			// Add decade items from the beginning of the century to just before the central years.
			int yr;
			// Decade entries stop before the ten single years centerYear-5 to centerYear+4.
			for (yr = topCentury; yr < centerYear - 5; yr += 10)
			{
				this.Items.Add(yr.ToString(CultureInfo.CurrentCulture));
			}

			// Add items for each of the central years.
			for (yr = centerYear - 5; yr < centerYear + 5; yr++)
			{
				// Add an item which shows the year.
				this.Items.Add(yr.ToString(CultureInfo.CurrentCulture));
			}

			// Add regular menu items for each decade to the end of the century
			for (; topCentury <= centerYear; topCentury += 100)
			{
			}
			// Decades start after the last central year, centerYear+4. Example: centerYear 2024
			// lists 2030 through 2100, since the empty loop above moved topCentury to the first
			// century past centerYear.
			for (yr = (centerYear + 4) / 10 * 10 + 10; yr <= topCentury; yr += 10)
			{
				this.Items.Add(yr.ToString(CultureInfo.CurrentCulture));
			}
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Name = "yearMenuStrip";
		}

		#endregion
	}
}
