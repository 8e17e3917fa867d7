/*
 * Tests the skin type against the running program: the default skin's controls and click command,
 * a save and load round trip through a file in the gadget's data folder, loading a file that has
 * no backgrounds, and the alerts raised when saving or exporting fails. Each test calls
 * Gadget.Start first. Failures are checked by capturing dialog text through Gadget.WithDialogs and
 * answering OK. Saving changes the user configuration's skin file name, so a test that must not
 * disturb it restores it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalendarGadget;
using Xunit;

namespace CalendarGadget.Tests
{
    public class SkinTests
    {
        [Fact]
        public void DefaultSkinLoadsAndRoundTripsThroughSaveAndLoad()
        {
            Gadget.Start();
            Skin skin = Skin.DefaultSkin();
            // The default skin's controls must appear in exactly this order, and its single month
            // control opens the appointment menu when clicked.
            Assert.Equal(new[] { "Title", "Weekdays", "Month", "Year", "Previous Month", "Next Month" },
                skin.Calendar.Controls.Select(control => control.Name));
            Assert.Equal(Command.AppointmentMenu, skin.Calendar.Controls.OfType<MonthControl>().Single().OnClickCommand);

            string path = Path.Combine(Gadget.DataFolder, "roundtrip.cgs");
            // Save with a null second argument must succeed and leave the user configuration
            // pointing at the new file.
            Assert.True(skin.Save(path, null));
            Assert.Equal(path, Program.UserConfiguration.SkinFileName);
            // A comment in an image's element is read past.
            File.WriteAllText(path, File.ReadAllText(path).Replace("<ImageHolder>", "<ImageHolder><!-- the face -->"));
            Skin loaded = Skin.Load(path);
            // Controls are compared in order by type name, click command and location joined into
            // one string, so any reordering or moved control fails the test.
            Assert.Equal(skin.Calendar.Controls.Select(control => control.GetType().Name + control.OnClickCommand + control.Location),
                loaded.Calendar.Controls.Select(control => control.GetType().Name + control.OnClickCommand + control.Location));
            Assert.Equal(skin.Images["Background"].Image.Size, loaded.Images["Background"].Image.Size);
            // A skin that is not the active one draws its own images.
            Assert.Same(loaded.Images["Background"].Image, loaded.GetImage("Background"));
            Assert.Equal("Background", loaded.Notice.BackgroundImage.ImageName);
        }

        [Fact]
        public void ASkinFileWithoutBackgroundsLoadsAsNull()
        {
            Gadget.Start();
            // Saving rewrites the configured skin file name, so it is captured here and put back
            // before loading.
            string fileName = Program.UserConfiguration.SkinFileName;
            string path = Path.Combine(Gadget.DataFolder, "nobackground.cgs");
            using (Skin skin = new Skin())
                Assert.True(skin.Save(path, null));
            Program.UserConfiguration.SkinFileName = fileName;
            // A bare new skin saved without background images must load as null rather than as a
            // skin.
            Assert.Null(Skin.Load(path));
        }

        [Fact]
        public void SaveToAMissingFolderAlerts()
        {
            Gadget.Start();
            // This starts as true so that the later assertion shows Save really returned false
            // while the dialog was being answered.
            bool saved = true;
            var alerts = Gadget.WithDialogs(() => saved = Skin.DefaultSkin().Save("/nonexistent/folder/x.cgs", null),
                Gadget.Answer(DialogResult.OK));
            Assert.False(saved);
            Assert.StartsWith("Calendar Gadget", Assert.Single(alerts));
        }

        [Fact]
        public void ExportWithAnInvalidSkinNameAlertsAndWritesNothing()
        {
            Gadget.Start();
            string folder = Path.Combine(Gadget.DataFolder, "export");
            // The desktop folder variable is pointed under the data folder, and it is restored in
            // finally even when an assertion fails.
            string desktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.Combine(folder, "Desktop"));
            try
            {
                using (Skin skin = Skin.DefaultSkin())
                {
                    // A skin name of ".." must raise exactly one alert, and no Background file may
                    // appear in the export folder.
                    skin.Name = "..";
                    Assert.StartsWith("Calendar Gadget", Assert.Single(Gadget.WithDialogs(skin.ExportImages, Gadget.Answer(DialogResult.OK))));
                }
                Assert.False(File.Exists(Path.Combine(folder, "Background")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            }
        }
    }
}
