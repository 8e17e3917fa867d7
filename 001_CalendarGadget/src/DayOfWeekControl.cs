using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;

namespace CalendarGadget
{
	/// <summary>
	/// This control displays a weekday naming according to properties.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DayOfWeekControl : ControlBase {
		private WeekdaysControl.WeekdayNameStyle weekdayStyle;

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="DayOfWeekControl"/> class.
		/// </summary>
		public DayOfWeekControl() {
			this.Name = "Day of Week";
		} // end: Constructor
		#endregion

		#region Object Model
		[XmlElement("WeekdayStyle")]
		[DisplayName("Weekday Style")]
		[Description("Determines how weekdays are displayed")]
		[Category("Appearance")]
		public WeekdaysControl.WeekdayNameStyle WeekdayStyle {
			get {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(DayOfWeekControl).Name);
				}

				return this.weekdayStyle;
			}

			set {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(DayOfWeekControl).Name);
				}

				if (this.weekdayStyle != value) {
					this.weekdayStyle = value;
					OnPropertyChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		protected override void DrawControl(Graphics graphics) {
			if (IsDisposed()) {
				throw new ObjectDisposedException(typeof(DayOfWeekControl).Name);
			}
			if (graphics == null) {
				throw new ArgumentNullException("graphics", typeof(DayOfWeekControl).Name);
			}

			// Get a Rectangle required for drawing text into the bitmap
			Rectangle rect = new Rectangle(Point.Empty, Size);

			// Determine what to render.
			string content = string.Empty;
			switch (weekdayStyle) {
			case WeekdaysControl.WeekdayNameStyle.AbbreviatedName: {
					content = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(Date.DayOfWeek);
					break;
				}

			case WeekdaysControl.WeekdayNameStyle.TwoLetters:
			case WeekdaysControl.WeekdayNameStyle.OneLetter: {
					content = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(Date.DayOfWeek);
					// Cut from the abbreviated name; a culture whose abbreviation is shorter keeps it whole.
					content = content.Substring(0, Math.Min(content.Length, (weekdayStyle == WeekdaysControl.WeekdayNameStyle.OneLetter) ? 1 : 2));
					break;
				}

			case WeekdaysControl.WeekdayNameStyle.FullName:
			// FullName and any unrecognised value both draw the full day name.
			default: {
					content = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(Date.DayOfWeek);
					break;
				}
			}
			// Casing uses the current culture, matching the culture used to fetch the name.
			switch (CharacterCase) {
			case System.Windows.Forms.CharacterCasing.Lower: {
					content = content.ToLower(CultureInfo.CurrentCulture);
					break;
				}
			case System.Windows.Forms.CharacterCasing.Upper: {
					content = content.ToUpper(CultureInfo.CurrentCulture);
					break;
				}
			case System.Windows.Forms.CharacterCasing.Normal: {
					break;
				}
			}

			// Draw the text into the rectangle
			using (Brush brush = new SolidBrush(this.Color)) {
				graphics.DrawString(content, Font, brush, rect, StringFormat);
			}
		}

		#region ICloneable Members
		public override object Clone() {
			if (IsDisposed()) {
				throw new ObjectDisposedException(typeof(DayOfWeekControl).Name);
			}
			return new DayOfWeekControl(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DayOfWeekControl"/> class
		/// by copying the state of another instance.
		/// Enables Clone, particularly for derived classes.
		/// </summary>
		/// <param name="right">The instance to copy</param>
		protected DayOfWeekControl(DayOfWeekControl right) : base(right) {
			if (right == null) {
				throw new ArgumentNullException("right", typeof(DayOfWeekControl).Name);
			}

			this.weekdayStyle = right.weekdayStyle;
		}
		#endregion
	}
}
