using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace CalendarGadget {
    /// <summary>
    /// Layered window that draws one face of the skin and lets its controls be clicked, or moved
    /// and resized while the skin editor is open.
    /// </summary>
    public abstract class SkinableForm : LayeredForm {
        private ToolTip toolTip = new ToolTip();
        private readonly Timer hoverTimer = new Timer();
        private Point hoverPoint;
        private ControlBase dragControl;
        private HitTestLocation dragLocation;
        private Point dragStart;
        private Rectangle dragBounds;

        protected SkinableForm() {
            // The tooltip is worked out once the mouse rests, so a faulty format alerts once, not
            // on every move.
            hoverTimer.Interval = toolTip.InitialDelay;
            hoverTimer.Tick += hoverTimer_Tick;
        }

        /// <summary>
        /// Gets the face this window draws.
        /// </summary>
        public abstract Skinlet Skinlet { get; }

        /// <summary>
        /// Draws the background and then each visible control, in list order, and shows the
        /// result.
        /// </summary>
        public void ApplySkin() {
            Skinlet skinlet = Skinlet;
            Image background = Program.Skin.GetImage(skinlet.BackgroundImage.ImageName);
            // A face whose background image was taken out of the skin keeps what it shows.
            if (background == null) {
                return;
            }
            using (var bitmap = new Bitmap(background.Width, background.Height, PixelFormat.Format32bppArgb))
            using (var graphics = Graphics.FromImage(bitmap)) {
                // The background covers the whole face whatever bounds it was given.
                skinlet.BackgroundImage.Location = Point.Empty;
                skinlet.BackgroundImage.Size = bitmap.Size;
                skinlet.BackgroundImage.Draw(graphics);
                foreach (ControlBase control in skinlet.Controls) {
                    if (control.Visible) {
                        control.Draw(graphics);
                    }
                }
                SetBitmap(bitmap, 255);
            }
        }

        /// <summary>
        /// True while a skin editor is open.
        /// </summary>
        public static bool SkinEdit() {
            foreach (Form form in Application.OpenForms) {
                if (form is SkinEditor) {
                    return true;
                }
            }
            return false;
        }

        protected override void OnMouseClick(MouseEventArgs e) {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left && !SkinEdit()) {
                ControlBase control = Skinlet.HitTest(e.Location);
                if (control != null) {
                    control.OnClick(e.Location);
                }
            }
        }

        /// <summary>
        /// In edit mode a press selects the control under the mouse, and the editor follows.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || !SkinEdit()) {
                return;
            }
            dragControl = Skinlet.HitTest(e.Location);
            Program.Skin.ActiveControl = dragControl;
            if (dragControl != null) {
                dragLocation = dragControl.HitTest(e.Location);
                dragStart = e.Location;
                dragBounds = new Rectangle(dragControl.Location, dragControl.Size);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            dragControl = null;
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if (SkinEdit()) {
                if (dragControl != null && e.Button == MouseButtons.Left) {
                    Drag(e.Location);
                } else {
                    ControlBase control = Skinlet.HitTest(e.Location);
                    Cursor = control == null ? Cursors.Default : control.GetCursor(e.Location);
                }
            } else if (e.Location != hoverPoint) {
                hoverPoint = e.Location;
                toolTip.Hide(this);
                hoverTimer.Stop();
                hoverTimer.Start();
            }
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            hoverTimer.Stop();
            toolTip.Hide(this);
        }

        private void hoverTimer_Tick(object sender, EventArgs e) {
            hoverTimer.Stop();
            ControlBase control = Skinlet.HitTest(hoverPoint);
            string text = control == null ? String.Empty : control.GetTooltip(hoverPoint);
            if (!String.IsNullOrEmpty(text)) {
                // Mono maps a tip's window again where it lies in the stacking order, so once the
                // face has been raised an old tip stays under it; a new tip opens on top.
                toolTip.Dispose();
                toolTip = new ToolTip();
                // Below the pointer: a tip under it would take the mouse from the face and be
                // hidden at once (Mono gives a form's Cursor.Size as 0x0).
                toolTip.Show(text, this, hoverPoint.X, hoverPoint.Y + SystemInformation.CursorSize.Height / 2);
            }
        }

        /// <summary>
        /// Moves the grabbed control with the mouse, or moves the edges that the grabbed pad
        /// belongs to.
        /// </summary>
        private void Drag(Point point) {
            int dx = point.X - dragStart.X;
            int dy = point.Y - dragStart.Y;
            HitTestLocation pad = dragLocation;
            bool other = pad == HitTestLocation.Other;
            bool left = other || pad == HitTestLocation.LeftTop || pad == HitTestLocation.LeftMiddle || pad == HitTestLocation.LeftBottom;
            bool right = other || pad == HitTestLocation.RightTop || pad == HitTestLocation.RightMiddle || pad == HitTestLocation.RightBottom;
            bool top = other || pad == HitTestLocation.LeftTop || pad == HitTestLocation.MiddleTop || pad == HitTestLocation.RightTop;
            bool bottom = other || pad == HitTestLocation.LeftBottom || pad == HitTestLocation.MiddleBottom || pad == HitTestLocation.RightBottom;
            Rectangle bounds = Rectangle.FromLTRB(dragBounds.Left + (left ? dx : 0), dragBounds.Top + (top ? dy : 0),
                dragBounds.Right + (right ? dx : 0), dragBounds.Bottom + (bottom ? dy : 0));
            // An edge dragged past the opposite one leaves the control as it is.
            if (bounds.Width > 0 && bounds.Height > 0) {
                dragControl.Location = bounds.Location;
                dragControl.Size = bounds.Size;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                toolTip.Dispose();
                hoverTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
