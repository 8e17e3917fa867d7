using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

namespace CalendarGadget {
    /// <summary>
    /// Borderless window that shows a per-pixel-alpha bitmap through UpdateLayeredWindow and can be
    /// dragged from anywhere on its surface.
    /// </summary>
    public class LayeredForm : Form {
        private const int WM_NCLBUTTONDBLCLK = 0xA3;

        /// <summary>
        /// Let Windows drag this window around.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m) {
            switch (m.Msg) {
                case NativeMethods.WM_NCHITTEST:
                    // Virtual key 1 is the left mouse button, and a negative result means it is
                    // down right now.
                    var mouseIsDown = NativeMethods.GetAsyncKeyState(1) < 0;
                    if (mouseIsDown) {
                        // Reporting a caption hit makes Windows move the window on drag. This only
                        // happens while the button is down, so all other hit tests go to the base.
                        m.Result = new IntPtr(NativeMethods.HTCAPTION);
                        break;
                    }
                    goto default;
                case WM_NCLBUTTONDBLCLK:
                    // Ignore double clicks on the caption so the window is never maximized.
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LayeredForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 279);
            this.Name = "LayeredForm";
            this.ResumeLayout(false);

        }

        public LayeredForm() {
            InitializeComponent();
        }

        /// <summary>
        /// Get the params we want to use to create this window. The primary one we want to override is the extended style (ExStyle) to let this window exist on a layer.
        /// </summary>
        protected override CreateParams CreateParams {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get {
                var cp = base.CreateParams;
                if (!DesignMode) { // The regions aren't supported by the layered window style, so we don't use them when we're in the designer
                    cp.ExStyle |= NativeMethods.WS_EX_LAYERED;
                }
                return cp;
            }
        }

        /// <summary>
        /// Set the bitmap that this layered window will display, with the given opacity.
        /// </summary>
        protected void SetBitmap(Bitmap bitmap, byte opacity) {
            if (bitmap == null) throw new ArgumentNullException("bitmap", typeof(LayeredForm).Name);
            // Per-pixel blending with AC_SRC_ALPHA needs an alpha channel, so only 32bpp ARGB is
            // accepted.
            if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb) throw new BadImageFormatException(Properties.Resources.Bitmap32bppError);

            // Handles start at zero so the finally block releases only what was actually acquired.
            var screenDc = IntPtr.Zero;
            var memDc = IntPtr.Zero;
            var hBitmap = IntPtr.Zero;
            IntPtr hOldBitmap = IntPtr.Zero;

            try {
                screenDc = NativeMethods.GetDC(IntPtr.Zero); // Retrieves a DC for the screen
                memDc = NativeMethods.CreateCompatibleDC(screenDc); // Make a copy of that DC, for us to use
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0)); // Retrieve a GDI handle to this bitmap, with fully transparent background
                hOldBitmap = NativeMethods.SelectObject(memDc, hBitmap); // Tell the DC that this Bitmap is to be used

                // The window's current position is passed back so it stays put, and it takes the
                // bitmap's size.
                var topLoc = new NativeMethods.Point(Left, Top);
                var bitMapSize = new NativeMethods.Size(bitmap.Width, bitmap.Height);
                var srcLoc = new NativeMethods.Point(0, 0);
                // SourceConstantAlpha scales each pixel's own alpha. For example, a pixel with
                // alpha 200 shown at opacity 128 ends up at about 100.
                var bf = new NativeMethods.BLENDFUNCTION { BlendOp = NativeMethods.AC_SRC_OVER, BlendFlags = 0, SourceConstantAlpha = opacity, AlphaFormat = NativeMethods.AC_SRC_ALPHA };
                // UpdateLayeredWindow does exactly this; makes the window take a different bitmap, and associates it to the window.
                NativeMethods.UpdateLayeredWindow(Handle, screenDc, ref topLoc, ref bitMapSize, memDc, ref srcLoc, 0, ref bf, NativeMethods.ULW_ALPHA);
            }
            finally {
                // The old bitmap must be selected back before hBitmap is deleted, because GDI will
                // not delete an object that is still selected into a DC.
                if (hBitmap != IntPtr.Zero) {
                    // Make sure to clean up everything to avoid memory leaks!
                    NativeMethods.SelectObject(memDc, hOldBitmap);
                    NativeMethods.DeleteObject(hBitmap);
                    // This keeps the form's Size in step with the bitmap now on screen.
                    this.Size = new Size(bitmap.Width, bitmap.Height);
                }
                if (memDc != IntPtr.Zero) {
                    NativeMethods.DeleteDC(memDc);
                }
                if (screenDc != IntPtr.Zero) {
                    // A DC from GetDC is released, not deleted.
                    NativeMethods.ReleaseDC(IntPtr.Zero, screenDc);
                }
            }
        }
    }
}
