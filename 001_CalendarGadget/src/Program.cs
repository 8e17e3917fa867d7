using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace CalendarGadget {
    /// <summary>
    /// Starts the calendar and holds what its parts share: the active date, the skin, the
    /// appointment book, the user's settings and the two windows.
    /// </summary>
    public static class Program {
        private const string logFileName = "CalendarGadget.log";

        private static DateTime activeDate = DateTime.Today;
        private static Skin skin;

        /// <summary>
        /// Occurs when the active date changes; every control keeps its date in step through it.
        /// </summary>
        public static event EventHandler<DateChangedEventArgs> DateChanged;

        public static Calendar Calendar { get; private set; }

        public static TaskbarNotify Notice { get; private set; }

        public static UserConfiguration UserConfiguration { get; private set; }

        public static AppointmentCollection Appointments { get; private set; }

        [STAThread]
        public static void Main() {
            Initialize();
            // A second launch exits at once; this copy brings its face to the front (raised as
            // well as activated, since under X11 Activate only asks a window manager).
            SingleInstanceApplication.Run(Calendar, (sender, e) => { Calendar.BringToFront(); Calendar.Activate(); });
            UserConfiguration.Save();
        }

        /// <summary>
        /// Loads the settings, the appointment book and the skin, then creates the two windows.
        /// </summary>
        internal static void Initialize() {
            UserConfiguration = UserConfiguration.Load();
            Appointments = AppointmentCollection.Load();
            Appointments.AppointmentChanged += AppointmentChangedHandler;
            Skin = LoadSkin();
            Calendar = new Calendar();
            Notice = new TaskbarNotify();
        }

        /// <summary>
        /// The user's skin when one is set and loads, else the embedded default skin, else the
        /// layout built in code.
        /// </summary>
        private static Skin LoadSkin() {
            string path = UserConfiguration.SkinFileName;
            if (!String.IsNullOrEmpty(path) && File.Exists(path)) {
                try {
                    Skin userSkin = Skin.Load(path);
                    if (userSkin != null) {
                        return userSkin;
                    }
                } catch (Exception) {
                    // Skin.Load has logged the error; the default skin is shown instead.
                }
            }
            try {
                return Skin.DefaultSkin();
            } catch (Exception exception) {
                LogError(exception.ToString());
                return Skin.DefaultSkinFailsafe();
            }
        }

        /// <summary>
        /// Gets or sets the date the calendar shows. A new value is passed to every control
        /// through DateChanged, then the face is redrawn.
        /// </summary>
        public static DateTime ActiveDate {
            get { return activeDate; }
            set {
                if (activeDate != value) {
                    activeDate = value;
                    OnDateChanged();
                }
            }
        }

        private static void OnDateChanged() {
            if (DateChanged != null) {
                DateChanged(null, new DateChangedEventArgs(activeDate));
            }
            if (Calendar != null) {
                Calendar.ApplySkin();
            }
        }

        /// <summary>
        /// Raising DateChanged again drops the month controls' cached descriptions, so the face is
        /// redrawn with the changed book.
        /// </summary>
        private static void AppointmentChangedHandler(object sender, EventArgs e) {
            OnDateChanged();
        }

        /// <summary>
        /// Gets or sets the skin; a new skin is drawn on both windows once they exist.
        /// </summary>
        public static Skin Skin {
            get { return skin; }
            set {
                skin = value;
                if (Calendar != null) {
                    Calendar.ApplySkin();
                }
                if (Notice != null) {
                    Notice.ApplySkin();
                }
            }
        }

        public static void Alert(string message) {
            MessageBox.Show(message, Properties.Resources.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static bool Verify(string question) {
            return MessageBox.Show(question, Properties.Resources.ApplicationTitle, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Appends a time-stamped line to the log file in the application data folder.
        /// </summary>
        public static void LogError(string message) {
            string folder = UserConfiguration.ApplicationDataPath();
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, logFileName),
                String.Format(CultureInfo.InvariantCulture, "{0:s} {1}{2}", DateTime.Now, message, Environment.NewLine));
        }
    }
}
