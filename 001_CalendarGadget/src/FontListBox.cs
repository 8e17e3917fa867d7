using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalendarGadget
{
    /// <summary>
    /// Defines a <see cref="System.Drawing.Design.UITypeEditor"/> for selecting a
    /// <see cref="System.Drawing.FontFamily"/>.
    /// </summary>
    internal class FontListBoxEditor : UITypeEditor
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
                throw new ArgumentNullException("provider", typeof(FontListBoxEditor).Name);
            if (value == null)
                throw new ArgumentNullException("value", typeof (FontListBoxEditor).Name);

            // Without the editor service no drop-down can be shown, and the value is returned as
            // given.
            IWindowsFormsEditorService wfes = provider.GetService(typeof(IWindowsFormsEditorService))
                as IWindowsFormsEditorService;
            if (wfes != null)
            {
                FontListBox editControl = new FontListBox();
                // Any selection change ends the drop-down, so a single click both chooses and
                // closes.
                editControl.SelectedIndexChanged += (sender, args) => wfes.CloseDropDown();
                // Make DropDown control taller.
                editControl.Size = new Size(editControl.Size.Width, editControl.Size.Height * 3);

                wfes.DropDownControl(editControl);

                // SelectedItem is a FontFamily only when the user picked an item; closing the
                // drop-down without a choice falls through and returns the original value
                // unchanged.
                if (editControl.SelectedItem is FontFamily)
                {
                    // Keep the original font's size, but use a style that's allowed by the new family.
                    // Otherwise, a new font can't be created with the given style.
                    var originalFont = (Font) value;
                    // Keeps the original style only if the new family supports it; otherwise falls
                    // back to the first style the family supports, since constructing a Font with
                    // an unsupported style throws.
                    var style = ((FontFamily)editControl.SelectedItem).IsStyleAvailable(originalFont.Style)
                        ? originalFont.Style : FontListBox.GetFontStyle(((FontFamily) editControl.SelectedItem));
                    originalFont = new Font(((FontFamily)editControl.SelectedItem), originalFont.Size, style);
                    editControl.Dispose();
                    return originalFont;
                }
                editControl.Dispose();
            }

            return value;
        }
    }

    /// <summary>
    /// Represents a list box displaying the installed font families.<para/>
    /// </summary>
    /// <remarks>
    /// This control sets its Font to the default font family at size 12.0; each item (font family
    /// name) is drawn at this control's font size. All the font families are drawn using their own font,
    /// so the user knows what each is like.
    /// </remarks>
    public class FontListBox : ListBox
    {
        private IContainer components;
        private SolidBrush foreColorBrush;

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ListBox"/> and optionally releases
        /// the managed resources. Disposes any objects in the components container.
        /// </summary>
        /// <param name="disposing">
        ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c>
        ///   to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (foreColorBrush != null)
                {
                    foreColorBrush.Dispose();
                    foreColorBrush = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize this list box's component container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FontListBox"/> class.
        /// </summary>
        public FontListBox()
        {
            InitializeComponent();

            this.DrawMode = DrawMode.OwnerDrawFixed;
            // Sets the item size used by OnDrawItem and ItemHeight; each item reuses this size
            // with its own family.
            this.Font = new Font(SystemFonts.DefaultFont.FontFamily, 12f);
        }

        #region Overrides

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Families are loaded once, only after a real handle exists and never in the designer;
            // the Items.Count check stops a second load if the control is created again.
            if (!this.IsHandleCreated || this.DesignMode || Items.Count > 0)
                return;

            Items.AddRange(FontFamily.Families);
            // ItemHeight follows the control font, 12 points by default, so every family fits in
            // its row at that size.
            this.ItemHeight = this.Font.Height;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Index -1 is raised for an empty list or no item, and an index past Items.Count can
            // arrive while items change; neither has a family to draw.
            if (e.Index == -1 || e.Index >= Items.Count)
                return;

            // The brush is cached across draws and rebuilt only when the fore colour changes, so a
            // new GDI brush is not created for every item.
            if (foreColorBrush == null)
                foreColorBrush = new SolidBrush(e.ForeColor);
            else
            {
                if (foreColorBrush.Color != e.ForeColor)
                {
                    foreColorBrush.Dispose();
                    foreColorBrush = new SolidBrush(e.ForeColor);
                }
            }
            // Selected items use the system highlight text colour so they stay readable on the
            // highlight background drawn below.
            Brush textBrush = (e.State & DrawItemState.Selected) == DrawItemState.Selected
                ? SystemBrushes.HighlightText : foreColorBrush;

            e.DrawBackground();

            if ((e.State & DrawItemState.Focus) != 0)
                e.DrawFocusRectangle();

            var fontFamily = (FontFamily)Items[e.Index];
            // Each family is drawn in its own face, using a style it supports so the Font
            // constructor does not throw for families lacking Regular.
            FontStyle fontStyle = GetFontStyle(fontFamily);
            using (Font f = new Font(fontFamily, Font.Size, fontStyle))
            {
                // Drawing f.Name shows the family name in that family's own typeface.
                e.Graphics.DrawString(f.Name, f, textBrush, e.Bounds);
            }

            base.OnDrawItem(e);
        }
        #endregion

        #region Static methods

        /// <summary>
        /// Gets the first font style .NET can create for the specified font family. If
        /// <see cref="FontStyle.Regular"/> is available, it will be returned immediately. Any style returned
        /// is the first available from <see cref="FontStyle.Regular"/>, <see cref="FontStyle.Bold"/>,
        /// <see cref="FontStyle.Italic"/>, <see cref="FontStyle.Strikeout"/>, and
        /// <see cref="FontStyle.Underline"/>.
        /// </summary>
        /// <param name="ff">The font family to check.</param>
        /// <returns>
        /// Returns the first available <see cref="FontStyle"/>, else <see cref="FontStyle.Regular"/>.</returns>
        /// <exception cref="System.ArgumentNullException">ff is null.</exception>
        public static FontStyle GetFontStyle(FontFamily ff)
        {
            if (ff == null)
                throw new ArgumentNullException("ff", typeof(FontListBox).Name);

            // Regular is also the result when no listed style is available, so callers always get
            // a value, though a Font built from it may still fail.
            FontStyle style = FontStyle.Regular;
            if (ff.IsStyleAvailable(FontStyle.Regular))
                style = FontStyle.Regular;
            else if (ff.IsStyleAvailable(FontStyle.Bold))
                style = FontStyle.Bold;
            else if (ff.IsStyleAvailable(FontStyle.Italic))
                style = FontStyle.Italic;
            else if (ff.IsStyleAvailable(FontStyle.Strikeout))
                style = FontStyle.Strikeout;
            else if (ff.IsStyleAvailable(FontStyle.Underline))
                style = FontStyle.Underline;

            return style;

        }
        #endregion
    }
}
