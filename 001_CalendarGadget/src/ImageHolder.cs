using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using CalendarGadget.Properties;

namespace CalendarGadget
{
	/// <summary>
	/// Holds a named image and exposes it to property grids as an expandable object; all members
	/// except Clone, Save and Update throw ObjectDisposedException after Dispose.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class ImageHolder : IDisposable, ICloneable, IXmlSerializable
	{
		// ----- IDisposable-----
		private bool disposed = false;

		public void Dispose()
		{
			if (disposed) return;

			try
			{
				if (image != null)
				{
					image.Dispose();
					image = null;
				}
			}
			finally
			{
				// Set in finally so a failing image Dispose still leaves the holder marked
				// disposed and a second call returns at once.
				disposed = true;
			}
		}

		// ----- ICloneable -----
		public object Clone()
		{
			// Copies the name and a clone of the image, so disposing the copy never disposes this
			// holder's image; throws if the image is null.
			return new ImageHolder() { name = name, image = (Image)image.Clone() };
		}

		// ----- IXmlSerializable-----
		public XmlSchema GetSchema()
		{
			if (disposed) throw new ObjectDisposedException(typeof(ImageHolder).Name);

			return null;
		}

		/// <summary>
		/// Expects the wrapper element holding a Name element, then an Image element holding base64
		/// PNG bytes, in that order; this mirrors WriteXml.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			if (disposed) throw new ObjectDisposedException(typeof(ImageHolder).Name);
			if (reader == null) throw new ArgumentNullException("reader", typeof(ImageHolder).Name);

			// Consumes the start tag of the wrapper the serializer leaves the reader on.
			reader.ReadStartElement();

			// Sets through the property so a read that changes the name raises PropertyChanged;
			// the image below is set directly and raises nothing.
			Name = reader.ReadElementString();

			// Read the encoded image.
			string str = reader.ReadElementString();

			// Convert base64 encoded string to a byte array.
			byte[] buffer = Convert.FromBase64String(str);
			// The stream stays open for the image's lifetime, as GDI+ reads from it later.
			image = Image.FromStream(new MemoryStream(buffer));

			// Consumes the end tag of the enclosing element so the serializer resumes after this
			// holder.
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			if (disposed) throw new ObjectDisposedException(typeof(ImageHolder).Name);
			if (writer == null) throw new ArgumentNullException("writer", typeof(ImageHolder).Name);

			// Element names here must match the order ReadXml reads them in, since ReadXml reads
			// by position rather than by name.
			writer.WriteElementString("Name", Name);
			using (MemoryStream stream = new MemoryStream())
			{
				// Write the image into a memory stream.
				image.Save(stream, ImageFormat.Png);

				// Read the image in as a byte array.
				byte[] buffer = stream.ToArray();

				// Convert the data into a base64 encoded string.
				string base64String = Convert.ToBase64String(buffer);

				// Write the encoded image.
				writer.WriteElementString("Image", base64String);
			}
		}

		private string name = "Image"; // Default name.

		public string Name
		{
			get
			{
				if (disposed) throw new ObjectDisposedException(typeof(ImageHolder).Name);

				return name;
			}
			set
			{
				if (disposed) throw new ObjectDisposedException(typeof(ImageHolder).Name);

				if (value == null) throw new ArgumentNullException("Name", typeof(ImageHolder).Name);

				if (name != value)
				{
					name = value;
					OnPropertyChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Silently does nothing when the file is missing or cannot be loaded; ImageFromFile has
		/// already alerted the user in the second case.
		/// </summary>
		public void Update(string path)
		{
			if (System.IO.File.Exists(path))
			{
				Image img = ImageFromFile(path);
				if (img != null)
				{
					Image = img;
				}
			}
		}

		public override string ToString()
		{
			return Name;
		}

		private Image image;

		public Image Image
		{
			get
			{
				if (disposed) throw new ObjectDisposedException(typeof(ImageHolder).Name);

				return image;
			}
			set
			{
				if (disposed) throw new ObjectDisposedException(typeof(ImageHolder).Name);
				// Rejecting null keeps Image non-null for Clone, Save and WriteXml once it has
				// been set.
				if (value == null) throw new ArgumentNullException("Image", typeof(ImageHolder).Name); // We don't want a valid object to wink out of existance.

				if (!object.ReferenceEquals(image, value))
				{
					// The holder owns its image, so the one it replaces is released.
					if (image != null) image.Dispose();
					image = value;
					OnPropertyChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Returns a 32bpp ARGB image, redrawing other formats into a new bitmap so drop shadows
		/// and transparency can be composited; returns null after alerting on a bad or missing
		/// file.
		/// </summary>
		public static Image ImageFromFile(string path)
		{
			Image img;
			try
			{
				img = Image.FromFile(path);
				// Image.FromFile keeps the file locked; when a copy is made here the original is
				// disposed, which releases that lock.
				if (img.PixelFormat != PixelFormat.Format32bppArgb)
				{

					Bitmap bmp = new Bitmap(img.Size.Width, img.Size.Height, PixelFormat.Format32bppArgb);
					Graphics g = Graphics.FromImage(bmp);
					g.DrawImage(img, 0, 0);

					Image temp = img;
					img = bmp;

					g.Dispose();
					temp.Dispose();
				}
			}
			catch (OutOfMemoryException ex)
			{
				Program.LogError(ex.ToString());
				Program.Alert(Resources.ImageOutOfMemory);
				return null;
			}
			catch (System.IO.FileNotFoundException ex)
			{
				Program.LogError(ex.ToString());
				Program.Alert(String.Format(CultureInfo.CurrentCulture, Resources.FileNotFound, path));
				return null;
			}
			return img;
		}

		/// <summary>
		/// All or nothing: returns null as soon as one path fails, dropping images already loaded
		/// without disposing them.
		/// </summary>
		private static Image[] ImagesFromFiles(string[] paths)
		{
			int index = 0;
			Image[] imgs = new Image[paths.Length];
			foreach (string p in paths)
			{
				imgs[index] = ImageFromFile(p);
				if (imgs[index++] == null)
				{
					return null;
				}
			}
			return imgs;
		}

		public void Save(string file)
		{
			image.Save(file, ImageFormat.Png);
		}

		public event EventHandler PropertyChanged;

		private void OnPropertyChanged(EventArgs e)
		{
			if (disposed) throw new ObjectDisposedException(typeof(ImageHolder).Name);

			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		/// <summary>
		/// Letterboxes src into dest keeping src's aspect ratio. Example: src 200x100 into dest
		/// 100x100 gives a 100x50 rectangle at Y = 25.
		/// </summary>
		public static void ScaleBitmap(Bitmap dest, Bitmap src)
		{
			// Create the destination rectangle based on our inputs.
			Rectangle dstRect = new Rectangle(0, 0, dest.Width, dest.Height);
			using (Graphics g = Graphics.FromImage(dest))
			{
				// Fill with the transparent color to start with a nice clean image.
				using (Brush transBrush = new SolidBrush(Color.Transparent))
				{
					// Transparent fill only counts where it overwrites; with the default
					// SourceOver mode, existing dest pixels stay.
					g.FillRectangle(transBrush, dstRect);
				}

				// We'll draw the entire image.
				Rectangle srcBounds = new Rectangle(0, 0, src.Width, src.Height);

				float srcAspectRatio = (float)src.Width / src.Height;
				float dstAspectRatio = (float)dest.Width / dest.Height;
				// We're keeping the aspect ratio of the image and letting excess window
				// area stay transparent.  Pick the correct location based on the source
				// image's aspect ratio.
				if (srcAspectRatio > dstAspectRatio)
				{
					// The destination rectangle is too tall, update its size (and by extension position)
					dstRect.Width = dest.Width;
					dstRect.Height = (int)(dest.Width / srcAspectRatio);
					dstRect.X = 0;
					dstRect.Y = (dest.Height - dstRect.Height) / 2;
				}
				else
				{
					// The destination rectangle is too wide, update its size (and by extension position)
					dstRect.Height = dest.Height;
					dstRect.Width = (int)(dest.Height * srcAspectRatio);
					dstRect.X = (dest.Width - dstRect.Width) / 2;
					dstRect.Y = 0;
				}

				// Perform better quality conversion, good for scaling.
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.CompositingQuality = CompositingQuality.HighQuality;
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;

				// Draw the image into the destination rectangle.
				g.DrawImage(src, dstRect, srcBounds, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Draws a soft shadow of rc by filling its inner part solidly and stretching slices of a
		/// radial gradient circle over the border band. depth must be positive and rc at least
		/// 2*depth on each side.
		/// </summary>
		public static void RectangleDropShadow(Graphics tg, Rectangle rc, Color shadowColor, int depth, int maxOpacity)
		{
			// color for gradient
			Color clr1 = Color.FromArgb(maxOpacity, shadowColor);
			Color clr2 = Color.FromArgb(0, shadowColor);

			using (GraphicsPath gp = new GraphicsPath())
			{
				gp.AddEllipse(0, 0, 2 * depth, 2 * depth);
				using (PathGradientBrush pgb = new PathGradientBrush(gp))
				{
					pgb.CenterColor = clr1;
					pgb.SurroundColors = new Color[] { clr2 };
					// create the shadow corner image
					using (Bitmap bmp = new Bitmap(2 * depth, 2 * depth))
					{
						using (Graphics g = Graphics.FromImage(bmp))
						{
							g.FillEllipse(pgb, 0, 0, 2 * depth, 2 * depth);
						}
						// fill the shadow-framed rectangle
						using (SolidBrush br = new SolidBrush(Color.FromArgb(maxOpacity, shadowColor)))
						{
							// The core stops depth pixels inside every edge; the eight slices below
							// cover the band from rc's edge to there.
							tg.FillRectangle(br, rc.Left + depth, rc.Top + depth, rc.Width - 2 * depth, rc.Height - 2 * depth);
						}
						// corner
						tg.DrawImage(bmp, new Rectangle(rc.Left, rc.Top, depth, depth), 0, 0, depth, depth, GraphicsUnit.Pixel);
						// top side
						tg.DrawImage(bmp, new Rectangle(rc.Left + depth, rc.Top, rc.Width - 2 * depth, depth), depth, 0, 1, depth, GraphicsUnit.Pixel);
						// corner
						tg.DrawImage(bmp, new Rectangle(rc.Right - depth, rc.Top, depth, depth), depth, 0, depth, depth, GraphicsUnit.Pixel);
						// right side
						tg.DrawImage(bmp, new Rectangle(rc.Right - depth, rc.Top + depth, depth, rc.Height - 2 * depth), depth, depth, depth, 1, GraphicsUnit.Pixel);
						// corner
						tg.DrawImage(bmp, new Rectangle(rc.Right - depth, rc.Bottom - depth, depth, depth), depth, depth, depth, depth, GraphicsUnit.Pixel);
						// bottom
						tg.DrawImage(bmp, new Rectangle(rc.Left + depth, rc.Bottom - depth, rc.Width - 2 * depth, depth), depth, depth, 1, depth, GraphicsUnit.Pixel);
						// corner
						tg.DrawImage(bmp, new Rectangle(rc.Left, rc.Bottom - depth, depth, depth), 0, depth, depth, depth, GraphicsUnit.Pixel);
						// left side
						tg.DrawImage(bmp, new Rectangle(rc.Left, rc.Top + depth, depth, rc.Height - 2 * depth), 0, depth, depth, 1, GraphicsUnit.Pixel);
					}
				}
			}
		}
	}
}
