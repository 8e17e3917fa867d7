namespace CalendarGadget
	{
	/// <summary>
	/// Order in which ColorsProvider returns the named colors.
	/// </summary>
	internal enum ColorsSortOrder
		{
		Unsorted,
		HSB,
		Alphabetical
		}
	}
