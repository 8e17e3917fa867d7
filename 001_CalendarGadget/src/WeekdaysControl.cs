using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CalendarGadget
{
    /// <summary>
    /// Row of the seven weekday names, from Sunday, one per cell above the month grid.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class WeekdaysControl : ControlBase
    {
        #region Public Types
        /// <summary>
        /// Use to select naming style.
        /// </summary>
        public enum WeekdayNameStyle
        {
            [Description("Full Name")]
            FullName,
            [Description("Abbreviated Name")]
            AbbreviatedName,
            [Description("Two Letters")]
            TwoLetters,
            [Description("One Letter")]
            OneLetter
        }
        #endregion

        #region Fields
        private Size cellSize = new Size(20, 20);
        /// <summary>
        /// Full names do not fit a day cell, so a new control abbreviates them.
        /// </summary>
        private WeekdayNameStyle weekdayStyle = WeekdayNameStyle.AbbreviatedName;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public WeekdaysControl()
        {
            Name = "Weekdays";
        }

        /// <summary>
        /// Initializes a WeekdaysControl object for cloning.
        /// </summary>
        /// <param name="right">WeekdaysControl being cloned.</param>
        protected WeekdaysControl(WeekdaysControl right)
            : base(right)
        {
            cellSize = right.cellSize;
            weekdayStyle = right.weekdayStyle;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets/sets the size of each weekday cell.
        /// </summary>
        [Category("Layout")]
        [XmlElement("CellSize")]
        [DisplayName("Cell Size")]
        [Description("Sets the width and height of each weekday cell")]
        public Size CellSize
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(WeekdaysControl).Name);
                return cellSize;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(WeekdaysControl).Name);
                if (cellSize != value)
                {
                    cellSize = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets how the names are written.
        /// </summary>
        [Category("Appearance")]
        [XmlElement("WeekdayStyle")]
        [DisplayName("Weekday Style")]
        [Description("Determines how weekdays are displayed")]
        public WeekdayNameStyle WeekdayStyle
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(WeekdaysControl).Name);
                return weekdayStyle;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(WeekdaysControl).Name);
                if (weekdayStyle != value)
                {
                    weekdayStyle = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        protected override void DrawControl(Graphics graphics)
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(WeekdaysControl).Name);
            if (graphics == null) // caller ANE
                throw new ArgumentNullException("graphics", typeof(WeekdaysControl).Name);
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            Brush brush = new SolidBrush(Color);
            // Sunday is the first column, as in the month grid.
            for (int day = 0; day < 7; day++)
            {
                string text = weekdayStyle == WeekdayNameStyle.FullName ?
                    format.GetDayName((DayOfWeek)day) : format.GetAbbreviatedDayName((DayOfWeek)day);
                if (weekdayStyle == WeekdayNameStyle.TwoLetters || weekdayStyle == WeekdayNameStyle.OneLetter)
                    text = text.Substring(0, Math.Min(text.Length, weekdayStyle == WeekdayNameStyle.OneLetter ? 1 : 2));
                if (CharacterCase == CharacterCasing.Upper)
                    text = text.ToUpper(CultureInfo.CurrentCulture);
                else if (CharacterCase == CharacterCasing.Lower)
                    text = text.ToLower(CultureInfo.CurrentCulture);
                Rectangle cell = new Rectangle(new Point(day * cellSize.Width, 0), cellSize);
                graphics.DrawString(text, Font, brush, cell, StringFormat);
            }
            brush.Dispose();
        }

        #region Implementation of ICloneable
        public override object Clone()
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(WeekdaysControl).Name);
            return new WeekdaysControl(this);
        }
        #endregion
    }
}
