using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalendarGadget
{
    /// <summary>
    /// Base of the property grid's drop-down editors: finds the grid's editor service and lets
    /// the editor show its control in the drop-down.
    /// </summary>
    internal abstract class DropDownEditor : UITypeEditor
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
                throw new ArgumentNullException("provider", typeof(DropDownEditor).Name);

            // Without the editor service no drop-down can be shown, and the value is returned as
            // given.
            IWindowsFormsEditorService wfes = provider.GetService(typeof(IWindowsFormsEditorService))
                as IWindowsFormsEditorService;
            return wfes == null ? value : EditValue(wfes, value);
        }

        /// <summary>
        /// Shows the drop-down and returns the new value, or the given one when none was chosen.
        /// </summary>
        protected abstract object EditValue(IWindowsFormsEditorService wfes, object value);

        /// <summary>
        /// Shows a list of the items; a click on one makes it the value and closes the drop-down.
        /// </summary>
        protected static object PickFromList(IWindowsFormsEditorService wfes, object[] items, object value)
        {
            ListBox editControl = new ListBox();
            editControl.Items.AddRange(items);
            editControl.SelectedItem = value;
            editControl.SelectedIndexChanged += (sender, args) => wfes.CloseDropDown();

            wfes.DropDownControl(editControl);

            if (editControl.SelectedItem != null)
                value = editControl.SelectedItem;
            editControl.Dispose();
            return value;
        }
    }
}
