using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalendarGadget
{
    /// <summary>
    /// Defines a <see cref="System.Drawing.Design.UITypeEditor"/> for selecting a
    /// <see cref="System.Drawing.Color"/> from tabs of named and system colours.
    /// </summary>
    internal class MultipleTabColorEditor : DropDownEditor
    {
        protected override object EditValue(IWindowsFormsEditorService wfes, object value)
        {
            if (value == null)
                throw new ArgumentNullException("value", typeof(MultipleTabColorEditor).Name);

            ColorsListBox namedColors = new NamedColorsListBox();
            ColorsListBox systemColors = new ColorsListBox();
            systemColors.Items.AddRange(ColorsProvider.GetSystemColors());
            TabControl tabs = new TabControl();
            tabs.Size = new Size(210, 260);
            foreach (ColorsListBox list in new ColorsListBox[] { namedColors, systemColors })
            {
                TabPage page = new TabPage(list == namedColors ? "Named" : "System");
                list.Dock = DockStyle.Fill;
                // A click on a colour makes it the value and closes the drop-down; closing it any
                // other way keeps the original value.
                list.ColorSelected += (sender, args) =>
                {
                    value = args.Color;
                    wfes.CloseDropDown();
                };
                page.Controls.Add(list);
                tabs.TabPages.Add(page);
            }

            wfes.DropDownControl(tabs);
            tabs.Dispose();
            return value;
        }
    }
}
