using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Xml.Serialization;

namespace CalendarGadget
{
	/// <summary>
	/// This control provides all the functionality need to produce
	/// formatted text as part of the calendar's appearance.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TextControl : ControlBase
	{
		private string text = string.Empty;

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="TextControl"/> class.
		/// </summary>
		public TextControl() : base() {
			// Defaults a new text control to the name "Text" at 10,10 from its origin.
			this.Name = "Text";
			this.Location = new Point(10, 10);
		}
		#endregion

		#region Object Model
		[XmlElement("Text")]
		[Category("Appearance")]
		[Description("Text can contain formatting references (see documentation)")]
		[DisplayName("Text")]
		public string Text {
			get {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(TextControl).Name);
				}
				return this.text; 
			}

			set {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(TextControl).Name);
				}
				if (value == null) {
					throw new ArgumentNullException("value", typeof(TextControl).Name);
				}
				// perform set only when their is a change
				if (text.CompareTo(value) != 0) {
					this.text = value;
					OnPropertyChanged(EventArgs.Empty);
				}
			}
		} // end: Public Property Text
		#endregion

		protected override void DrawControl(Graphics graphics) {
			if (IsDisposed()) {
				throw new ObjectDisposedException(typeof(TextControl).Name);
			}
			if (graphics == null) {
				throw new ArgumentNullException("graphics", typeof(TextControl).Name);
			}

			// Get a Brush and a Rectangle required for drawing text into the bitmap
			Brush brush = new SolidBrush(Color);
			// The rectangle starts at the origin, so the graphics passed in is expected to be
			// already positioned at the control's location.
			Rectangle r = new Rectangle(Point.Empty, Size);

			// Format the text and draw it into the rectangle
			string s = FormatTooltip(this.text, Date, string.Empty);
			graphics.DrawString(s, Font, brush, r, StringFormat);
			brush.Dispose();
		}

		#region ControlBase Members
		[XmlIgnore]
		public override int Interval {
			get {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(TextControl).Name);
				}

				// Text without a "{1" reference never changes,
				// which prevents any unneccessary drawing.
				if (!text.Contains("{1")) {
					return int.MaxValue;
				}

				return 1;
			}
		}
		#endregion

		#region ICloneable Members

		public override object Clone() {
			if (IsDisposed()) {
				throw new ObjectDisposedException(typeof(TextControl).Name);
			}
			return new TextControl(this);
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="TextControl"/> class
		/// by copying the state of another instance.
		/// Enables Clone, particularly for derived classes.
		/// </summary>
		/// <param name="right">The instance to copy</param>
		protected TextControl(TextControl right) : base(right) {
			if (right == null) {
				throw new ArgumentNullException("right", typeof(TextControl).Name);
			}

			// Strings are immutable, so sharing the reference is enough for an independent copy.
			this.text = right.text;
		}
	}
}
