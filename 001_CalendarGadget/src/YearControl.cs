using System;
using System.ComponentModel;

namespace CalendarGadget
{
    /// <summary>
    /// Year of the date: a text control whose text is the year format of the date.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class YearControl : TextControl
    {
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public YearControl()
        {
            Name = "Year";
            Text = "{0:yyyy}";
        }

        /// <summary>
        /// Initializes a YearControl object for cloning.
        /// </summary>
        /// <param name="right">YearControl being cloned.</param>
        protected YearControl(YearControl right)
            : base(right)
        {
        }
        #endregion

        #region Implementation of ICloneable
        public override object Clone()
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(YearControl).Name);
            return new YearControl(this);
        }
        #endregion
    }
}
