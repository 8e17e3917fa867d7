/*
 * Provides the shared behaviour of the calendar's drawable elements: where each sits, how it
 * looks, which date it shows, and how it is drawn, hit-tested and serialized. Draw clips to the
 * element's bounds, fills the background, moves the origin so a subclass's DrawControl paints in
 * local coordinates, then adds the border and the eight resize pads. HitTest maps a point to a pad
 * or the body, and GetCursor turns that into a resize or move cursor. Most setters raise
 * PropertyChanged only on a real change, while the string and XmlFont proxies carry colors and
 * font through XML. Each instance subscribes to Program.DateChanged when constructed and
 * unsubscribes in Dispose.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CalendarGadget
{
    /// <summary>
    /// Control base type.
    /// </summary>
    [XmlInclude(typeof(AnalogClockControl))]
    [XmlInclude(typeof(DayOfWeekControl))]
    [XmlInclude(typeof(ImageControl))]
    [XmlInclude(typeof(BackgroundControl))]
    [XmlInclude(typeof(TextControl))]
    [XmlInclude(typeof(MonthControl))]
    [XmlInclude(typeof(ImageHolder))]
    [XmlInclude(typeof(TitleControl))]
    [XmlInclude(typeof(DayControl))]
    [XmlInclude(typeof(YearControl))]
    [XmlInclude(typeof(WeekdaysControl))]
    public abstract class ControlBase : IDisposable, ICloneable // no [TypeConverter..]
    {
        #region Fields
        /// <summary>
        /// Set once by Dispose(bool); the IsDisposed checks in the members turn any later use into
        /// an ObjectDisposedException.
        /// </summary>
        private bool disposed;
        private Point location = new Point(10, 10);
        private Size size = new Size(150, 20);
        /// <summary>
        /// The size is in pixels, so text height does not follow screen DPI. The control owns this
        /// Font: the Font and FontSerializer setters and Dispose all dispose it.
        /// </summary>
        private Font font = new Font(FontFamily.GenericSansSerif, 10F, FontStyle.Regular, GraphicsUnit.Pixel);
        private Color color = Color.White;
        /// <summary>
        /// Transparent by default, so the background fill in Draw leaves whatever was drawn
        /// underneath visible.
        /// </summary>
        private Color backColor = Color.Transparent;
        /// <summary>
        /// Configured in the constructor to centre text both ways on a single line.
        /// </summary>
        private StringFormat stringFormat = new StringFormat();
        /// <summary>
        /// Captured at construction, then overwritten by DateChangedCallback whenever the active
        /// date changes.
        /// </summary>
        private DateTime date = Program.ActiveDate;
        private bool visible = true;
        private bool showBorder;
        private string toolTip = String.Empty;
        private string name;
        /// <summary>
        /// Number of months the Date getter adds to the stored or current date; it can be negative.
        /// </summary>
        private int monthOffset;
        private CharacterCasing characterCase;
        /// <summary>
        /// When true, the Date getter starts from DateTime.Now and ignores the stored date.
        /// </summary>
        private bool todayLock;
        private Command onClickCommand;
        private bool useTimeZone;
        /// <summary>
        /// Index handed to TimeZoneInformation.FromIndex; it is consulted by Date and FormatTooltip
        /// only while useTimeZone is true.
        /// </summary>
        private int timeZone;
        #endregion

        #region Internal Types
        /// <summary>
        /// Lists indices for ColorFormat names.
        /// </summary>
        public enum ColorFormat { NamedColor, ArgbColor }
        #endregion

        #region Event Handling Objects
        /// <summary>
        /// Used to raise PropertyChanged event.
        /// </summary>
        private EventHandler PropertyChangedHandler;
        /// <summary>
        /// Occurs when a property affecting appearance changes.
        /// </summary>
        public event EventHandler PropertyChanged
        {
            // Synchronized locks the instance for each add and remove, so two threads subscribing
            // at once cannot lose a handler in the delegate combine.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                PropertyChangedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                PropertyChangedHandler -= value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a ControlBase object for serialization.
        /// </summary>
        protected ControlBase()
        {
            // These defaults apply only to fresh controls; the cloning constructor instead copies
            // the source's format.
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            // The DateChanged source now holds a reference to this control until Dispose(true)
            // removes the handler.
            Program.DateChanged += DateChangedCallback;
        }

        /// <summary>
        /// Initializes a ControlBase object for cloning.
        /// </summary>
        /// <param name="right">ControlBase being cloned.</param>
        protected ControlBase(ControlBase right)
        {
            // Scalar and string members are copied, but Font and StringFormat are cloned, so each
            // control owns and disposes its own instances. showBorder is not copied, so a clone
            // starts unselected.
            name = right.name;
            visible = right.visible;
            location = right.location;
            size = right.size;
            font = (Font)right.font.Clone();
            color = right.color;
            backColor = right.backColor;
            stringFormat = (StringFormat)right.stringFormat.Clone();
            date = right.date;
            monthOffset = right.monthOffset;
            todayLock = right.todayLock;
            characterCase = right.characterCase;
            toolTip = right.toolTip;
            onClickCommand = right.onClickCommand;
            useTimeZone = right.useTimeZone;
            timeZone = right.timeZone;
            // The clone needs its own subscription; the source's handler is bound to the source
            // instance.
            Program.DateChanged += DateChangedCallback;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Draws the control with its background and border.
        /// </summary>
        /// <param name="graphics"></param>
        public void Draw(Graphics graphics)
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(ControlBase).Name);
            if (graphics == null) // caller ANE
                throw new ArgumentNullException("graphics", typeof(ControlBase).Name);
            Pen pen = null;
            // The Clip getter hands back a copy, which the finally block restores and disposes.
            Region oldRegion = graphics.Clip;
            SolidBrush background = null;
            try
            {
                // One pixel is added to each dimension because DrawRectangle with a one-pixel pen
                // draws the right and bottom edges at X+Width and Y+Height. For location (10,10)
                // and size 150x20, the border's right edge is at x=160, which a 150-wide clip
                // starting at 10 would cut off.
                graphics.SetClip(new Rectangle(location.X, location.Y,
                    size.Width + 1, size.Height + 1));
                background = new SolidBrush(backColor);
                Rectangle viewport = new Rectangle(location, size);
                graphics.FillRectangle(background, viewport);
                // The state is saved before translating, so Restore undoes the translation. The
                // border and pads below are then drawn in the caller's coordinates, where
                // ControlPads computes them.
                System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
                // After this, the point (0,0) in DrawControl is the control's top-left corner.
                graphics.TranslateTransform(Location.X, Location.Y);
                try
                {
                    /* draw control */
                    DrawControl(graphics);
                }
                finally
                {
                    graphics.Restore(state);
                }
                // The global ShowBorders setting draws a solid outline around every control. A
                // selected control (showBorder) gets a dashed outline unless the global setting is
                // also on, and the white pads appear only for the selected control.
                if ((Program.Calendar.ShowBorders) || (showBorder))
                {
                    pen = new Pen(Color.White);
                    pen.DashStyle = Program.Calendar.ShowBorders ? System.Drawing.Drawing2D.DashStyle.Solid : System.Drawing.Drawing2D.DashStyle.Dash;
                    graphics.DrawRectangle(pen, viewport);
                    if (showBorder)
                    {
                        // The pads are filled after the outline so they sit on top of it.
                        foreach (Rectangle pad in ControlPads)
                            graphics.FillRectangle(Brushes.White, pad);
                    }
                }
            }
            finally
            {
                // Restores the caller's clip so the next control drawn into the same Graphics is
                // not limited to this one's area; the saved copy is then released.
                graphics.Clip = oldRegion;
                oldRegion.Dispose();
                if (background != null)
                    background.Dispose();
                if (pen != null)
                    pen.Dispose();
            }
        }

        /// <summary>
        /// Detects which part of the viewport (if any) lies beneath the specified location.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public HitTestLocation HitTest(Point point)
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(ControlBase).Name);
            // Rectangle.Contains excludes the right and bottom edges. For location (10,10) and
            // size 150x20, x from 10 to 159 and y from 10 to 29 count as the body.
            Rectangle viewport = new Rectangle(location, size);
            HitTestLocation result = HitTestLocation.None;
            if (viewport.Contains(point))
                result = HitTestLocation.Other;
            // The pads are tested even when the control is not selected. A pad hit overrides the
            // body result, and for very small controls the pads overlap, so the first match in
            // array order wins.
            Rectangle[] pads = ControlPads;
            if (pads[0].Contains(point))
                return HitTestLocation.LeftTop;
            if (pads[1].Contains(point))
                return HitTestLocation.MiddleTop;
            if (pads[2].Contains(point))
                return HitTestLocation.RightTop;
            if (pads[3].Contains(point))
                return HitTestLocation.LeftMiddle;
            if (pads[4].Contains(point))
                return HitTestLocation.RightMiddle;
            if (pads[5].Contains(point))
                return HitTestLocation.LeftBottom;
            if (pads[6].Contains(point))
                return HitTestLocation.MiddleBottom;
            if (pads[7].Contains(point))
                return HitTestLocation.RightBottom;
            return result;
        }


        /// <summary>
        /// Gets the cursor corresponding to the area under the specified position.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public virtual Cursor GetCursor(Point point)
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(ControlBase).Name);
            // Opposite corners share a diagonal cursor, and the body gets SizeAll to indicate
            // moving; any other point gets the default arrow.
            switch (HitTest(point))
            {
                case HitTestLocation.LeftTop:
                    return Cursors.SizeNWSE;
                case HitTestLocation.MiddleTop:
                    return Cursors.SizeNS;
                case HitTestLocation.RightTop:
                    return Cursors.SizeNESW;
                case HitTestLocation.LeftMiddle:
                    return Cursors.SizeWE;
                case HitTestLocation.RightMiddle:
                    return Cursors.SizeWE;
                case HitTestLocation.LeftBottom:
                    return Cursors.SizeNESW;
                case HitTestLocation.MiddleBottom:
                    return Cursors.SizeNS;
                case HitTestLocation.RightBottom:
                    return Cursors.SizeNWSE;
                case HitTestLocation.Other:
                    return Cursors.SizeAll;
                default:
                    return Cursors.Default;
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Draws the specific control.
        /// </summary>
        /// <param name="graphics">Graphics object to draw into.</param>
        protected abstract void DrawControl(Graphics graphics);

        /// <summary>
        /// Returns the positions of the selection pads.
        /// </summary>
        [XmlIgnore]
        protected Rectangle[] ControlPads
        {
            // A new array is built on each call. Its order is fixed: left-top, middle-top,
            // right-top, left-middle, right-middle, left-bottom, middle-bottom, right-bottom.
            // HitTest relies on this order.
            get
            {
                // Each pad is a 6x6 square placed inside the bounds. For location (10,10) and size
                // 150x20, middle-top is at (82,10), right-middle at (154,17) and right-bottom at
                // (154,24). Integer division rounds the midpoints down for odd sizes.
                Size padSize = new Size(6, 6);
                int x = this.location.X;
                int y = this.location.Y;
                int width = this.size.Width;
                int height = this.size.Height;
                int padWidth = padSize.Width;
                int padHeight = padSize.Height;
                return new Rectangle[] {
                    new Rectangle(this.location, padSize),
                    new Rectangle(new Point(x + width / 2 - padWidth / 2, y), padSize),
                    new Rectangle(new Point(x + width - padWidth, y), padSize),
                    new Rectangle(new Point(x, y + height / 2 - padHeight / 2), padSize),
                    new Rectangle(new Point(x + width - padWidth, y + height / 2 - padHeight / 2), padSize),
                    new Rectangle(new Point(x, y + height - padHeight), padSize),
                    new Rectangle(new Point(x + width / 2 - padWidth / 2, y + height - padHeight), padSize),
                    new Rectangle(new Point(x + width - padWidth, y + height - padHeight), padSize)
                };
            }
        }

        /// <summary>
        /// Fires the PropertyChanged event.
        /// </summary>
        /// <param name="e">Arguments for the event.</param>
        protected void OnPropertyChanged(EventArgs e)
        {
            // The event is raised with this control as sender; when there are no subscribers,
            // nothing happens.
            if (null != PropertyChangedHandler)
                PropertyChangedHandler(this, e);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Keeps the control's date in step with the active date.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void DateChangedCallback(object sender, DateChangedEventArgs eventArgs)
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(ControlBase).Name);
            // The field is written directly, bypassing the Date setter, so an active-date change
            // raises no PropertyChanged.
            date = eventArgs.Date;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets/sets Command to execute when control is left-clicked.
        /// </summary>
        [Description("Action to perform when control is clicked with left mouse button")]
        [DisplayName("OnClick Command"), Category("Behavior")]
        [XmlElement("OnClick")]
        public Command OnClickCommand
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return onClickCommand;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // The event is raised only for a different command; assigning the same value is
                // silent.
                if (onClickCommand != value)
                {
                    onClickCommand = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets control name.
        /// </summary>
        [DisplayName("Name"), Description("Identifies the control")]
        [XmlElement("Name")]
        [Category("Design")]
        public string Name
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return name;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // A null name is rejected with ArgumentNullException; an empty string is accepted.
                if (value == null) // user ANE
                {
                    throw new ArgumentNullException("Name", typeof(ControlBase).Name);
                }
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets location.
        /// </summary>
        [Category("Layout")]
        [DisplayName("Location"), XmlElement("Location")]
        [Description("Determines where the control appears")]
        public Point Location
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return location;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // Point compares by value, so assigning equal coordinates raises nothing.
                if (location != value)
                {
                    location = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets control size.
        /// </summary>
        [Category("Layout")]
        [DisplayName("Size"), XmlElement("Size")]
        [Description("Determines the size of the control")]
        public virtual Size Size
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return size;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // A non-positive width or height is ignored without an error. Setting 0x20 leaves
                // the size as it was and raises no event.
                if ((value.Width <= 0) ||
                    (value.Height <= 0) ||
                    (size == value)) return;
                if (size != value)
                {
                    size = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets control font.
        /// </summary>
        [Editor(typeof(FontListBoxEditor), typeof(UITypeEditor))]
        [Category("Appearance")]
        [DisplayName("Font"), XmlIgnore]
        [Description("Font used to draw the control")]
        public Font Font
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return font;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (null == value) // user ANE
                    throw new ArgumentNullException("Font", typeof(ControlBase).Name);
                // Font does not overload ==, so this is a reference check. Without it, reassigning
                // the current font would dispose the very object about to be kept.
                if (font == value)
                    return;
                // The control keeps the assigned Font as its own, disposing the one it replaces, and
                // disposes it in Dispose. The caller must not dispose it or hand it to another
                // control.
                font.Dispose();
                font = value;
                OnPropertyChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets/sets an XmlFont for serializer.
        /// </summary>
        [Browsable(false), XmlElement("Font")]
        public XmlFont FontSerializer
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // A fresh XmlFont snapshot is built on every read; the live Font itself is marked
                // XmlIgnore.
                return new XmlFont(font);
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // Used during deserialization: the old font is disposed and replaced by the one
                // built from the XmlFont, and no PropertyChanged is raised.
                if (font != null) font.Dispose();
                font = value.ToFont();
            }
        }

        /// <summary>
        /// Gets/sets fore color.
        /// </summary>
        [Editor(typeof(MultipleTabColorEditor), typeof(UITypeEditor))]
        [Category("Appearance"), XmlIgnore]
        [DisplayName("Color"), Description("Color used to draw text")]
        public Color Color
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return color;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (color != value)
                {
                    color = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets back color.
        /// </summary>
        [Editor(typeof(MultipleTabColorEditor), typeof(UITypeEditor))]
        [Category("Appearance"), XmlIgnore]
        [DisplayName("Background Color")]
        [Description("Color used to fill the background of the control")]
        public Color BackColor
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return backColor;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (backColor != value)
                {
                    backColor = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets ForeColor for serializer.
        /// </summary>
        [Browsable(false), XmlElement("Color")]
        public string ForeColorSerializer
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // Color and BackColor are marked XmlIgnore, so these strings carry them, in the
                // form produced by ColorSerializer.
                return ColorSerializer(color);
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // Deserialization writes the field directly, so loading raises no PropertyChanged.
                color = ColorDeserializer(value);
            }
        }

        /// <summary>
        /// Gets/sets BackColor for serializer.
        /// </summary>
        [Browsable(false), XmlElement("BackColor")]
        public string BackColorSerializer
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return ColorSerializer(backColor);
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                backColor = ColorDeserializer(value);
            }
        }

        /// <summary>
        /// Serializes an object of the Color class by using a string to indicate which GraphicsColor constructor is used.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        protected static string ColorSerializer(System.Drawing.Color color)
        {
            // Named colors keep their name, so Color.White becomes "NamedColor:White" and
            // Color.Transparent becomes "NamedColor:Transparent". Any other color stores all four
            // channels, so FromArgb(128,255,0,0) becomes "ArgbColor:128:255:0:0".
            if (color.IsNamedColor)
            {
                return String.Format(CultureInfo.InvariantCulture, "{0}:{1}",
                    ControlBase.ColorFormat.NamedColor, color.Name);
            }
            return String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}:{4}",
                ControlBase.ColorFormat.ArgbColor, color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Deserializes an object of the Color class by using a string to indicate which GraphicsColor constructor is used.
        /// </summary>
        /// <param name="colorStore"></param>
        /// <returns></returns>
        protected static System.Drawing.Color ColorDeserializer(string colorStore)
        {
            if (colorStore == null) // caller ANE
                throw new ArgumentNullException("colorStore", typeof(ControlBase).Name);
            System.Drawing.Color result;

            // The text before the first colon selects the format by enum name, ignoring case.
            // "argbcolor:255:0:128:0" yields A=255, R=0, G=128, B=0. Too few parts throw
            // IndexOutOfRangeException, and a channel above 255 makes byte.Parse throw
            // OverflowException.
            string[] items = colorStore.Split(':');
            ControlBase.ColorFormat format = (ControlBase.ColorFormat)Enum.Parse(
                typeof(ControlBase.ColorFormat), items[0], true);
            switch (format)
            {
                case ControlBase.ColorFormat.NamedColor:
                    result = System.Drawing.Color.FromName(items[1]);
                    break;
                case ControlBase.ColorFormat.ArgbColor:
                    byte a = byte.Parse(items[1], CultureInfo.InvariantCulture);
                    byte r = byte.Parse(items[2], CultureInfo.InvariantCulture);
                    byte g = byte.Parse(items[3], CultureInfo.InvariantCulture);
                    byte b = byte.Parse(items[4], CultureInfo.InvariantCulture);
                    result = System.Drawing.Color.FromArgb(a, r, g, b);
                    break;
                default:
                    // Enum.Parse also accepts a number, so a prefix such as "5" parses to an
                    // undefined member and lands here, yielding Color.Empty.
                    result = System.Drawing.Color.Empty;
                    break;
            }   // switch
            return result;
        }

        /// <summary>
        /// Gets/sets StringFormat.
        /// </summary>
        [Category("Appearance")]
        [DisplayName("Text Format")]
        [Description("Determines how text is aligned")]
        [XmlElement("StringFormat")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public System.Drawing.StringFormat StringFormat
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // This returns the live object, so editing its members through the expandable
                // property grid changes the control in place without raising PropertyChanged.
                return stringFormat;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (null == value) // user ANE
                    throw new ArgumentNullException("StringFormat", typeof(ControlBase).Name);
                if (stringFormat == value)
                    return;
                // The control keeps the caller's instance rather than a copy, and Dispose later
                // disposes whichever StringFormat is current at that time.
                stringFormat = value;
                OnPropertyChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets/sets date.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public DateTime Date
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // This is the effective date, not the stored one. AddMonths clamps the day, so a
                // day-31 date plus one month into a 30-day month gives day 30.
                DateTime date = todayLock ? DateTime.Now.AddMonths(monthOffset) :
                    this.date.AddMonths(monthOffset);
                // The date is treated as local time, converted to UTC, then into the chosen zone.
                // An out-of-range timeZone index makes FromIndex fail here.
                if (UseTimeZone)
                    date = TimeZoneInformation.FromIndex(timeZone).
                        FromUniversalTime(date.ToUniversalTime());
                return date;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // The setter stores its value raw, while the getter adds MonthOffset. With
                // MonthOffset 2, reading Date and writing it back moves the stored date forward
                // two months.
                if (date != value)
                {
                    date = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets control month offset.
        /// </summary>
        [Description("Controls which month, relative to the active date, the control displays")]
        [DisplayName("Month Offset"), Category("Behavior"), XmlElement("MonthOffset")]
        public virtual int MonthOffset
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return monthOffset;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (monthOffset != value)
                {
                    monthOffset = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets visibility of control border.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public bool ShowBorder
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // This flag is neither serialized nor shown in the grid; Draw treats it as the
                // selection marker.
                return showBorder;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (showBorder != value)
                {
                    showBorder = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets control visibility.
        /// </summary>
        [Category("Behavior")]
        [Description("Determines whether the control is visible or hidden")]
        [XmlElement("Visible")]
        [DisplayName("Visible")]
        public bool Visible
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return visible;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (visible != value)
                {
                    visible = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets character case of text.
        /// </summary>
        [DisplayName("Case")]
        [Description("Determines whether the text is upper or lower case or unchanged")]
        [XmlElement("CharacterCase")]
        [Category("Appearance")]
        public CharacterCasing CharacterCase
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return characterCase;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (characterCase != value)
                {
                    characterCase = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets flag to lock date to current day.
        /// </summary>
        [XmlElement("TodayLock")]
        [DisplayName("Lock to Today")]
        [Description("Control date is relative to today's date (Month Offset is still effective)")]
        [Category("Behavior")]
        public bool TodayLock
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return todayLock;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (this.TodayLock != value)
                {
                    todayLock = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets Tooltip format for the control.
        /// </summary>
        [Description("Formatted text that appears when cursor hovers over control)")]
        [DisplayName("Tool Tip")]
        [XmlElement("ToolTip")]
        [Category("Behavior")]
        public virtual string TooltipFormat
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return toolTip;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (value == null) // user ANE
                    throw new ArgumentNullException("value", typeof(ControlBase).Name);
                // Both operands are non-null here, because toolTip starts as String.Empty and null
                // assignments are rejected above.
                if (toolTip.CompareTo(value) != 0)
                {
                    toolTip = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets the time zone index.
        /// </summary>
        [XmlElement("TimeZone"), Browsable(false)]
        public int TimeZone
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return timeZone;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (timeZone != value)
                {
                    timeZone = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets the time zone information object.
        /// </summary>
        [Editor(typeof(TimeZoneEditor), typeof(UITypeEditor))]
        [ Description("Indicates which time zone to use with this control")]
        [XmlIgnore]
        [Category("Behavior")]
        [DisplayName("Time Zone")]
        public TimeZoneInformation TimeZoneName
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // An index with no matching zone shows as null rather than throwing.
                try
                {
                    return TimeZoneInformation.FromIndex(timeZone);
                }
                catch (ArgumentOutOfRangeException)
                {
                    return null;
                }
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (value == null) // user ANE
                    throw new ArgumentNullException(typeof(ControlBase).Name);
                if (value.Index != timeZone)
                {
                    // Going through the TimeZone property raises PropertyChanged once for the new
                    // index.
                    TimeZone = value.Index;
                }
            }
        }
        
        /// <summary>
        /// Determines whether to show the date in a time zone other than the default.
        /// </summary>
        [Category("Behavior")]
        [XmlElement("UseTimeZone")]
        [Description("True = Selected time zone, False = current time zone")]
        [DisplayName("Use Time Zone")]
        public bool UseTimeZone
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                return useTimeZone;
            }
            set
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                if (useTimeZone != value)
                {
                    useTimeZone = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the tooltip at the specified position.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public virtual string GetTooltip(Point point)
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(ControlBase).Name);
            // The base class ignores the point and reports no appointments; it formats the
            // effective Date.
            return FormatTooltip(toolTip, Date, String.Empty);
        }

        /// <summary>
        /// Constructs tooltip from composite format.
        /// </summary>
        /// <param name="format">Composite format string.</param>
        /// <param name="dateArg">Date.</param>
        /// <param name="appointments">Appointments.</param>
        /// <returns>Tooltip</returns>
        protected string FormatTooltip(string format, DateTime dateArg, string appointments)
        {
            // The placeholders are {0} for the given date, {1} for the current time (in the chosen
            // zone if one is used), {2} for UTC now, {3} for the zone name and {4} for the
            // appointments. For example, "{0:d} {3}" shows the short date and the zone name.
            if (format == null) // caller ANE
                throw new ArgumentNullException("format");
            if (appointments == null)
                appointments = String.Empty;
            string result = String.Empty;
            try
            {
                DateTime dateNow = DateTime.Now;
                // The local zone's name follows whether daylight saving is in effect right now.
                string tzName = System.TimeZone.CurrentTimeZone.IsDaylightSavingTime(dateNow) ?
                    System.TimeZone.CurrentTimeZone.DaylightName :
                    System.TimeZone.CurrentTimeZone.StandardName;
                if (useTimeZone)
                {
                    TimeZoneInformation timezone = TimeZoneInformation.FromIndex(timeZone);
                    dateNow = timezone.FromUniversalTime(dateNow.ToUniversalTime());
                    tzName = timezone.DisplayName;
                }
                result = String.Format(CultureInfo.CurrentCulture, format,
                    dateArg, dateNow, DateTime.UtcNow, tzName, appointments);
            }
            catch (FormatException fe)
            {
                // A malformed format string is reported to the user, and an empty tooltip is
                // returned instead of throwing.
                Program.Alert(fe.Message);
            }
            catch (ArgumentException ae)
            {
                // This catch also covers ArgumentOutOfRangeException, for example from an invalid
                // time zone index.
                Program.Alert(ae.Message);
            }
            return result;
        }

        /// <summary>
        /// Gets the interval in milliseconds between updates to control.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public virtual int Interval
        {
            get
            {
                if (IsDisposed()) // object ODE
                    throw new ObjectDisposedException(typeof(ControlBase).Name);
                // The method is virtual, so a subclass can return a shorter period.
                return int.MaxValue; // no blinking appearance	
            }
        }

        /// <summary>
        /// On-click action for the control.
        /// </summary>
        /// <param name="point">One-based Point object.</param>
        public virtual void OnClick(Point point)
        {
            // The getter performs the disposed check. The base class ignores the point, and the
            // appointment menu always opens for today, not for this control's Date.
            switch (OnClickCommand)
            {
                case Command.Exit:
                    Commander.ExitCommand();
                    break;
                case Command.PreviousMonth:
                    Commander.PreviousMonthCommand();
                    break;
                case Command.NextMonth:
                    Commander.NextMonthCommand();
                    break;
                case Command.PreviousYear:
                    Commander.PreviousYearCommand();
                    break;
                case Command.NextYear:
                    Commander.NextYearCommand();
                    break;
                case Command.GoToToday:
                    Commander.GoToTodayCommand();
                    break;
                case Command.YearMenu:
                    Commander.YearMenuCommand();
                    break;
                case Command.MonthMenu:
                    Commander.MonthMenuCommand();
                    break;
                case Command.AppointmentMenu:
                    Commander.AppointmentMenuCommand(DateTime.Today, null);
                    break;
                default:
                    break;
            }   // switch
        }

        /// <summary>
        /// Represents the object as a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (IsDisposed()) // object ODE
                throw new ObjectDisposedException(typeof(ControlBase).Name);
            // This returns whatever Name holds, which is null if no name was ever assigned.
            return Name;
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// Required for ICloneable.
        /// </summary>
        /// <returns></returns>
        public abstract object Clone();
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Determines the disposed state.
        /// </summary>
        /// <returns></returns>
        protected bool IsDisposed()
        {
            return disposed;
        }

        /// <summary>
        /// For IDisposable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // All cleanup has already run, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Separated for Finalizable.
        /// </summary>
        /// <param name="managed">Determines what resources will be released.</param>
        protected virtual void Dispose(bool managed)
        {
            // Further calls are no-ops, so Dispose can safely be called more than once.
            if (disposed) return; // object has already been disposed	
            disposed = true; // once only
            if (managed)
            {
                // Font and StringFormat are touched only on the explicit path, since during
                // finalization they may already have been finalized themselves.
                if (font != null) { font.Dispose(); font = null; }
                if (stringFormat != null) { stringFormat.Dispose(); stringFormat = null; }
                // Removing the handler drops the event source's reference to this control.
                Program.DateChanged -= DateChangedCallback;
            }
        }

        /// <summary>
        /// Allows ControlBase to free resources before object is reclaimed by GC.
        /// </summary>
        ~ControlBase()
        {
            // The finalizer passes false, so it releases neither the font nor the string format,
            // and it does not unsubscribe.
            Dispose(false);
        }
        #endregion
    }
}
