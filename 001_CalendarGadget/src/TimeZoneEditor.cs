using System.Windows.Forms.Design;

namespace CalendarGadget
{
    /// <summary>
    /// Defines a <see cref="System.Drawing.Design.UITypeEditor"/> for selecting one of the
    /// machine's time zones.
    /// </summary>
    internal class TimeZoneEditor : DropDownEditor
    {
        protected override object EditValue(IWindowsFormsEditorService wfes, object value)
        {
            return PickFromList(wfes, TimeZoneInformation.TimeZones, value);
        }
    }
}
