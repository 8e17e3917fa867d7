namespace CalendarGadget
	{
	/// <summary>
	/// Season that starts at an equinox or a solstice.
	/// </summary>
	public enum Season
		{
		Spring,
		Summer,
		Autumn,
		Winter
		}
	}
