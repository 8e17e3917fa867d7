namespace CalendarGadget
	{
	/// <summary>
	/// How an appointment repeats.
	/// </summary>
	public enum Pattern
		{
		None,
		Daily,
		Weekly,
		DayOfMonth,
		WeekOfMonth,
		Yearly,
		Spring,
		Summer,
		Autumn,
		Winter,
		Easter,
		Advent
		}
	}
