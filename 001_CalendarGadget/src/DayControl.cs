/*
 * Draws the day-of-month number of the inherited effective Date inside the control's bounds, using
 * the inherited font, color and text format. It also supplies the copy constructor used by Clone.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace CalendarGadget
{
    /// <summary>
    /// Day of the month control.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DayControl : ControlBase
    {
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DayControl()
        {
            // The default name goes through the property, which raises PropertyChanged; no handler
            // can be subscribed yet at this point.
            Name = "Day";
        }
        #endregion

        protected override void DrawControl(Graphics graphics)
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(DayControl).Name);
            if (graphics == null) // caller ANE
                throw new ArgumentNullException("graphics", typeof(DayControl).Name);
            // The rectangle starts at the origin because Draw has already translated the graphics
            // to Location.
            Rectangle rect = new Rectangle(Point.Empty, Size);
            // Date already includes MonthOffset, TodayLock and the time zone; the day prints as a
            // plain number such as "7".
            string text = Date.Day.ToString(CultureInfo.CurrentCulture);
            Brush brush = new SolidBrush(Color);
            graphics.DrawString(text, Font, brush, rect, StringFormat);
            brush.Dispose();
        }

        #region Implementation of ICloneable
        public override object Clone()
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(DayControl).Name);
            // The protected copy constructor clones the font and format, so the copy can be
            // disposed independently of the original.
            return new DayControl(this);
        }
        #endregion

        #region Clone support
        /// <summary>
        /// Initializes a DayControl object for cloning.
        /// </summary>
        /// <param name="right">DayControl being cloned.</param>
        protected DayControl(DayControl right)
            : base(right)
        {
        }
        #endregion
    }
}
