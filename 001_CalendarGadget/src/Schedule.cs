using System;
using System.Globalization;

namespace CalendarGadget
	{
	/// <summary>
	/// Represents one occurrence of an <see cref="Appointment"/>.
	/// </summary>
	/// <remarks>
	/// Schedules sort by their date, so a sorted list reads in time order.
	/// </remarks>
	public class Schedule : IComparable<Schedule>
		{
		private readonly DateTime date;
		private readonly Appointment appointment;

		/// <summary>
		/// Initializes a new instance of the <see cref="Schedule"/> class.
		/// </summary>
		/// <param name="date">The date and time of the occurrence.</param>
		/// <param name="appointment">The <see cref="Appointment"/> that occurs.</param>
		public Schedule(DateTime date, Appointment appointment)
			{
			if (appointment == null)
				throw new ArgumentNullException("appointment", typeof(Schedule).Name);

			this.date = date;
			this.appointment = appointment;
			}

		/// <summary>
		/// Gets the date and time of the occurrence.
		/// </summary>
		public DateTime Date
			{
			get
				{
				return this.date;
				}
			}

		/// <summary>
		/// Gets the <see cref="Appointment"/> that occurs.
		/// </summary>
		public Appointment Appointment
			{
			get
				{
				return this.appointment;
				}
			}

		/// <inheritdoc/>
		public int CompareTo(Schedule other)
			{
			return this.date.CompareTo(other.date);
			}

		/// <summary>
		/// Returns the time and the title; an all day event shows its title only.
		/// </summary>
		public override string ToString()
			{
			if (this.appointment.AllDayEvent)
				return this.appointment.Title;
			return String.Format(CultureInfo.CurrentCulture, "{0:t} {1}", this.date, this.appointment.Title);
			}
		}
	}
