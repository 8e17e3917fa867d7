/*
 * Both arguments must be boxed Color values; any other object fails the cast in Compare.
 */
using System.Collections;
using System.Drawing;

namespace CalendarGadget
	{
	/// <summary>
	/// Orders colors by brightness, then saturation, then hue.
	/// </summary>
	internal class HSB_ColorComparer : IComparer
		{
		public int Compare(object x, object y)
			{
			Color left = (Color)x;
			Color right = (Color)y;
			// The floats are compared exactly, so only identical brightness values fall through to
			// saturation.
			int result = left.GetBrightness().CompareTo(right.GetBrightness());
			if (result == 0)
				result = left.GetSaturation().CompareTo(right.GetSaturation());
			if (result == 0)
				result = left.GetHue().CompareTo(right.GetHue());
			return result;
			}
		}
	}
