using System;
using System.Drawing;

namespace CalendarGadget
{
    /// <summary>
    /// Carries the colour clicked in a ColorsListBox.
    /// </summary>
    internal class ColorSelectedEventArgs : EventArgs
    {
        private readonly Color color;

        public ColorSelectedEventArgs(Color color)
        {
            this.color = color;
        }

        public Color Color
        {
            get { return color; }
        }
    }
}
