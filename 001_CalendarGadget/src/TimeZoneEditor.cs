using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalendarGadget
{
    /// <summary>
    /// Defines a <see cref="System.Drawing.Design.UITypeEditor"/> for selecting one of the
    /// machine's time zones.
    /// </summary>
    internal class TimeZoneEditor : UITypeEditor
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
                throw new ArgumentNullException("provider", typeof(TimeZoneEditor).Name);

            IWindowsFormsEditorService wfes = provider.GetService(typeof(IWindowsFormsEditorService))
                as IWindowsFormsEditorService;
            if (wfes != null)
            {
                ListBox editControl = new ListBox();
                editControl.Items.AddRange(TimeZoneInformation.TimeZones);
                editControl.SelectedItem = value;
                editControl.Width = 300;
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
