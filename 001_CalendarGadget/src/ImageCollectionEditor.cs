using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalendarGadget
{
    /// <summary>
    /// Defines a <see cref="System.Drawing.Design.UITypeEditor"/> for the list of image names of
    /// an image control: the skin's images are checked in the order they are used.
    /// </summary>
    internal class ImageCollectionEditor : DropDownEditor
    {
        protected override object EditValue(IWindowsFormsEditorService wfes, object value)
        {
            if (value == null)
                throw new ArgumentNullException("value", typeof(ImageCollectionEditor).Name);

            // The names in use come first, checked and in their order; the other images of the
            // skin follow unchecked.
            CheckedListBox editControl = new CheckedListBox();
            editControl.CheckOnClick = true;
            foreach (string name in (StringCollection)value)
                editControl.Items.Add(name, true);
            foreach (string name in Program.Skin.Images.Names())
                if (!editControl.Items.Contains(name))
                    editControl.Items.Add(name, false);

            wfes.DropDownControl(editControl);

            StringCollection names = new StringCollection();
            foreach (string name in editControl.CheckedItems)
                names.Add(name);
            editControl.Dispose();
            return names;
        }
    }
}
