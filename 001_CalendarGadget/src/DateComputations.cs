using System;

namespace CalendarGadget
	{
	/// <summary>
	/// Calendar arithmetic used by the month grid and by recurrences.
	/// </summary>
	public static class DateComputations
		{
		#region Equinox and solstice tables

		/// <summary>
		/// Mean equinox or solstice (JDE0) as a polynomial in Y, per season from spring: the first
		/// set for the years -1000 to 1000 with Y = year / 1000, the second for later years with
		/// Y = (year - 2000) / 1000.
		/// </summary>
		private static readonly double[,] meanEarly = {
			{ 1721139.29189, 365242.13740, 0.06134, 0.00111, -0.00071 },
			{ 1721233.25401, 365241.72562, -0.05323, 0.00907, 0.00025 },
			{ 1721325.70455, 365242.49558, -0.11677, -0.00297, 0.00074 },
			{ 1721414.39987, 365242.88257, -0.00769, -0.00933, -0.00006 } };

		private static readonly double[,] meanLate = {
			{ 2451623.80984, 365242.37404, 0.05169, -0.00411, -0.00057 },
			{ 2451716.56767, 365241.62603, 0.00325, 0.00888, -0.00030 },
			{ 2451810.21715, 365242.01767, -0.11575, 0.00337, 0.00078 },
			{ 2451900.05952, 365242.74049, -0.06223, -0.00823, 0.00032 } };

		/// <summary>
		/// Periodic terms A, B (degrees) and C (degrees per century) that correct the mean
		/// instant.
		/// </summary>
		private static readonly double[,] periodicTerms = {
			{ 485, 324.96, 1934.136 }, { 203, 337.23, 32964.467 }, { 199, 342.08, 20.186 },
			{ 182, 27.85, 445267.112 }, { 156, 73.14, 45036.886 }, { 136, 171.52, 22518.443 },
			{ 77, 222.54, 65928.934 }, { 74, 296.72, 3034.906 }, { 70, 243.58, 9037.513 },
			{ 58, 119.81, 33718.147 }, { 52, 297.17, 150.678 }, { 50, 21.02, 2281.226 },
			{ 45, 247.54, 29929.562 }, { 44, 325.15, 31555.956 }, { 29, 60.93, 4443.417 },
			{ 18, 155.12, 67555.328 }, { 17, 288.79, 4562.452 }, { 16, 198.04, 62894.029 },
			{ 14, 199.76, 31436.921 }, { 12, 95.39, 14577.848 }, { 12, 287.11, 31931.756 },
			{ 12, 320.81, 34777.259 }, { 9, 227.73, 1222.114 }, { 8, 15.45, 16859.074 } };

		/// <summary>
		/// Julian day of 1 January 2000 at noon.
		/// </summary>
		private const double J2000 = 2451545.0;

		#endregion

		/// <summary>
		/// Returns the number of days in the month of the date.
		/// </summary>
		public static int GetDaysInMonth(DateTime date)
			{
			return DateTime.DaysInMonth(date.Year, date.Month);
			}

		/// <summary>
		/// Returns the first day of the month of the date.
		/// </summary>
		public static DateTime FirstDayofMonth(DateTime date)
			{
			return new DateTime(date.Year, date.Month, 1);
			}

		/// <summary>
		/// Returns the first, second, third, fourth or last given weekday of a month.
		/// </summary>
		/// <example>The last Monday of May 2026 is the 25th.</example>
		public static DateTime NthWeekday(Week week, DayOfWeek weekday, int month, int year)
			{
			DateTime first = new DateTime(year, month, 1);
			// The first such weekday falls within the first seven days.
			int day = 1 + ((int)weekday - (int)first.DayOfWeek + 7) % 7;
			if (week == Week.Last)
				{
				// Four weeks on is the 29th to the 35th; a day past the month end steps back one
				// week.
				day += 28;
				if (day > DateTime.DaysInMonth(year, month))
					day -= 7;
				}
			else
				day += 7 * (int)week;
			return new DateTime(year, month, day);
			}

		/// <summary>
		/// Returns the date (universal time) of the equinox or solstice that starts the season in
		/// the northern hemisphere, by the algorithm of Jean Meeus, Astronomical Algorithms,
		/// chapter 27.
		/// </summary>
		public static DateTime EquinoxSolstice(int year, Season season)
			{
			double[,] mean = year < 1000 ? meanEarly : meanLate;
			double y = year < 1000 ? year / 1000.0 : (year - 2000) / 1000.0;
			int s = (int)season;
			double jde0 = mean[s, 0] + y * (mean[s, 1] + y * (mean[s, 2] + y * (mean[s, 3] + y * mean[s, 4])));

			double t = (jde0 - J2000) / 36525;
			double w = Radians(35999.373 * t - 2.47);
			double deltaLambda = 1 + 0.0334 * Math.Cos(w) + 0.0007 * Math.Cos(2 * w);
			double sum = 0;
			for (int i = 0; i < periodicTerms.GetLength(0); i++)
				sum += periodicTerms[i, 0] * Math.Cos(Radians(periodicTerms[i, 1] + periodicTerms[i, 2] * t));
			double jde = jde0 + 0.00001 * sum / deltaLambda;

			return new DateTime(2000, 1, 1, 12, 0, 0).AddDays(jde - J2000).Date;
			}

		/// <summary>
		/// Returns Easter Sunday of the Gregorian calendar (the anonymous Gregorian algorithm).
		/// </summary>
		public static DateTime Easter(int year)
			{
			int a = year % 19;
			int b = year / 100;
			int c = year % 100;
			int d = b / 4;
			int e = b % 4;
			int f = (b + 8) / 25;
			int g = (b - f + 1) / 3;
			int h = (19 * a + b - d - g + 15) % 30;
			int i = c / 4;
			int k = c % 4;
			int l = (32 + 2 * e + 2 * i - h - k) % 7;
			int m = (a + 11 * h + 22 * l) / 451;
			int n = h + l - 7 * m + 114;
			return new DateTime(year, n / 31, n % 31 + 1);
			}

		/// <summary>
		/// Returns the first Sunday of Advent, the fourth Sunday before Christmas (27 November to
		/// 3 December).
		/// </summary>
		public static DateTime Advent(int year)
			{
			DateTime christmas = new DateTime(year, 12, 25);
			// A Christmas on a Sunday counts back a whole week to the Sunday before it.
			int daysBack = christmas.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)christmas.DayOfWeek;
			return christmas.AddDays(-daysBack - 21);
			}

		private static double Radians(double degrees)
			{
			return degrees * Math.PI / 180;
			}
		}
	}
