using System;
using System.Drawing;
using System.Xml.Serialization;

namespace CalendarGadget
{
	/// <summary>
	/// One face of a skin: a background and the controls drawn over it, in order.
	/// </summary>
	public sealed class Skinlet
		: IDisposable, ICloneable
	{
		#region Fields

		private bool disposed;
		private string name;
		private BackgroundControl backgroundImage;
		private ControlCollection controls;

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the background or any control changes.
		/// </summary>
		public event EventHandler PropertyChanged;

		#endregion Events

		#region Constructors

		/// <summary>
		/// Initializes a face for serialization.
		/// </summary>
		public Skinlet()
			: this(null, new ControlCollection())
		{
		}

		public Skinlet(string name)
			: this(name, new ControlCollection())
		{
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="right">Source</param>
		private Skinlet(Skinlet right)
			: this(right.name, (ControlCollection)right.controls.Clone())
		{
			if (right.backgroundImage != null)
			{
				BackgroundImage = (BackgroundControl)right.backgroundImage.Clone();
			}
		}

		private Skinlet(string name, ControlCollection controls)
		{
			this.name = name;
			this.controls = controls;
			this.controls.ControlChanged += ChangedHandler;
		}

		#endregion Constructors

		#region Properties

		[XmlAttribute("Name")]
		public string Name
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skinlet).Name);
				}
				return this.name;
			}
			set
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skinlet).Name);
				}
				this.name = value;
			}
		}

		/// <summary>
		/// Gets or sets the background; its image gives the size of the face.
		/// </summary>
		public BackgroundControl BackgroundImage
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skinlet).Name);
				}
				return this.backgroundImage;
			}
			set
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skinlet).Name);
				}
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				if (this.backgroundImage != value)
				{
					if (this.backgroundImage != null)
					{
						this.backgroundImage.PropertyChanged -= ChangedHandler;
					}
					this.backgroundImage = value;
					this.backgroundImage.PropertyChanged += ChangedHandler;
					OnPropertyChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets the controls, drawn in list order so later ones are on top.
		/// </summary>
		public ControlCollection Controls
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(typeof(Skinlet).Name);
				}
				return this.controls;
			}
		}

		#endregion Properties

		private void ChangedHandler(object sender, EventArgs e)
		{
			OnPropertyChanged(e);
		}

		private void OnPropertyChanged(EventArgs e)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, e);
			}
		}

		/// <summary>
		/// Gets the topmost visible control under a point
		/// </summary>
		/// <param name="point">Hit point in face coordinates</param>
		/// <returns>Hit control or null for none</returns>
		public ControlBase HitTest(Point point)
		{
			if (disposed)
			{
				throw new ObjectDisposedException(typeof(Skinlet).Name);
			}

			foreach (ControlBase control in this.controls.Reverse())
			{
				if (control.Visible && control.HitTest(point) != HitTestLocation.None)
				{
					return control;
				}
			}
			return null;
		}

		#region ICloneable Members

		/// <summary>
		/// Creates a copy of this face with copies of its background and controls
		/// </summary>
		public object Clone()
		{
			if (disposed)
			{
				throw new ObjectDisposedException(typeof(Skinlet).Name);
			}

			return new Skinlet(this);
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases the background and the controls
		/// </summary>
		public void Dispose()
		{
			if (disposed)
			{
				return;
			}
			try
			{
				controls.ControlChanged -= ChangedHandler;
				controls.Dispose();
				if (backgroundImage != null)
				{
					backgroundImage.PropertyChanged -= ChangedHandler;
					backgroundImage.Dispose();
					backgroundImage = null;
				}
			}
			finally
			{
				disposed = true;
			}
		}

		#endregion
	}
}
