using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CalendarGadget
{
	/// <summary>
	/// Rule for how an appointment repeats; GetDates lists its occurrences within one calendar
	/// year.
	/// </summary>
	public sealed class Recurrence : ICloneable
	{
		private Pattern pattern;
		private int iterate;
		private int offset;

		#region Default values for persisted fields
		/// <summary>
		/// Indexed by System.DayOfWeek, so index 0 is Sunday.
		/// </summary>
		private bool[] weekdays = new bool[7];
		private Week week = Week.First;
		private int interval = 1;
		/// <summary>
		/// The default end is the latest date a DateTimePicker accepts, so a recurrence without an
		/// end never stops.
		/// </summary>
		private DateTime end = DateTimePicker.MaximumDateTime.Date;
		#endregion

		public Recurrence() { }

		public DateTime End
		{
			get { return end; }
			set { end = value; }
		}

		public Pattern Pattern
		{
			get { return pattern; }
			set { pattern = value; }
		}

		public int Interval
		{
			get { return interval; }
			set { interval = value; }
		}

		public int Iterate
		{
			get { return iterate; }
			set
			{
				if (value < 0) throw new ArgumentOutOfRangeException("value", "Value must be greater than or equal to zero");

				iterate = value;
			}
		}

		[XmlIgnore]
		public bool Monday
		{
			get { return weekdays[1]; }
			set { weekdays[1] = value; }
		}

		[XmlIgnore]
		public bool Tuesday
		{
			get { return weekdays[2]; }
			set { weekdays[2] = value; }
		}

		[XmlIgnore]
		public bool Wednesday
		{
			get { return weekdays[3]; }
			set { weekdays[3] = value; }
		}

		[XmlIgnore]
		public bool Thursday
		{
			get { return weekdays[4]; }
			set { weekdays[4] = value; }
		}

		[XmlIgnore]
		public bool Friday
		{
			get { return weekdays[5]; }
			set { weekdays[5] = value; }
		}

		[XmlIgnore]
		public bool Saturday
		{
			get { return weekdays[6]; }
			set { weekdays[6] = value; }
		}

		[XmlIgnore]
		public bool Sunday
		{
			get { return weekdays[0]; }
			set { weekdays[0] = value; }
		}

		public Week Week
		{
			get { return week; }
			set { week = value; }
		}

		/// <summary>
		/// Returns a copy so callers cannot change the flags in place; the setter stores the
		/// caller's array as is and must get seven entries.
		/// </summary>
		public bool[] Weekdays
		{
			get
			{
				return (bool[])weekdays.Clone();
			}
			set
			{
				weekdays = value;
			}
		}

		public int Offset
		{
			get { return offset; }
			set { offset = value; }
		}

		/// <summary>
		/// Returns occurrences in the given year between the appointment start and End; the Weekly
		/// and WeekOfMonth patterns list weekday by weekday, so dates are not sorted overall.
		/// A nonzero Iterate ends the recurrence on that occurrence counted from start, so the
		/// years from start to this one are counted in date order.
		/// </summary>
		public DateTime[] GetDates(Appointment appointment, int year)
		{
			DateTime until = end;
			for (int countYear = appointment.Start.Year, count = 0; iterate != 0 && countYear <= year && count < iterate; countYear++)
			{
				DateTime[] earlier = GetDates(appointment, countYear, end);
				Array.Sort(earlier);
				if (count + earlier.Length >= iterate)
				{
					until = earlier[iterate - count - 1];
				}
				count += earlier.Length;
			}
			return GetDates(appointment, year, until);
		}

		private DateTime[] GetDates(Appointment appointment, int year, DateTime until)
		{
			DateTime curDate;
			// The k-th monthly or yearly occurrence is start plus k intervals, so a day that a
			// short month cuts back comes back in longer months and leap years.
			int step = 0;
			DateTime start = appointment.Start;
			List<DateTime> dates = new List<DateTime>();
			switch (pattern)
			{
				case Pattern.None:
					// If the appointment starts in the year then include it.
					if (start.Year == year)
					{
						dates.Add(start);
					}
					break;

				case Pattern.Daily:
					// An interval of zero or less gives no dates instead of looping forever.
					if (interval > 0)
					{
						// Steps from the first day of the year that lies whole intervals from start,
						// so start itself is an occurrence.
						curDate = new DateTime(year, 1, 1, start.Hour, start.Minute, start.Second);
						curDate = curDate.AddDays(((start.Date - curDate.Date).Days % interval + interval) % interval);
						while (curDate.Year == year)
						{
							if (curDate >= start && curDate <= until)
							{
								dates.Add(curDate);
							}
							curDate = curDate.AddDays(interval);
						}
					}
					break;

				case Pattern.Weekly:
					if (interval > 0)
					{
						int offsetDays = interval * 7;

						// Search over each of the selected weekdays.
						for (int i = 0; i < 7; i++)
						{
							// Skip the days which aren't on.
							if (weekdays[i] == false)
							{
								continue;
							}

							// Each selected weekday starts on its first day on or after start.
							curDate = start.AddDays((i - (int)start.DayOfWeek + 7) % 7);

							// Move the start date up to the start of the year.
							while (curDate.Year < year)
							{
								curDate = curDate.AddDays(offsetDays);
							}

							// While we're at this particular Weekday
							while (curDate.Year == year)
							{
								// If the date results in an appointment within the start and end range.
								if (start <= curDate && curDate <= until)
								{
									dates.Add(curDate);
								}

								curDate = curDate.AddDays(offsetDays);
							}
						}
					}
					break;

				case Pattern.DayOfMonth:
					if (interval > 0)
					{
						curDate = start;
						// Move the start date up to the start of the year.
						while (curDate.Year < year)
						{
							curDate = start.AddMonths(++step * interval);
						}

						while (curDate.Year == year)
						{
							if (start <= curDate && curDate <= until)
							{
								dates.Add(curDate);
							}

							curDate = start.AddMonths(++step * interval);
						}
					}
					break;
				case Pattern.WeekOfMonth:
					if (interval > 0)
					{
						for (int i = 0; i < 7; i++)
						{
							if (weekdays[i])
							{
								System.DayOfWeek weekday = (System.DayOfWeek)i;
								curDate = start;

								// Move the start date up to the start of the year.
								while (curDate.Year < year)
								{
									// Compute the next occurance of this recurring
									// appointment for this month.
									curDate = DateComputations.NthWeekday(week, weekday,
																curDate.Month, curDate.Year);

									curDate = curDate.AddMonths(interval);
								}

								while (curDate.Year == year)
								{
									// The occurrence keeps the time of day of start.
									curDate = DateComputations.NthWeekday(week, weekday,
																curDate.Month, curDate.Year).Add(start.TimeOfDay);

									if (start <= curDate && curDate <= until)
									{
										dates.Add(curDate);
									}

									curDate = curDate.AddMonths(interval);
								}
							}
						}
					}
					break;

				case Pattern.Yearly:
					if (interval > 0)
					{
						curDate = start;

						// Move the start date up to the start of the year.
						while (curDate.Year < year)
						{
							curDate = start.AddYears(++step * interval);
						}

						while (curDate.Year == year)
						{
							if (start <= curDate && curDate <= until)
							{
								dates.Add(curDate);
							}

							curDate = start.AddYears(++step * interval);
						}
					}
					break;

				// Seasonal, Easter and Advent patterns ignore start, End and Interval; Offset
				// moves the date in days and may push it into another year.
				case Pattern.Spring:
					dates.Add(DateComputations.EquinoxSolstice(year, Season.Spring).AddDays(offset));
					break;

				case Pattern.Summer:
					dates.Add(DateComputations.EquinoxSolstice(year, Season.Summer).AddDays(offset));
					break;

				case Pattern.Autumn:
					dates.Add(DateComputations.EquinoxSolstice(year, Season.Autumn).AddDays(offset));
					break;

				case Pattern.Winter:
					dates.Add(DateComputations.EquinoxSolstice(year, Season.Winter).AddDays(offset));
					break;

				case Pattern.Easter:
					dates.Add(DateComputations.Easter(year).AddDays(offset));
					break;

				case Pattern.Advent:
					dates.Add(DateComputations.Advent(year).AddDays(offset));
					break;

				default:
					throw new System.InvalidOperationException("Invalid Pattern enum");
					// We should have already hit every pattern.
			}

			return dates.ToArray();
		}

		public object Clone()
		{
			return new Recurrence(this);
		}

		public Recurrence(Recurrence right)
		{
			if (right == null) throw new ArgumentNullException("right");

			this.pattern = right.pattern;
			// Deep copy so the clone's weekday flags never share an array with the source.
			this.weekdays = right.weekdays == null ? null : (bool[])right.weekdays.Clone();
			this.week = right.week;
			this.iterate = right.iterate;
			this.interval = right.interval;
			this.end = right.end;
			this.offset = right.offset;
		}
	}
}
