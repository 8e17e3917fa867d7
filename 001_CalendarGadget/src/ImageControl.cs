using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace CalendarGadget
{
	/// <summary>
	/// This control uses embedded skin information for
	/// determining what image to display.
	/// The embedded skin information may be either a single
	/// image or a list of images.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ImageControl : ControlBase
	{
		/// <summary>
		/// Holds one name per period; ImageName cycles through them by month.
		/// </summary>
		private StringCollection imageReferences = new StringCollection();
		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageControl"/> class.
		/// </summary>
		public ImageControl() : base() {
			this.Name = "Image";
		}

		#endregion

		#region Object Model
		/// <summary>
		/// Name(s) of the image(s) inside the skin
		/// </summary>
		[Editor(typeof(ImageCollectionEditor), typeof(UITypeEditor))]
		[Category("Appearance")]
		[Description("Names of images to use in this control")]
		[DisplayName("Images")]
		[XmlElement("ImageNames", typeof(StringCollection))]
		public StringCollection ImageNames {
			get {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(ImageControl).Name);
				}
				return imageReferences;
			}

			set {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(ImageControl).Name);
				}
				if (value == null) {
					throw new ArgumentNullException("value", typeof(ImageControl).Name);
				}

				// This compares references, so assigning a different collection with the same
				// names still raises the event and replaces the list.
				if (!imageReferences.Equals(value)) {
					imageReferences = value;
					OnPropertyChanged(EventArgs.Empty);
				}
			}
		} // end: Property ImageNames

		public void Add(string ir) {
			if (IsDisposed()) {
				throw new ObjectDisposedException(typeof(ImageControl).Name);
			}

			// The name is added without checks; null or unknown names are accepted and only fail
			// to draw.
			imageReferences.Add(ir);
			OnPropertyChanged(EventArgs.Empty);
		}

		public void RemoveAt(int index) {
			if (IsDisposed()) {
				throw new ObjectDisposedException(typeof(ImageControl).Name);
			}

			// RemoveAt throws ArgumentOutOfRangeException for an invalid index before any event is
			// raised.
			imageReferences.RemoveAt(index);
			OnPropertyChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Extract the detail out of the definition.
		/// </summary>
		[Browsable(false)]
		public string ImageName {
			get {
				if (IsDisposed()) {
					throw new ObjectDisposedException(typeof(ImageControl).Name);
				}

				string returnValue = string.Empty;
				if (imageReferences.Count != 0) {
					// Month 1..12 maps onto the list by remainder, e.g. 3 names and month 5:
					// (5-1)%3 = 1, the second name; a single name is used every month.
					returnValue = imageReferences[(this.Date.Month - 1) % imageReferences.Count];
				}
				return returnValue;
			}
		} // end: Property ImageName
		#endregion

		protected override void DrawControl(Graphics graphics) {
			if (graphics == null) {
				throw new ArgumentNullException("graphics", typeof(ImageControl).Name);
			}

			// Draw the image selected for the current month
			// at the upper left corner.
			Image image = Program.Skin.GetImage(ImageName);
			// A name not found in the skin draws nothing rather than failing.
			if (image != null) {
				graphics.DrawImage(image, Point.Empty);
			}
		}

		#region ControlBase Members

		protected override void Dispose(bool managed) {
			base.Dispose(managed);
		}
		#endregion

		#region ICloneable Members

		public override object Clone() {
			if (IsDisposed()) {
				throw new ObjectDisposedException(typeof(ImageControl).Name);
			}
			return new ImageControl(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageControl"/> class
		/// by copying the state of another instance.
		/// Enables Clone, particularly for derived classes.
		/// </summary>
		/// <param name="right">The instance to copy</param>
		protected ImageControl(ImageControl right) : base(right) {
			if (right == null) {
				throw new ArgumentNullException("right", typeof(ImageControl).Name);
			}

			// Names are copied into this instance's own list so edits to the copy do not touch the
			// source.
			foreach (string imageReference in right.imageReferences) {
				imageReferences.Add(imageReference);
			}
		}
		#endregion
	}
}
