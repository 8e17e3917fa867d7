/*
 * Holds a calendar gadget skin: a named image collection plus two skinlets, Calendar and Notice,
 * each with a background and a list of controls. Change events from the images and the skinlets
 * are turned into this skin's PropertyChanged event, whose argument lists the forms to redraw:
 * Calendar for calendar changes, Notice for notice changes, both for image changes. Skins come
 * from the embedded resource, from code-built defaults or from a file, and are written back
 * through XmlSerializer under one fixed XML namespace. Most instance members throw
 * ObjectDisposedException once Dispose has run.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CalendarGadget
{
	/// <summary>
	/// Represents skin of the Calendar Gadget.
	/// </summary>
	public sealed class Skin
		: IDisposable, ICloneable
	{
		#region Constants

		/// <summary>
		/// Default XML namespace for serializing and deserializing skins; DefaultSkin, Save and
		/// Load all use it, so a change here stops existing skin files from loading.
		/// </summary>
		private const string nameSpace = "CalendarGadget.Skin";
		/// <summary>
		/// Used both as the key of the image stored in Images and as the name of the background
		/// control that the default factories create.
		/// </summary>
		private const string backgroundName = "Background";

		#endregion

		#region Fields

		private bool disposed;
		private bool enableActiveControlBorders;
		/// <summary>
		/// Runtime editing state only; the property is XmlIgnore, so the active control is never
		/// saved with the skin.
		/// </summary>
		private ControlBase activeControl;
		private ImageCollection images;
		private Skinlet calendar;
		private Skinlet notice;
		private string name;
		private string author;
		private string copyright;
		private string comments;

		#endregion

		#region Events

		public event EventHandler<PropertyChangedEventArgs> PropertyChanged;

		#endregion Events

		#region Constructors

		/// <summary>
		/// Creates empty skinlets and subscribes to their events and to the image collection, so
		/// later changes raise PropertyChanged. No background is set, so a skin built only this way
		/// has null backgrounds, which Load would reject.
		/// </summary>
		public Skin()
		{
			images = new ImageCollection();
			images.PropertyChanged += ImageChangedHandler;
			calendar = new Skinlet("Calendar");
			calendar.PropertyChanged += CalendarChangedHandler;
			notice = new Skinlet("Notice");
			notice.PropertyChanged += NoticeChangedHandler;
		}

		#endregion Constructors

		#region Static methods

		public static Skin DefaultSkin()
		{
			// The embedded resource holds the skin XML as raw bytes, decoded below as UTF-8.
			byte[] byteArray = Properties.Resources.DefaultSkin;

			// Converting Byte[] to String
			string xmlText = Encoding.UTF8.GetString(byteArray);

			using (TextReader reader = new StringReader(xmlText))
			{
				// The namespace must match the one used by Save, or deserialization of the
				// resource fails.
				XmlSerializer xs = new XmlSerializer(typeof(Skin), nameSpace);
				return (Skin)xs.Deserialize(reader);
			}
		}

		/// <summary>
		/// Gives a skinlet a background control named after the shared background image and
		/// subscribes ImageChangedHandler, so changing that background asks both forms to redraw.
		/// </summary>
		private void DefaultBackground(Skinlet skinlet)
		{
			skinlet.BackgroundImage = new BackgroundControl();
			skinlet.BackgroundImage.Name = Skin.backgroundName;
			skinlet.BackgroundImage.Add(Skin.backgroundName);
			skinlet.BackgroundImage.PropertyChanged += ImageChangedHandler;
		}

		/// <summary>
		/// Builds a complete default layout in code from a bundled background image and fixed
		/// positions and fonts, without reading any XML.
		/// </summary>
		public static Skin DefaultSkinFailsafe()
		{
			Skin skin = new Skin();

			// background image
			skin.images.Add(Skin.backgroundName, Properties.Resources.DefaultBackground);

			// calendar
			skin.DefaultBackground(skin.Calendar);

			// title
			TitleControl titleControl = new TitleControl();
			// Title sits at x 75..275, y 25..55 in skin pixels.
			titleControl.Location = new Point(75, 25);
			titleControl.Size = new Size(200, 30);
			titleControl.Font = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold);
			skin.Calendar.Controls.Add(titleControl);

			// weekdays
			WeekdaysControl weekdaysControl = new WeekdaysControl();
			// 250 wide with 35-pixel cells fits seven weekday columns in 245 pixels.
			weekdaysControl.Location = new Point(50, 65);
			weekdaysControl.Size = new Size(250, 20);
			weekdaysControl.CellSize = new Size(35, 20);
			weekdaysControl.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
			skin.Calendar.Controls.Add(weekdaysControl);

			// month
			MonthControl monthControl = new MonthControl();
			// Starts at y 85, just below the weekday row at y 65 with height 20; 150 pixels of
			// height hold six rows of 25-pixel cells.
			monthControl.Location = new Point(50, 85);
			monthControl.Size = new Size(250, 150);
			monthControl.CellSize = new Size(35, 25);
			monthControl.Font = new Font(FontFamily.GenericSansSerif, 15, FontStyle.Italic);
			skin.Calendar.Controls.Add(monthControl);

			// year
			YearControl yearControl = new YearControl();
			// Spans x 250..300, the right end of the title row; Far alignment pushes the year to
			// that right edge.
			yearControl.Location = new Point(250, 25);
			yearControl.Size = new Size(50, 20);
			yearControl.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
			yearControl.StringFormat.Alignment = StringAlignment.Far;
			yearControl.StringFormat.LineAlignment = StringAlignment.Near;
			skin.Calendar.Controls.Add(yearControl);

			// notice
			skin.DefaultBackground(skin.Notice);

			// text
			TextControl text = new TextControl();
			text.Location = new Point(75, 25);
			text.Size = new Size(200, 30);
			text.Text = Properties.Resources.ApplicationTitle;
			text.Font = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold);
			skin.Notice.Controls.Add(text);

			return skin;
		}

		/// <summary>
		/// Minimal editable skin: only the shared background image and a background on each
		/// skinlet, with no controls.
		/// </summary>
		public static Skin NewSkin()
		{
			Skin skin = new Skin();

			skin.images.Add(Skin.backgroundName, Properties.Resources.DefaultBackground);
			skin.DefaultBackground(skin.Calendar);
			skin.DefaultBackground(skin.Notice);

			return skin;
		}

		#endregion Static methods

		#region Properties

		/// <summary>
		/// Gets or sets Calendar skinlet
		/// </summary>
		[Browsable(false)]
		public Skinlet Calendar
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				return this.calendar;
			}
			set
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}
				// Null is refused, so the skinlet is never left unset after construction.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				// Assigning the same skinlet again does nothing; otherwise the handler moves from
				// the old skinlet to the new one so only the current skinlet can raise events.
				if (this.calendar != value)
				{
					if (this.calendar != null)
					{
						this.calendar.PropertyChanged -= CalendarChangedHandler;
					}

					this.calendar = value;
					this.calendar.PropertyChanged += CalendarChangedHandler;
				}
			}
		}

		/// <summary>
		/// Gets or sets Notice skinlet
		/// </summary>
		[Browsable(false)]
		public Skinlet Notice
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				return this.notice;
			}
			set
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				// Same handler swap as Calendar, using NoticeChangedHandler.
				if (this.notice != value)
				{
					if (this.notice != null)
					{
						this.notice.PropertyChanged -= NoticeChangedHandler;
					}

					this.notice = value;
					this.notice.PropertyChanged += NoticeChangedHandler;
				}
			}
		}

		/// <summary>
		/// Raises PropertyChanged if anyone is subscribed; the argument says which forms must
		/// redraw.
		/// </summary>
		private void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, e);
			}
		}

		#region Event handlers

		private void CalendarChangedHandler(object sender, EventArgs e)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(Program.Calendar));
		}

		private void NoticeChangedHandler(object sender, EventArgs e)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(Program.Notice));
		}

		/// <summary>
		/// An image can be used by either skinlet, so both forms are listed for redraw.
		/// </summary>
		private void ImageChangedHandler(object sender, EventArgs e)
		{
			PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs();
			eventArgs.AddForm(Program.Calendar);
			eventArgs.AddForm(Program.Notice);
			OnPropertyChanged(eventArgs);
		}

		#endregion Event handlers

		/// <summary>
		/// Gets or sets the name of skin
		/// </summary>
		[Category("Design")]
		[XmlAttribute("Name")]
		[DisplayName("Name")]
		[Description("Name of skin")]
		public string Name
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				return this.name;
			}
			set
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				// The event is raised only when the value really changes, with an argument listing
				// no forms.
				if (this.name != value)
				{
					this.name = value;
					OnPropertyChanged(new PropertyChangedEventArgs());
				}
			}
		}

		/// <summary>
		/// Gets or sets the author of skin
		/// </summary>
		[Category("Design")]
		[XmlAttribute("Author")]
		[DisplayName("Author")]
		[Description("Author's name")]
		public string Author
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				return this.author;
			}
			set
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				if (this.author != value)
				{
					this.author = value;
					OnPropertyChanged(new PropertyChangedEventArgs());
				}
			}
		}

		/// <summary>
		/// Gets or sets the copyright of skin
		/// </summary>
		[Category("Design")]
		[XmlAttribute("Copyright")]
		[DisplayName("Copyright")]
		[Description("Copyright notice")]
		public string Copyright
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				return this.copyright;
			}
			set
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				if (this.copyright != value)
				{
					this.copyright = value;
					OnPropertyChanged(new PropertyChangedEventArgs());
				}
			}
		}

		/// <summary>
		/// Gets or sets the comments of skin
		/// </summary>
		[Category("Design")]
		[XmlElement("Comments")]
		[DisplayName("Comments")]
		[Description("Additional comments")]
		public string Comments
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				return this.comments;
			}
			set
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				if (this.comments != value)
				{
					this.comments = value;
					OnPropertyChanged(new PropertyChangedEventArgs());
				}
			}
		}

		/// <summary>
		/// Returns name of type
		/// </summary>
		/// <returns>Name of type</returns>
		public override string ToString()
		{
			if (disposed)
			{
				throw new ObjectDisposedException(typeof(Skin).Name);
			}

			// Returns the full type name, not the skin's Name.
			return this.GetType().ToString();
		}

		/// <summary>
		/// Gets collection of images
		/// </summary>
		[XmlElement("Images", typeof(ImageCollection))]
		[Browsable(false)]
		public ImageCollection Images
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				return this.images;
			}
		}

		#endregion Properties

		/// <summary>
		/// Gets minimum interval to refresh
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public int Interval
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}

				// Starts at int.MaxValue, so a Calendar with no controls returns int.MaxValue.
				// Only Calendar controls are read; Notice controls do not affect the result.
				int interval = int.MaxValue;

				foreach (ControlBase c in this.Calendar.Controls)
				{
					interval = Math.Min(c.Interval, interval);
				}

				return interval;
			}
		}

		/// <summary>
		/// Gets image from skin by its name
		/// </summary>
		/// <param name="imageName">Name of image</param>
		/// <returns>Image or <c>null</c> if not available</returns>
		public Image GetImage(string imageName)
		{
			if (disposed)
			{
				throw new ObjectDisposedException(typeof(Skin).Name);
			}

			// A null name returns null instead of reaching the collection lookup.
			if (imageName == null)
			{
				return null;
			}

			Image image = null;
			// Contains is checked first so an unknown name returns null instead of going through
			// the indexer.
			if (this.Images.Contains(imageName))
			{
				image = this.Images[imageName].Image;
			}
			return image;
		}

		/// <summary>
		/// Gets part of image
		/// </summary>
		/// <param name="image">Original image</param>
		/// <param name="rectangle">Area to retrieve</param>
		/// <returns>Image part</returns>
		public static Image GetImagePart(Image image, Rectangle rectangle)
		{
			if (image == null)
			{
				throw new ArgumentNullException("image", typeof(Skin).Name);
			}

			// A rectangle with zero or negative width or height returns null instead of an empty
			// bitmap.
			if (rectangle.Width <= 0 || rectangle.Height <= 0)
			{
				return null;
			}

			// Copies the area 1:1 in pixels; for example rectangle (10, 20, 30, 40) gives a 30 by
			// 40 bitmap holding source pixels x 10..39, y 20..59. The caller owns the new bitmap.
			Image imagePart = new Bitmap(rectangle.Width, rectangle.Height);

			Graphics g = Graphics.FromImage(imagePart);
			g.DrawImage(image,
				new Rectangle(0, 0, rectangle.Width, rectangle.Height),
				rectangle,
				GraphicsUnit.Pixel);
			g.Dispose();

			return imagePart;
		}

		/// <summary>
		/// Save current skin
		/// </summary>
		/// <param name="path">Path to save the skin</param>
		/// <param name="owner">Owner</param>
		/// <returns><c>true</c> if saved; otherwise <c>false</c></returns>
		public bool Save(string path, IWin32Window owner)
		{
			if (disposed)
			{
				throw new ObjectDisposedException(typeof(Skin).Name);
			}

			// With a null or empty path the user picks a file; cancelling returns false and writes
			// nothing.
			if (String.IsNullOrEmpty(path))
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = "Calendar Gadget Skin files (*.cgs)|*.cgs|All files (*.*)|*.*";
				dlg.DefaultExt = "cgs";
				dlg.SupportMultiDottedExtensions = true;
				if (dlg.ShowDialog(owner) != DialogResult.OK)
				{
					dlg.Dispose();
					return false;
				}
				path = dlg.FileName;
				dlg.Dispose();
			}
			try
			{
				using (TextWriter textWriter = new StreamWriter(path))
				{
					XmlSerializer xs = new XmlSerializer(typeof(Skin), Skin.nameSpace);
					xs.Serialize(textWriter, this);
					textWriter.Flush();

					// Reached only after Serialize returned, so the configured skin file name
					// points to a written file.
					Program.UserConfiguration.SkinFileName = path;

					return true;
				}
			}
			catch (Exception exception)
			{
				// Write errors are shown to the user and reported as false, not thrown.
				Program.Alert(exception.Message);
			}
			return false;
		}

		/// <summary>
		/// Loads skin from file
		/// </summary>
		/// <param name="path">Path to the file to load</param>
		/// <returns>Skin or <c>null</c> if invalid</returns>
		public static Skin Load(string path)
		{
			Skin skin = null;
			TextReader textReader = null;
			try
			{
				textReader = new StreamReader(path);
				XmlSerializer xs = new XmlSerializer(typeof(Skin), Skin.nameSpace);
				skin = (Skin)xs.Deserialize(textReader);

				// A file that parses but lacks either background is rejected: the half-built skin
				// is disposed, the error is logged and null is returned.
				if (skin.Calendar.BackgroundImage == null ||
					skin.Notice.BackgroundImage == null)
				{
					skin.Dispose();
					skin = null;
					Program.LogError("Invalid skin");
				}
			}
			catch(Exception exception)
			{
				// Read and parse errors are logged and then rethrown, so callers must handle
				// exceptions as well as a null result.
				Program.LogError(exception.ToString());
				throw;
			}
			finally
			{
				if (textReader != null)
				{
					textReader.Dispose();
				}
			}
			return skin;
		}

		/// <summary>
		/// Gets or sets whether control borders are shown
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public bool EnableActiveControlBorders
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}
				return this.enableActiveControlBorders;
			}
			set
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}
				this.enableActiveControlBorders = value;
			}
		}

		/// <summary>
		/// Gets or sets current control
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public ControlBase ActiveControl
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}
				return this.activeControl;
			}
			// Setting the same control again does nothing. Otherwise the previous control always
			// loses its border, and the new one gets a border only while
			// EnableActiveControlBorders is true.
			set
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skin).Name);
				}
				if (this.activeControl == value)
				{
					return;
				}

				ControlBase prevControl = this.activeControl;

				// Remember current control
				this.activeControl = value;

				// Refresh previous control
				if (prevControl != null)
				{
					prevControl.ShowBorder = false;
				}

				// Update active control borders
				if (this.activeControl != null && this.enableActiveControlBorders)
				{
					this.activeControl.ShowBorder = true;
				}
			}
		}

		/// <summary>
		/// Gets control under mouse
		/// </summary>
		/// <param name="point">Hit point</param>
		/// <returns>Hit control or null for none</returns>
		public ControlBase HitTest(Point point)
		{
			if (disposed)
			{
				throw new ObjectDisposedException(typeof(Skin).Name);
			}

			ControlBase control = Calendar.HitTest(point);

			if (control == null)
			{
				control = Notice.HitTest(point);
			}

			return control;
		}

		/// <summary>
		/// Saves all pictures stored in the skin
		/// </summary>
		public void ExportImages()
		{
			try
			{
				string desktopFolder = Path.GetFullPath(
					Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
				// The skin name is reduced to word characters, dots, underscores and hyphens, so
				// "My Skin/v2" becomes the folder "MySkinv2" on the desktop.
				string skinFolder = Path.GetFullPath(Path.Combine(
					desktopFolder,
					Regex.Replace(this.Name, @"[^\w\._-]", "")));

				// The folder must be the desktop itself or lie below it; a name like ".." resolves
				// to the desktop's parent and is refused. A name that strips to empty resolves to
				// the desktop and is accepted.
				if (!String.Equals(skinFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
						desktopFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
						StringComparison.OrdinalIgnoreCase) &&
					!IsInFolder(desktopFolder, skinFolder))
				{
					throw new InvalidOperationException("Invalid skin name: " + this.Name);
				}

				Directory.CreateDirectory(skinFolder);

				foreach (ImageHolder imageHolder in this.Images)
				{
					// Nameless images are skipped, and so are names that would resolve outside the
					// skin folder.
					if (String.IsNullOrEmpty(imageHolder.Name))
					{
						continue;
					}

					string fileName = Path.GetFullPath(Path.Combine(skinFolder, imageHolder.Name));
					if (!IsInFolder(skinFolder, fileName))
					{
						continue;
					}
					imageHolder.Save(fileName);
				}
			}
			catch (Exception exception)
			{
				// Any failure, including a null Name rejected by Regex.Replace, is shown to the
				// user instead of thrown.
				Program.Alert(exception.Message);
			}
		}

		/// <summary>
		/// Checks whether a full path lies below a folder
		/// </summary>
		private static bool IsInFolder(string folder, string path)
		{
			// The separator is appended so that a sibling whose name merely starts with the
			// folder's name does not count; for "C:\Desk", "C:\Desktop\a.png" is refused while
			// "C:\Desk\a.png" is accepted. The comparison ignores case.
			string root = folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
				+ Path.DirectorySeparatorChar;
			return path.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Removes selected control
		/// </summary>
		public void RemoveControl(ControlBase control)
		{
			// Calendar is checked first; a control in neither skinlet is left alone with no error.
			if (this.Calendar.Controls.Contains(control))
			{
				this.Calendar.Controls.Remove(control);
			}
			else if(this.Notice.Controls.Contains(control))
			{
				this.Notice.Controls.Remove(control);
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Releases all resources used by the <c>Skin</c>
		/// </summary>
		public void Dispose()
		{
			// A second call does nothing.
			if (disposed)
			{
				return;
			}
			try
			{
				activeControl = null;

				if (images != null)
				{
					// Each handler is removed before its part is disposed, so disposing the parts
					// cannot raise PropertyChanged through this skin.
					images.PropertyChanged -= ImageChangedHandler;
					images.Dispose();
					images = null;
				}

				if (calendar != null)
				{
					calendar.PropertyChanged -= CalendarChangedHandler;
					calendar.Dispose();
					calendar = null;
				}

				if (notice != null)
				{
					notice.PropertyChanged -= NoticeChangedHandler;
					notice.Dispose();
					notice = null;
				}
			}
			finally
			{
				// Set in finally so the skin counts as disposed even if disposing a part throws.
				disposed = true;
			}
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Creates copy of this skin
		/// </summary>
		/// <returns>Copy of new skin</returns>
		public object Clone()
		{
			if (disposed)
			{
				throw new ObjectDisposedException(typeof(Skin).Name);
			}

			// Clones the parts through the private copy constructor; the clone is not disposed and
			// has no active control.
			return new Skin(this);
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="right">Source</param>
		private Skin(Skin right)
		{
			// The image collection gets its handler directly, while the skinlets go through the
			// Calendar and Notice setters, which subscribe their handlers.
			this.images = (ImageCollection)right.images.Clone();
			this.images.PropertyChanged += ImageChangedHandler;
			this.Calendar = (Skinlet)right.Calendar.Clone();
			this.Notice = (Skinlet)right.Notice.Clone();
			// Metadata strings are shared with the source; string is immutable in .NET, so later
			// edits to either skin do not affect the other.
			this.name = right.name;
			this.author = right.author;
			this.copyright = right.copyright;
			this.comments = right.comments;
		}

		#endregion
	}

	/// <summary>
	/// Represents event argument for PropertyChanged event
	/// </summary>
	public class PropertyChangedEventArgs : EventArgs
	{
		#region Fields

		/// <summary>
		/// Starts empty; the parameterless constructor leaves it empty, which means no particular
		/// form was named.
		/// </summary>
		private Collection<SkinableForm> formsCollection = new Collection<SkinableForm>();

		#endregion Fields

		public PropertyChangedEventArgs()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <c>PropertyChangedEventArgs</c> class
		/// </summary>
		/// <param name="form">Skinable form</param>
		public PropertyChangedEventArgs(SkinableForm form)
		{
			AddForm(form);
		}

		/// <summary>
		/// Adds new form to be updated
		/// </summary>
		/// <param name="form">New skinable form</param>
		public void AddForm(SkinableForm form)
		{
			// Null forms are ignored and each form is stored once, so adding Calendar twice still
			// lists one entry.
			if (form == null)
			{
				return;
			}
			if (!formsCollection.Contains(form))
			{
				formsCollection.Add(form);
			}
		}

		/// <summary>
		/// Gets collection of forms
		/// </summary>
		public Collection<SkinableForm> Forms
		{
			// Returns the live collection, so callers can change it directly.
			get
			{
				return formsCollection;
			}
		}
	}
}
