using System;
using System.Collections;
using System.Drawing;

namespace CalendarGadget
	{
	/// <summary>
	/// Orders colors alphabetically by name.
	/// </summary>
	internal class NameColorComparer : IComparer
		{
		public int Compare(object x, object y)
			{
			return String.Compare(((Color)x).Name, ((Color)y).Name, StringComparison.OrdinalIgnoreCase);
			}
		}
	}
