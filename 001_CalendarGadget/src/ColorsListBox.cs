/*
 * An owner-drawn list box that shows each item as a color swatch followed by the color's name, and
 * raises ColorSelected when a click leaves a Color selected. Every item must be a Color, since
 * drawing casts each one. Items hides the base property from the designer, so its contents are not
 * written into form code. A click runs the base handling first, then fires the event with the
 * selected color.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalendarGadget
{
    class ColorsListBox : ListBox
    {
        public ColorsListBox()
        {
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }

        public event EventHandler<ColorSelectedEventArgs> ColorSelected;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new ListBox.ObjectCollection Items {
            get {
                return base.Items;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            // An Index of -1 means there is no item to draw, so indexing Items is skipped.
            if (e.Index > -1)
            {
                e.DrawBackground();
                // The swatch is 1.5 item heights wide: with ItemHeight 13 that is 39 / 2 = 19
                // pixels, placed 3 pixels in from the left and 2 down, and 5 pixels shorter than
                // the row.
                Rectangle colorRect = new Rectangle(e.Bounds.Left + 3, e.Bounds.Top + 2,
                                                    this.ItemHeight * 3 / 2, e.Bounds.Height - 5);
                Color color = (Color)this.Items[e.Index];
                using (Brush br = new SolidBrush(color))
                {
                    e.Graphics.FillRectangle(br, colorRect);
                }

                if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
                {
                    using (Pen p = new Pen(e.ForeColor))
                    {
                        e.Graphics.DrawRectangle(p, colorRect);
                    }
                }

                using (Brush textBrush = new SolidBrush(e.ForeColor))
                {
                    e.Graphics.DrawString(color.Name, this.Font, textBrush, colorRect.Right + 2,
                                          e.Bounds.Top);
                }

                e.DrawFocusRectangle();
            }
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            OnColorSelect();
        }

        private void OnColorSelect()
        {
            // No event fires when nothing subscribes or when SelectedItem is null or not a Color.
            if (ColorSelected != null && this.SelectedItem is Color)
                ColorSelected(this, new ColorSelectedEventArgs((Color)this.SelectedItem));
        }
    }
}
