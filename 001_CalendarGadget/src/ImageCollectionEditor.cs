using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalendarGadget
{
    /// <summary>
    /// Defines a <see cref="System.Drawing.Design.UITypeEditor"/> for the list of image names of
    /// an image control: the skin's images are checked in the order they are used.
    /// </summary>
    internal class ImageCollectionEditor : UITypeEditor
    {
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            if (provider == null)
                throw new ArgumentNullException("provider", typeof(ImageCollectionEditor).Name);
            if (value == null)
                throw new ArgumentNullException("value", typeof(ImageCollectionEditor).Name);

            IWindowsFormsEditorService wfes = provider.GetService(typeof(IWindowsFormsEditorService))
                as IWindowsFormsEditorService;
            if (wfes != null)
            {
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

            return value;
        }
    }
}
