namespace CalendarGadget
	{
	/// <summary>
	/// Which weekday of a month a WeekOfMonth recurrence falls on.
	/// </summary>
	public enum Week
		{
		First,
		Second,
		Third,
		Fourth,
		Last
		}
	}
