/*
 * Builds arrays of the Color values exposed as public static properties of Color and SystemColors,
 * once, through static field initializers, and hands them to callers. Both getters return the
 * cached arrays themselves rather than copies, so every caller shares them. Sorting named colors
 * reorders that shared array in place, so the order chosen by one call remains for later calls.
 */
using System;
using System.Drawing;
using System.Drawing.Design;

namespace CalendarGadget
	{
	/// <summary>
	/// Provides lists of named and system colors.
	/// </summary>
	internal class ColorsProvider
		{
		#region Private to prevent instatiation

		/// <summary>
		/// Only static members are used, so no instance is ever created.
		/// </summary>
		private ColorsProvider()
			{
			}
		#endregion
		public static object[] GetSystemColors()
			{
			return m_listSystemColors;
			}
				
		public static object[] GetSortedNamedColors(ColorsSortOrder sortOrder)
			{
			switch(sortOrder)
				{
				case ColorsSortOrder.HSB:   // sort by HSB color model
					Array.Sort(m_listNamedColors, new HSB_ColorComparer());
					break;
				case ColorsSortOrder.Alphabetical:	// sort alphabetically
					Array.Sort(m_listNamedColors, new NameColorComparer());
					break;
				// Any other value returns the array in whatever order the last sort left it.
				default:	// do not sort
					break;
				}
			return m_listNamedColors;
			}
				
		static private object[] GetListOfNamedColors()
			{
			Type clrType = typeof(Color);
			
			System.Reflection.PropertyInfo[] pi = clrType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
			int len = 0;
			// A first pass counts the Color properties and a second pass fills an array of exactly
			// that size.
			foreach (System.Reflection.PropertyInfo p in pi)
				{
				if(p.PropertyType.Equals(typeof(Color)))
					{
					len++;
					}
				}
		
			object[] ret = new object[len];
			len = 0;
			foreach (System.Reflection.PropertyInfo p in pi)
				{
				if(p.PropertyType.Equals(typeof(Color)))
					{
					// The properties are static, so the object argument is not used to read them.
					ret[len++] = p.GetValue(clrType, null);
					}
				}
		
			return ret;
			}
		
		static private object[] GetListOfSystemColors()
			{
			Type clrType = typeof(SystemColors);
		
			System.Reflection.PropertyInfo[] pi = clrType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
			// Same two-pass count-and-fill as the named list, over SystemColors; properties of
			// other types are skipped.
			int len = 0;
			foreach (System.Reflection.PropertyInfo p in pi)
				{
				if(p.PropertyType.Equals(typeof(Color)))
					{
					len++;
					}
				}
		
			object[] ret = new object[len];
			len = 0;
			foreach (System.Reflection.PropertyInfo p in pi)
				{
				if(p.PropertyType.Equals(typeof(Color)))
					{
					ret[len++] = p.GetValue(clrType, null);
					}
				}
		
			return ret;
			}

		#region Private class members
		
		/// <summary>
		/// Filled during type initialization, before any static method of this class runs.
		/// </summary>
		static private object[] m_listNamedColors = GetListOfNamedColors();
		static private object[] m_listSystemColors = GetListOfSystemColors();

		#endregion
	}
}
