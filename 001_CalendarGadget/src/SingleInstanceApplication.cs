/*
 * Shows a form under the Visual Basic application framework in single-instance mode, so a later
 * launch hands off to the running copy and raises StartupNextInstance there.
 */
using Microsoft.VisualBasic.ApplicationServices;
using System.Windows.Forms;
using System;
 
namespace CalendarGadget
{
    class SingleInstanceApplication : WindowsFormsApplicationBase
    {
        private SingleInstanceApplication()
            : base()
        {
            IsSingleInstance = true;
        }

        internal static void Run(Form f,
            StartupNextInstanceEventHandler startupHandler)
        {
            SingleInstanceApplication app = new SingleInstanceApplication();
            app.MainForm = f;
            // The handler is optional; without it later launches still defer to this instance.
            if (null != startupHandler)
            {
                app.StartupNextInstance += startupHandler;
            }
            // Blocks until the main form closes.
            app.Run(Environment.GetCommandLineArgs());
        }
 
    }
}
