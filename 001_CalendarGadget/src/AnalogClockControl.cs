using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace CalendarGadget
{
    /// <summary>
    /// Clock face with hour, minute and second hands for the current time, in the chosen zone
    /// when UseTimeZone is set.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AnalogClockControl : ControlBase
    {
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public AnalogClockControl()
        {
            Name = "Analog Clock";
        }

        /// <summary>
        /// Initializes an AnalogClockControl object for cloning.
        /// </summary>
        /// <param name="right">AnalogClockControl being cloned.</param>
        protected AnalogClockControl(AnalogClockControl right)
            : base(right)
        {
        }
        #endregion

        /// <summary>
        /// The second hand moves once a second.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override int Interval
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(AnalogClockControl).Name);
                return 1000;
            }
        }

        protected override void DrawControl(Graphics graphics)
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(AnalogClockControl).Name);
            if (graphics == null) // caller ANE
                throw new ArgumentNullException("graphics", typeof(AnalogClockControl).Name);
            DateTime now = UseTimeZone ?
                TimeZoneInformation.FromIndex(TimeZone).FromUniversalTime(DateTime.UtcNow) : DateTime.Now;
            // The face is the largest circle that fits the control, centred in it.
            float radius = Math.Min(Size.Width, Size.Height) / 2f - 2;
            PointF center = new PointF(Size.Width / 2f, Size.Height / 2f);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(Color, 2))
            {
                graphics.DrawEllipse(pen, center.X - radius, center.Y - radius, 2 * radius, 2 * radius);
                for (int hour = 0; hour < 12; hour++)
                    graphics.DrawLine(pen, PointOnCircle(center, radius * 0.85f, hour * 30), PointOnCircle(center, radius, hour * 30));
            }
            DrawHand(graphics, center, radius * 0.5f, (now.Hour % 12 + now.Minute / 60f) * 30, 4);
            DrawHand(graphics, center, radius * 0.75f, (now.Minute + now.Second / 60f) * 6, 2);
            DrawHand(graphics, center, radius * 0.9f, now.Second * 6, 1);
        }

        private void DrawHand(Graphics graphics, PointF center, float length, float degrees, float width)
        {
            using (Pen pen = new Pen(Color, width))
            {
                pen.EndCap = LineCap.Round;
                graphics.DrawLine(pen, center, PointOnCircle(center, length, degrees));
            }
        }

        /// <summary>
        /// Point at an angle clockwise from twelve o'clock.
        /// </summary>
        private static PointF PointOnCircle(PointF center, float radius, float degrees)
        {
            double angle = degrees * Math.PI / 180;
            return new PointF(center.X + radius * (float)Math.Sin(angle), center.Y - radius * (float)Math.Cos(angle));
        }

        #region Implementation of ICloneable
        public override object Clone()
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(AnalogClockControl).Name);
            return new AnalogClockControl(this);
        }
        #endregion
    }
}
