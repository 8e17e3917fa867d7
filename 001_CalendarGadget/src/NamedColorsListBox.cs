using System.Windows.Forms;

namespace CalendarGadget
{
	internal class NamedColorsListBox : ColorsListBox
	{
		/// <summary>
		/// Changing SortOrder rebuilds the whole item list.
		/// </summary>
		private ColorsSortOrder m_sortOrder;

		public NamedColorsListBox() {
			// Default sort order is by Brightness, Saturation, Hue.
			SortOrder = ColorsSortOrder.HSB;
		}

		/// <summary>
		/// Gets or sets the sort order used by the owner draw combo box.
		/// </summary>
		/// <returns>An enumeration of type ColorsSortOrder.</returns>
		public ColorsSortOrder SortOrder {
			get {
				return m_sortOrder;
			}
			set {
				m_sortOrder = value;
				// Sort the names returned from the ColorsProvider.
				Items.Clear();
				// Items are replaced wholesale, so any current selection is lost on each change.
				Items.AddRange(ColorsProvider.GetSortedNamedColors(value));
				Invalidate();
			}
		}
	}
}
