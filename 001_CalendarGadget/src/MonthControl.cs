using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace CalendarGadget
	{
	/// <summary>
	/// Represents a Month control.
	/// </summary>
	/// <remarks>
	/// <para>An <see cref="MonthControl"/> is an obvious control.</para>
	/// </remarks>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MonthControl : ControlBase
		{
		#region Public members

		#region Properties

		/// <summary>
		/// Gets or sets a <see cref="Boolean"/> value that determines if today is circled.
		/// </summary>
		/// <value>
		/// <b>True</b> causes today to be circled.
		/// </value>
		[Category("Today")]
		[XmlElement("CircleToday")]
		[DisplayName("Circle Today")]
		[Description("Draws a circle indicating today's date")]
		public bool CircleToday
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.circleToday;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (this.circleToday != value)
					{
					this.circleToday = value;
					this.OnPropertyChanged(new EventArgs());
					}
				}
			}

		/// <summary>
		/// Gets or sets the whole size of any create <see cref="MonthControl"/> day.
		/// </summary>
		[Category("Layout")]
		[XmlElement("CellSize")]
		[DisplayName("Cell Size")]
		[Description("Sets the width and height of each day cell")]
		public Size CellSize
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.cellSize;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				this.cellSize = value;
				this.OnPropertyChanged(new EventArgs());
				}
			}

		/// <summary>
		/// Gets or sets an <see cref="int"/> value that represents the thikness of the ring drawn to indicate today.
		/// </summary>
		[Category("Today")]
		[XmlElement("CircleThickness")]
		[DisplayName("Circle Thickness")]
		[Description("Defines in pixels, how thick the today circle appears")]
		public int CircleThickness
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.circleThickness;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if ((this.circleThickness != value) && (value > 0))
					{
					this.circleThickness = value;
					this.OnPropertyChanged(new EventArgs());
					}
				}
			}

		/// <summary>
		/// Gets or sets a <see cref="Font"/> value used to display the current date.
		/// </summary>
		[XmlIgnore]
		[Category("Today")]
		[DisplayName("Today Font")]
		[Description("Font used to indicate today's date")]
		[Editor(typeof(FontListBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Font TodayFont
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.todayFont;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (value == null)
					throw new ArgumentNullException(typeof(MonthControl).Name);

				// The font it replaces is owned by this control and released here.
				if (this.todayFont != value)
					this.todayFont.Dispose();
				this.todayFont = value;
				this.OnPropertyChanged(new EventArgs());
				}
			}

		/// <summary>
		/// Gets or sets a <see cref="Font"/> value used to display days with events.
		/// </summary>
		[XmlIgnore]
		[Category("Event")]
		[DisplayName("Event Font")]
		[Description("Font used to indicate days with events")]
		[Editor(typeof(FontListBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Font EventFont
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.eventFont;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (value == null)
					throw new ArgumentNullException("value", typeof(MonthControl).Name);

				if (this.eventFont != value)
					this.eventFont.Dispose();
				this.eventFont = value;
				this.OnPropertyChanged(new EventArgs());
				}
			}

		[Category("Appearance")]
		[XmlElement("DayImageName")]
		[DisplayName("Day Image Name")]		
		[Editor(typeof(ImageSelectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Image with numbers used to display days. Image must contain 32 components defined from left to right and numbered 0 through 31")]
		public string DayImageName
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.dayImageName;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);
					
				if (value == null)
					throw new ArgumentNullException("value", typeof(MonthControl).Name);

				if (this.dayImageName != value)
					{
					this.dayImageName = value;
					this.OnPropertyChanged(new EventArgs());
					}
				}
			}

		[Category("Event")]
		[XmlElement("EventImageName")]
		[DisplayName("Event Image Name")]		
		[Editor(typeof(ImageSelectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Image with numbers used to display days. Image must contain 32 components defined from left to right and numbered 0 through 31")]
		public string EventImageName
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.eventImageName;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);
					
				if (value == null)
					throw new ArgumentNullException("value", typeof(MonthControl).Name);

				if (this.eventImageName != value)
					{
					this.eventImageName = value;
					this.OnPropertyChanged(new EventArgs());
					}
				}
			}

		[Category("Today")]
		[XmlElement("TodayImageName")]
		[DisplayName("Today Image Name")]		
		[Editor(typeof(ImageSelectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Image with numbers used to display days. Image must contain 32 components defined from left to right and numbered 0 through 31")]
		public string TodayImageName
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.todayImageName;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);
					
				if (value == null)
					throw new ArgumentNullException("value", typeof(MonthControl).Name);

				if (this.todayImageName != value)
					{
					this.todayImageName = value;
					this.OnPropertyChanged(new EventArgs());
					}
				}
			}

		/// <summary>
		/// Gets or sets an <see cref="XmlFont"/> used for serializing the <see cref="MonthControl"/> <see cref="TaskBarGadgetPane"/>.
		/// </summary>
		[Browsable(false)]
		[XmlElement("TodayFont")]
		public XmlFont TodayFontSerializer
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return new XmlFont(this.todayFont);
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (this.todayFont != null)
					this.todayFont.Dispose();
				this.todayFont = value.ToFont();
				}
			}

		/// <summary>
		/// Gets or sets an <see cref="XmlFont"/> used for serializing the <see cref="MonthControl"/> <see cref="TaskBarGadgetPane"/>.
		/// </summary>
		[Browsable(false)]
		[XmlElement("EventFont")]
		public XmlFont EventFontSerializer
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return new XmlFont(this.eventFont);
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (this.eventFont != null)
					this.eventFont.Dispose();
				this.eventFont = value.ToFont();
				}
			}

		/// <summary>
		/// Gets or sets a <see cref="Color"/> to display the current date with.
		/// </summary>
		[XmlIgnore]
		[Category("Today")]
		[DisplayName("Today Color")]
		[Description("Color used to indicate today")]
		[Editor(typeof(MultipleTabColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Color TodayColor
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.todayColor;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (this.todayColor != value)
					{
					this.todayColor = value;
					this.OnPropertyChanged(new EventArgs());
					}
				}
			}

		/// <summary>
		/// Gets or sets a <see cref="Color"/> to display the Events with.
		/// </summary>
		[XmlIgnore]
		[Category("Event")]
		[DisplayName("Event Color")]
		[Description("Color used to indicate an event")]
		[Editor(typeof(MultipleTabColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Color EventColor
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.eventColor;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (this.eventColor != value)
					{
					this.eventColor = value;
					this.OnPropertyChanged(new EventArgs());
					}
				}
			}

		/// <summary>
		/// Gets or sets an <see cref="string"/> that is used when the <see cref="MonthControl"/> is serialized which allow the <see cref="TaskBarGadgetPane"/> to be restored between sessions.
		/// </summary>
		/// <value>
		/// The <see cref="string"/> representation of the <see cref="Color"/>.
		/// </value>
		[Browsable(false)]
		[XmlElement("TodayColor")]
		public string TodayColorSerializer
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return MonthControl.ColorSerializer(this.todayColor);
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (value == null)
					throw new ArgumentNullException("value", typeof(MonthControl).Name);

				this.todayColor = MonthControl.ColorDeserializer(value);
				}
			}

		/// <summary>
		/// Gets or sets an <see cref="string"/> that is used when the <see cref="MonthControl"/> is serialized which allow the <see cref="TaskBarGadgetPane"/> to be restored between sessions.
		/// </summary>
		/// <value>
		/// The <see cref="string"/> representation of the <see cref="Color"/>.
		/// </value>
		[Browsable(false)]
		[XmlElement("EventColor")]
		public string EventColorSerializer
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return MonthControl.ColorSerializer(this.eventColor);
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (value == null)
					throw new ArgumentNullException("value", typeof(MonthControl).Name);

				this.eventColor = MonthControl.ColorDeserializer(value);
				}
			}

		/// <summary>
		/// Gets or sets a <see cref="MonthControlStyle"/> value that determines how the month is drawn.
		/// </summary>
		[Category("Appearance")]
		[XmlElement("MonthStyle")]
		[DisplayName("Month Style")]
		[Description("Controls how the month is rendered")]
		public MonthControlStyle MonthStyle
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.monthStyle;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (this.monthStyle != value)
					{
					this.monthStyle = value;
					this.OnPropertyChanged(new EventArgs());
					}
				}
			}

		/// <summary>
		/// Gets or sets a <see cref="Boolean"/> value that determines if grids are drawn.
		/// </summary>
		[Category("Appearance")]
		[XmlElement("ShowGrid")]
		[DisplayName("Show Grid")]
		[Description("Draws grids around dates")]
		public bool ShowGrid
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.showgrid;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (this.showgrid != value)
					{
					this.showgrid = value;
					this.OnPropertyChanged(new EventArgs());
					}
				}
			}

		/// <summary>
		/// Gets or sets a <see cref="Color"/> to display the grid with.
		/// </summary>
		[XmlIgnore]
		[Category("Appearance")]
		[DisplayName("Grid Color")]
		[Description("Color used to draw grid")]
		[Editor(typeof(MultipleTabColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Color GridColor
			{
			get
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return this.gridColor;
				}
			set
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				if (this.gridColor != value)
					{
					this.gridColor = value;
					this.OnPropertyChanged(new EventArgs());
					}
				}
			}

		/// <summary>
		/// Gets or sets an <see cref="string"/> that is used when the <see cref="MonthControl"/> is serialized which allow the <see cref="TaskBarGadgetPane"/> to be restored between sessions.
		/// </summary>
		/// <value>
		/// The <see cref="string"/> representation of the <see cref="Color"/>.
		/// </value>
		[Browsable(false)]
		[XmlElement("GridColor")]
		public string GridColorSerializer 
			{
			get 
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);

				return MonthControl.ColorSerializer(this.gridColor);
				}
			set 
				{
				if (IsDisposed() == true)
					throw new ObjectDisposedException(typeof(MonthControl).Name);
					
				this.gridColor = MonthControl.ColorDeserializer(value);
				}
			}
			
		#endregion

		#region Enumerations

		/// <summary>
		/// Enumerated type specifying how to draw the control and what it contains.
		/// </summary>
		public enum MonthControlStyle
			{
			/// <summary>
			/// 7 Days by 6 Weeks.
			/// </summary>
			SevenBySix = 0,

			/// <summary>
			/// 7 Days by 5 Weeks.
			/// </summary>
			SevenByFive = 1,

			/// <summary>
			/// All days of the month in one row.
			/// </summary>
			Horizontal = 2,

			/// <summary>
			/// All days of the month in one column.
			/// </summary>
			Vertical = 3,
			}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="MonthControl"/> class.
		/// </summary>
		public MonthControl()
			{
			this.Name = "Month";
			this.todayFont = new Font(this.Font, FontStyle.Bold); 
			this.eventFont = new Font(this.Font, FontStyle.Italic); 
			this.todayColor = this.Color;
			this.eventColor = this.Color;
			Program.DateChanged += this.DateChangedEventHandler;
			}

		/// <summary>
		/// Drops the cached per-day descriptions so the next draw rebuilds them for the new date;
		/// drawing or tooltips would otherwise keep marking the previous day's events.
		/// </summary>
		private void DateChangedEventHandler(object sender, DateChangedEventArgs eventArgs)
			{
			if (this.IsDisposed() == true)
				throw new ObjectDisposedException(typeof(MonthControl).Name);
			this.scheduleDescriptions = null;
			}

		/// <summary>
		/// Gets or sets the offset in months of the month being displayed or manipulated.
		/// </summary>
		public override int MonthOffset 
			{
			get 
				{
				return base.MonthOffset; 
				}			
			// Clearing the cache before the base setter runs means any redraw triggered by the
			// change rebuilds descriptions for the newly shown month.
			set 
				{
				this.scheduleDescriptions = null;
				base.MonthOffset = value; 
				}
			}

		/// <summary>
		/// Returns 0 when the point is in no day cell, so callers must treat 0 as "no day". Cells
		/// are tested in order, so where they overlap the lowest day wins.
		/// </summary>
		private int DayFromPoint(Point point)
			{
			int days = DateComputations.GetDaysInMonth(this.Date);
			for (int day = 1; day <= days; day++)
				if (this.Cell(day).Contains(point) == true)
					return day;
			return 0;
			}

		private DateTime DateFromPoint(Point point)
			{
			int day = this.DayFromPoint(point);
			// A miss (day 0) falls back to the 1st, so the appointment menu always gets a valid
			// date even when the click lands between cells.
			return new DateTime(this.Date.Year, this.Date.Month, day == 0 ? 1 : day);
			}

		/// <summary>
		/// Gets schedule for specified day.
		/// </summary>
		/// <remarks>
		/// Returns the schedules that fall on the specified day.
		/// </remarks>
		public Schedule[] ScheduleFromDay(int day)
			{
			// Matches on day of month only, so the stored schedules are assumed to be for the
			// displayed month; schedules from other months with the same day number would also
			// match.
			List<Schedule> list = new List<Schedule>();
			
			foreach (Schedule schedule in this.schedules)
				{
				if (schedule.Date.Day == day)
					list.Add(schedule);
				}
				
			return list.ToArray();
			}

		/// <inheritdoc/>
		public override void OnClick(Point point) 
			{
			// Only the appointment menu command is handled here; every other command goes to the
			// base class with the point still in unshifted coordinates.
			if (OnClickCommand == Command.AppointmentMenu)
				{
				// subtract position
				// Cell rectangles are relative to the control, so the click point is moved into
				// control coordinates before hit-testing.
				point.Offset(-this.Location.X, -this.Location.Y);
				
				Commander.AppointmentMenuCommand(this.DateFromPoint(point), ScheduleFromDay(DayFromPoint(point)));
				return;
				}
			base.OnClick(point);
			}
			
		#region Methods

		/// <inheritdoc/>
		public override string GetTooltip(Point point)
			{
			// subtract position
			point.Offset(-this.Location.X, -this.Location.Y);

			int day = this.DayFromPoint(point);
			if (day != 0)
				{
				DateTime displayDate = new DateTime(this.Date.Year, this.Date.Month, day);
				// The descriptions array is indexed by day number (slot 0 unused), so the length
				// must exceed the day. A missing array or a short one yields an empty description
				// instead of an index error.
				String description = this.scheduleDescriptions != null && this.scheduleDescriptions.Length > day ?
					this.scheduleDescriptions[day] : String.Empty;
				return this.FormatTooltip(this.TooltipFormat, displayDate, description);
				}
			return String.Empty;
			}

		/// <summary>
		/// Reads the schedules of the shown month from the appointment book and returns each
		/// day's appointments as text, one a line, indexed by day number (slot 0 unused).
		/// </summary>
		private string[] GetScheduleDescriptions()
			{
			DateTime date = this.Date;
			this.schedules = Program.Appointments.Schedule(date.Year, date.Month);
			string[] descriptions = new string[DateComputations.GetDaysInMonth(date) + 1];
			foreach (Schedule schedule in this.schedules)
				{
				int day = schedule.Date.Day;
				descriptions[day] = descriptions[day] == null ? schedule.ToString() :
					descriptions[day] + Environment.NewLine + schedule.ToString();
				}
			return descriptions;
			}

		/// <inheritdoc/>
		protected override void DrawControl(Graphics graphics)
			{
			if (this.IsDisposed() == true)
				throw new ObjectDisposedException(typeof(MonthControl).Name);

			if (graphics == null)
				throw new ArgumentNullException("graphics", typeof(MonthControl).Name);

			// The descriptions are built lazily on the first draw after the cache is cleared by a
			// date change or a month offset change.
			if (this.scheduleDescriptions == null)
				this.scheduleDescriptions = GetScheduleDescriptions(); 
			
			Pen pen = null; 
			Brush brush = null;
			Brush brushToday = null;
			Brush brushEvent = null;
			try
				{
				DateTime today = DateTime.Today;

				// day holds today's day number only when the displayed month is the current month,
				// and 0 otherwise; 0 turns off every today marking below.
				int day = today.Year == this.Date.Year && today.Month == this.Date.Month ? 
					today.Day : 0;
				brush = new SolidBrush(this.Color);
				brushEvent = new SolidBrush(this.eventColor);
				
				// The year and month checks repeat what day != 0 already guarantees.
				if (this.circleToday == true && day != 0)
					if (today.Year == this.Date.Year)
						if (today.Month == this.Date.Month)
							{
							// The circle is drawn before the day numbers, so the number text
							// paints on top of the ring.
							pen = new Pen(brush, this.circleThickness);
							graphics.DrawEllipse(pen, this.Cell(day));
							}

				int days = DateComputations.GetDaysInMonth(this.Date);

				// brushToday is created only when today is visible; it is used only when day == i,
				// and that never holds when day is 0.
				if (day != 0)
					brushToday = new SolidBrush(this.todayColor);

				Image image = Program.Skin.GetImage(this.dayImageName);
				Image imageToday = Program.Skin.GetImage(this.TodayImageName);

				for (int i = 1; i <= days; i++)
					{
					// Without a day image the numbers are drawn as text in the today, event or
					// plain style. With an image, event days get no separate marking and only
					// today swaps images.
					if (image == null)
						{
						bool hasEvent = this.scheduleDescriptions != null && this.scheduleDescriptions.Length > i &&
							!String.IsNullOrEmpty(this.scheduleDescriptions[i]);
						graphics.DrawString(i.ToString(CultureInfo.CurrentCulture), 
							day == i ? this.todayFont : (hasEvent ? this.eventFont : this.Font), 
							day == i ? brushToday : (hasEvent ? brushEvent : brush), 
							this.Cell(i), this.StringFormat);
						}
					else
						{
						Image cellImage = image; // we might want to change the day image under certain circumstances
						if (i == day && imageToday != null) // current day
							cellImage = imageToday;
						
						this.DrawCell(graphics, cellImage, i);
						}
					}

				if (this.showgrid)
					this.Grid(graphics);
				}
			finally
				{
				if (pen != null)
					pen.Dispose();
				if (brush != null)
					brush.Dispose();
				if (brushToday != null)
					brushToday.Dispose();
				if (brushEvent != null)
					brushEvent.Dispose();
				}
			}

		/// <summary>
		/// Maps a 1-based day to its rectangle for the current style. Example for SevenBySix with
		/// 20x20 cells and the 1st on a Wednesday (3): day 10 becomes index 12, so column 5, row 1,
		/// and the position is (100, 20).
		/// </summary>
		private Rectangle Cell(int day)
			{
			Point position = new Point();
			Size size = this.cellSize;
			switch (this.monthStyle)
				{
				case MonthControlStyle.SevenBySix:
						day = (int)DateComputations.FirstDayofMonth(this.Date).DayOfWeek + day - 1; // make day zero Sunday
						position = new Point((day % 7) * this.cellSize.Width, (day / 7) * this.cellSize.Height);
						break;
				case MonthControlStyle.SevenByFive:
						day = (int)DateComputations.FirstDayofMonth(this.Date).DayOfWeek + day - 1; // make day zero Sunday
						position = new Point((day % 7) * this.cellSize.Width, (day / 7) * this.cellSize.Height);
						// The first condition repeats the case label. A sixth row (index 35 to 41)
						// is folded into the bottom half of row 4 with half height, so a month
						// fits in five rows, and the day above it keeps the top half. Example: with
						// the 1st on a Friday (5), day 31 becomes index 35 and sits at
						// y = 100 - 10 = 90, height 10.
						if (this.monthStyle == MonthControlStyle.SevenByFive && (day / 7) == 5)
							{
							position.Y -= this.cellSize.Height / 2;
							size.Height /= 2;
							}
						else if ((day / 7) == 4 && day + 7 < (int)DateComputations.FirstDayofMonth(this.Date).DayOfWeek + DateComputations.GetDaysInMonth(this.Date))
							size.Height /= 2;
						break;
				case MonthControlStyle.Horizontal:
						// Linear layouts start at the left or top edge with no weekday offset.
						day--;
						position = new Point(day * this.cellSize.Width, 0);
						break;
				case MonthControlStyle.Vertical:
						day--;
						position = new Point(0, day * this.cellSize.Height);
						break;
				}
			return new Rectangle(position, size); 
			}
			
		/// <summary>
		/// Only the 7-column styles get a grid; Horizontal and Vertical draw none.
		/// </summary>
		private void Grid(Graphics graphics)
			{
			if (this.monthStyle == MonthControlStyle.SevenByFive || this.monthStyle == MonthControlStyle.SevenBySix)
				{
				int rows = this.monthStyle == MonthControlStyle.SevenByFive ? 5 : 6; 
				Point start = Point.Empty;
				Point end = new Point(start.X + (this.CellSize.Width * 7), start.Y);
				Pen pen = new Pen(this.gridColor);
				// Uses <= so that rows + 1 horizontal lines close both the top and the bottom
				// edges.
				for (int row = 0; row <= rows; row++)
					{
					graphics.DrawLine(pen, start, end); 
					start.Y += this.CellSize.Height; end.Y = start.Y;
					}
				if (this.monthStyle == MonthControlStyle.SevenByFive)
					{
					int day = DateComputations.GetDaysInMonth(this.Date);
					int lastCell = (int)DateComputations.FirstDayofMonth(this.Date).DayOfWeek + day - 1; // make day zero Sunday
					// When the last day spills into the folded sixth row, a half-height divider is
					// drawn across row 4. It stops at the right edge of the last day's cell.
					if (lastCell / 7 == 5)
						{
						start.Y = 5 * this.cellSize.Height - this.cellSize.Height / 2; end.Y = start.Y;
						end.X = this.Cell(day).Right;
						graphics.DrawLine(pen, start, end); 
						}
					}
				start = Point.Empty;
				end = new Point(start.X, start.Y + (this.CellSize.Height * rows));
				// Eight vertical lines bound the seven columns.
				for (int column = 0; column <= 7; column++)
					{
					graphics.DrawLine(pen, start, end); 
					start.X += this.CellSize.Width; end.X = start.X;
					}
				pen.Dispose();
				}			
			}
			
		private void DrawCell(Graphics graphics, Image image, int day)
			{
			if (graphics == null || image == null)
				return;
			// The strip is read as 32 equal-width frames numbered 0 to 31, so frame n starts at n
			// * width / 32. Example: a 640-pixel strip gives 20-pixel frames, and day 5 starts at
			// x = 100.
			Size size = new Size(image.Size.Width / 32, image.Size.Height);
			Rectangle rectangle = new Rectangle(size.Width * day, 0, size.Width, size.Height);
			Image part = Skin.GetImagePart(image, rectangle);
			if (part != null)
				{
				graphics.DrawImage(part, this.Cell(day).Location); 
				// The extracted part is drawn and then disposed here, so this method owns it.
				part.Dispose();
				}
			}

		#endregion

		#region IDisposable

		/// <inheritdoc/>
		protected override void Dispose(bool managed)
			{
			// base.Dispose runs in finally, so the base class is released even if disposing the
			// fonts throws.
			try
				{
				if (this.IsDisposed() == false)
					{
					if (managed == true)
						{
						this.todayFont.Dispose();
						this.eventFont.Dispose();
						// Unsubscribing removes the static event's reference to this control,
						// which would otherwise keep it alive and let the handler run after
						// disposal.
						Program.DateChanged -= this.DateChangedEventHandler;
						}
					}
				}
			finally
				{
				base.Dispose(managed);
				}
			}
		#endregion

		#region ICloneable

		/// <inheritdoc/>
		public override object Clone()
			{
			if (this.IsDisposed() == true)
				throw new ObjectDisposedException(typeof(MonthControl).Name);

			return new MonthControl(this);
			}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="MonthControl"/> object.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Copies all properties.
		/// </para>
		/// </remarks>
		/// <param name="right">The <see cref="MonthControl"/> being copied.</param>
		/// <exception cref="ArgumentNullException">
		/// <b>right</b> is <b>null</b>.
		/// </exception>
		protected MonthControl(MonthControl right) : base(right)
			{
			if (right == null)
				throw new ArgumentNullException("right", typeof(MonthControl).Name);

			this.circleToday = right.circleToday;
			this.cellSize = right.cellSize;
			this.circleThickness = right.circleThickness;
			// Fonts are cloned so each copy owns the fonts it disposes. The cached descriptions
			// and the schedules are not copied.
			this.todayFont = (Font)right.todayFont.Clone();
			this.eventFont = (Font)right.eventFont.Clone();
			this.todayColor = right.todayColor;
			this.eventColor = right.eventColor;
			this.monthStyle = right.monthStyle;
			this.showgrid = right.showgrid;
			this.dayImageName = right.dayImageName;
			this.eventImageName = right.eventImageName;
			this.todayImageName = right.todayImageName;
			this.gridColor = right.gridColor;
			// Each copy subscribes on its own, matching the unsubscribe in Dispose.
			Program.DateChanged += this.DateChangedEventHandler;
			}

		#region Private members
		
		private bool circleToday = true;
		private Size cellSize = new Size(20, 20);
		private int circleThickness = 2;
		private Font todayFont;
		private Font eventFont;
		private Color todayColor;
		private Color eventColor;
		private MonthControlStyle monthStyle;
		private bool showgrid;
		private string dayImageName = String.Empty;
		private string eventImageName = String.Empty;
		private string todayImageName = String.Empty;
		private Color gridColor =  Color.White;
		
		private string[] scheduleDescriptions = null;		
		
		private Schedule[] schedules = null;
		#endregion
		}
		#endregion
	}
