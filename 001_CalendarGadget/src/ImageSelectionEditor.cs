using System.Windows.Forms.Design;

namespace CalendarGadget
{
    /// <summary>
    /// Defines a <see cref="System.Drawing.Design.UITypeEditor"/> for selecting the name of one of
    /// the skin's images.
    /// </summary>
    internal class ImageSelectionEditor : DropDownEditor
    {
        protected override object EditValue(IWindowsFormsEditorService wfes, object value)
        {
            return PickFromList(wfes, Program.Skin.Images.Names(), value);
        }
    }
}
