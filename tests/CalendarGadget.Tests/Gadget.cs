using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalendarGadget;
using Xunit;

namespace CalendarGadget.Tests
{
    /// <summary>
    /// Starts the program's parts once, as Main does, with the user's files in a folder of the
    /// test run, and reads back what a face shows on the X display.
    /// </summary>
    internal static class Gadget
    {
        internal static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "CalendarGadget.Tests." + Guid.NewGuid().ToString("N"));

        internal static void Start()
        {
            if (Program.Calendar != null)
                return;
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", DataFolder);
            Program.Initialize();
            // A centred face is placed after it is shown, and under Mono that move can be lost.
            Program.Calendar.StartPosition = FormStartPosition.Manual;
            Program.Calendar.Location = new Point(0, 0);
            Program.Calendar.Show();
        }

        /// <summary>
        /// Runs an action that opens modal windows (alerts, questions, editors): each one is
        /// handed to <paramref name="answer"/>, which must close it, and its text is returned.
        /// </summary>
        internal static List<string> WithDialogs(Action action, Action<Form> answer)
        {
            List<string> seen = new List<string>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form.Modal && form.Visible && !seen.Contains(form.GetHashCode() + ""))
                        {
                            seen.Add(form.GetHashCode() + "");
                            seen.Add(Text(form));
                            answer(form);
                        }
                    }
                };
                timer.Start();
                action();
            }
            return seen.Where((text, index) => index % 2 == 1).ToList();
        }

        /// <summary>
        /// The texts of a window and of all its controls.
        /// </summary>
        internal static string Text(Control control)
        {
            return control.Text + " " + string.Join(" ", Descendants(control).Select(child => child.Text));
        }

        /// <summary>
        /// The controls of a window, and theirs, at every depth.
        /// </summary>
        internal static Control[] Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child))).ToArray();
        }

        /// <summary>
        /// Handles the windows' events until the condition holds or the time is up, and tells
        /// whether it holds.
        /// </summary>
        internal static bool Pump(Func<bool> done, int milliseconds)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (!done() && DateTime.UtcNow < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>
        /// Closes a message box with the given answer.
        /// </summary>
        internal static Action<Form> Answer(DialogResult result)
        {
            return form => form.DialogResult = result;
        }

        /// <summary>
        /// Shows the face and returns the pixels of the screen where it stands.
        /// </summary>
        internal static Bitmap Capture(Form form)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(100);
            Bitmap shot = new Bitmap(form.Width, form.Height);
            using (Graphics graphics = Graphics.FromImage(shot))
                graphics.CopyFromScreen(form.Location, Point.Empty, form.Size);
            return shot;
        }

        /// <summary>
        /// True when some pixel of the area is much brighter than the dark background.
        /// </summary>
        internal static bool HasInk(Bitmap shot, Rectangle area)
        {
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (shot.GetPixel(x, y).GetBrightness() > 0.5f)
                        return true;
            return false;
        }
    }
}
