using System;
using System.IO;
using System.Linq;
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
            Assert.Equal(new[] { "Title", "Weekdays", "Month", "Year", "Previous Month", "Next Month" },
                skin.Calendar.Controls.Select(control => control.Name));
            Assert.Equal(Command.AppointmentMenu, skin.Calendar.Controls.OfType<MonthControl>().Single().OnClickCommand);

            string path = Path.Combine(Gadget.DataFolder, "roundtrip.cgs");
            Assert.True(skin.Save(path, null));
            Assert.Equal(path, Program.UserConfiguration.SkinFileName);
            Skin loaded = Skin.Load(path);
            Assert.Equal(skin.Calendar.Controls.Select(control => control.GetType().Name + control.OnClickCommand + control.Location),
                loaded.Calendar.Controls.Select(control => control.GetType().Name + control.OnClickCommand + control.Location));
            Assert.Equal(skin.Images["Background"].Image.Size, loaded.Images["Background"].Image.Size);
            Assert.Equal("Background", loaded.Notice.BackgroundImage.ImageName);
        }
    }
}
