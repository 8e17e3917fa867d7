using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;

namespace CalendarGadget
{
	/// <summary>
	/// This control displays a single find on the canvas,
	/// using the specifications provided by the inherited member.
	/// Normally, this is the title, such is the month.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TitleControl : ControlBase {
		#region Public Types
		/// <summary>
		/// Use to select naming style.
		/// </summary>
		public enum TitleNameStyle {
			[Description("Full Name")]
			FullName,
			[Description("Abbreviated Name")]
			AbbreviatedName
		}
		#endregion

		/// <summary>
		/// Defaults to FullName, the first enum value.
		/// </summary>
		private TitleNameStyle titleStyle;
		private string imageName = string.Empty;

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="TitleControl"/> class.
		/// </summary>
		public TitleControl() : base() {
			this.Name = "Title";
		}
		#endregion

		#region Object Model
		/// <summary>
		/// Controls how month is displayed.
		/// </summary>
		[Description("Controls how the title is displayed")]
		[DisplayName("Title Style")]
		[XmlElement("TitleStyle")]
		[Category("Appearance")]
		public TitleNameStyle TitleStyle {
			get {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(TitleControl).Name);
				}
				return titleStyle;
			}

			set {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(TitleControl).Name);
				}
				if (this.titleStyle != value) {
					this.titleStyle = value;
					OnPropertyChanged(EventArgs.Empty);
				}
			}
		} // end: Public Property TitleStyle

		/// <summary>
		/// Get or set useage for overall image to be used.
		/// If specified in the skin, this is a single widget with all the names.
		/// </summary>
		[Editor(typeof(ImageSelectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("Appearance")]
		[XmlElement("ImageName")]
		[DisplayName("Image Name")]
		[Description("Image with names of month to display")]
		public string ImageName {
			get {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(TitleControl).Name);
				}
				return imageName;
			}

			set {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(TitleControl).Name);
				}
				if (value == null) {
					throw new ArgumentNullException("value", typeof(TitleControl).Name);
				}

				// Raises the event only when the name really changes.
				if (imageName != value) {
					imageName = value;
					OnPropertyChanged(EventArgs.Empty);
				}
			}
		} // end: Public Property ImageName
		#endregion

		protected override void DrawControl(Graphics graphics) {
			if (IsDisposed()) {
				throw new ObjectDisposedException(typeof(TitleControl).Name);
			}
			if (graphics == null) {
				throw new ArgumentNullException("graphics", typeof(TitleControl).Name);
			}

			Rectangle rect = new Rectangle(Point.Empty, Size);

			// This odd-looking code allows either to fetch
			// either a single image that contains all the text strings or to
			// fetch each of the text strings as a graphic.
			Image image = Program.Skin.GetImage(imageName);
			if (image == null) {
				// Determine what to render.
				string content = (titleStyle == TitleNameStyle.FullName) ? CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(this.Date.Month) : CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(Date.Month);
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

				// Get a Brush and a Rectangle required for drawing text into the bitmap
				Brush brush = new SolidBrush(Color);
				// Draw the text into the rectangle
				graphics.DrawString(content, Font, brush, rect, StringFormat);
				brush.Dispose();
			} else {
				// The image is a vertical strip of 12 equal bands, one per month, e.g. 100x240
				// gives 100x20 bands and March starts at y=40; integer division drops any
				// remainder rows.
				Size size = new Size(image.Size.Width, image.Size.Height / 12);
				Point offset = new Point(0, (size.Height * (Date.Month - 1)));
				Rectangle portion = new Rectangle(offset, size);
				Image graphic = Skin.GetImagePart(image, portion);
				if (graphic != null) {
					graphics.DrawImage(graphic, Point.Empty);
					// The extracted part is disposed here, so GetImagePart must return a new
					// image, not the skin's own.
					graphic.Dispose();
				}
			}
		}

		#region ICloneable Members
		public override object Clone() {
			if (IsDisposed()) {
				throw new ObjectDisposedException(typeof(TitleControl).Name);
			}
			return new TitleControl(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TitleControl"/> class
		/// by copying the state of another instance.
		/// Enables Clone, particularly for derived classes.
		/// </summary>
		/// <param name="right">The instance to copy</param>
		protected TitleControl(TitleControl right) : base(right) {
			if (right == null) {
				throw new ArgumentNullException("right", typeof(TitleControl).Name);
			}

			// Both fields are value or immutable types, so copying is enough for an independent
			// clone.
			this.titleStyle = right.titleStyle;
			this.imageName = right.imageName;
		}
		#endregion
	}
}
