using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalendarGadget
{
    /// <summary>
    /// Defines a <see cref="System.Drawing.Design.UITypeEditor"/> for selecting the name of one of
    /// the skin's images.
    /// </summary>
    internal class ImageSelectionEditor : UITypeEditor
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
                throw new ArgumentNullException("provider", typeof(ImageSelectionEditor).Name);

            IWindowsFormsEditorService wfes = provider.GetService(typeof(IWindowsFormsEditorService))
                as IWindowsFormsEditorService;
            if (wfes != null)
            {
                ListBox editControl = new ListBox();
                editControl.Items.AddRange(Program.Skin.Images.Names());
                editControl.SelectedItem = value;
                // Any selection change ends the drop-down, so a single click both chooses and
                // closes.
                editControl.SelectedIndexChanged += (sender, args) => wfes.CloseDropDown();

                wfes.DropDownControl(editControl);

                if (editControl.SelectedItem != null)
                    value = editControl.SelectedItem;
                editControl.Dispose();
            }

            return value;
        }
    }
}
