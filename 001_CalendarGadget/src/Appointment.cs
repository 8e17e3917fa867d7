using System;
using System.Globalization;
using System.Xml.Serialization;

namespace CalendarGadget
	{
	/// <summary>
	/// Represents an entry of the appointment book.
	/// </summary>
	/// <remarks>
	/// The <see cref="Identifier"/> is the key of the <see cref="AppointmentCollection"/>; a copy
	/// keeps it, so an edited copy replaces the original.
	/// </remarks>
	public class Appointment
		{
		private Guid identifier = Guid.NewGuid();
		private string title = String.Empty;
		private string description = String.Empty;
		private DateTime start = DateTime.Today;
		private TimeSpan duration;
		private bool allDayEvent;
		private bool notify;
		private TimeSpan reminder;
		private Recurrence recurrence = new Recurrence();

		/// <summary>
		/// Initializes a new instance of the <see cref="Appointment"/> class with a new identifier.
		/// </summary>
		public Appointment()
			{
			}

		/// <summary>
		/// Initializes a new instance of the <see cref="Appointment"/> class as a copy.
		/// </summary>
		/// <param name="right">The <see cref="Appointment"/> being copied.</param>
		public Appointment(Appointment right)
			{
			if (right == null)
				throw new ArgumentNullException("right", typeof(Appointment).Name);

			this.identifier = right.identifier;
			this.title = right.title;
			this.description = right.description;
			this.start = right.start;
			this.duration = right.duration;
			this.allDayEvent = right.allDayEvent;
			this.notify = right.notify;
			this.reminder = right.reminder;
			// The copy gets its own recurrence, so editing it leaves the original as it was.
			this.recurrence = (Recurrence)right.recurrence.Clone();
			}

		#region Properties

		public Guid Identifier
			{
			get { return this.identifier; }
			set { this.identifier = value; }
			}

		public string Title
			{
			get { return this.title; }
			set { this.title = value; }
			}

		public string Description
			{
			get { return this.description; }
			set { this.description = value; }
			}

		public DateTime Start
			{
			get { return this.start; }
			set { this.start = value; }
			}

		[XmlIgnore]
		public TimeSpan Duration
			{
			get { return this.duration; }
			set { this.duration = value; }
			}

		/// <summary>
		/// Gets or sets the duration as text, because XmlSerializer cannot store a TimeSpan.
		/// </summary>
		[XmlElement("Duration")]
		public string DurationSerializer
			{
			get
				{
				return this.duration.ToString();
				}
			set
				{
				if (value == null)
					throw new ArgumentNullException("value", typeof(Appointment).Name);

				this.duration = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
				}
			}

		public bool AllDayEvent
			{
			get { return this.allDayEvent; }
			set { this.allDayEvent = value; }
			}

		public bool Notify
			{
			get { return this.notify; }
			set { this.notify = value; }
			}

		/// <summary>
		/// Gets or sets how long before each occurrence the notice of a <see cref="Notify"/>
		/// appointment shows.
		/// </summary>
		[XmlIgnore]
		public TimeSpan Reminder
			{
			get { return this.reminder; }
			set { this.reminder = value; }
			}

		/// <summary>
		/// Gets or sets the reminder lead time as text, as <see cref="DurationSerializer"/> does.
		/// </summary>
		[XmlElement("Reminder")]
		public string ReminderSerializer
			{
			get { return this.reminder.ToString(); }
			set { this.reminder = TimeSpan.Parse(value, CultureInfo.InvariantCulture); }
			}

		public Recurrence Recurrence
			{
			get { return this.recurrence; }
			set
				{
				if (value == null)
					throw new ArgumentNullException("value", typeof(Appointment).Name);

				this.recurrence = value;
				}
			}

		#endregion

		/// <summary>
		/// Returns the dates on which this appointment occurs in the given year.
		/// </summary>
		/// <param name="year">The year of interest.</param>
		public DateTime[] GetDates(int year)
			{
			return this.recurrence.GetDates(this, year);
			}
		}
	}
