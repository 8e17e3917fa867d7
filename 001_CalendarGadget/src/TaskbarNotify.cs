/*
 * Shows a skinned notice at the bottom-right of the primary screen's working area and animates it
 * with a three-state timer. Open slides it up 3 pixels per 15 ms tick until its bottom edge is
 * inside the working area. Hold then waits five seconds, and Close slides it back down 3 pixels
 * per tick before hiding the form and stopping the timer. Each time the form becomes visible the
 * state resets to Open and the timer starts, unless SkinableForm.SkinEdit() returns true, in which
 * case the notice is placed at its final spot with no animation.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace CalendarGadget {
    public class TaskbarNotify : SkinableForm {
        public TaskbarNotify() {
            InitializeComponent();
        }

        public override Skinlet Skinlet {
            get { return Program.Skin.Notice; }
        }

        protected override void OnVisibleChanged(EventArgs e) {
            if (Visible) {
                ApplySkin();

                var workingArea = Screen.PrimaryScreen.WorkingArea;
                // ApplySkin has sized the notice to its background image; one whose image was taken
                // out of the skin keeps the size it had.
                var bounds = Size;
                if (SkinableForm.SkinEdit()) {
                    Location = new Point(workingArea.Right - bounds.Width - 10, workingArea.Bottom - bounds.Height);
                } else {
                    // Starting Y at the working area's bottom puts the notice just below it, and X
                    // leaves a 10 pixel gap from the right edge.
                    Location = new Point(workingArea.Right - bounds.Width - 10, workingArea.Bottom);
                    effectState = EffectState.Open;
                    effectTimer.Enabled = true;
                }
                base.OnVisibleChanged(e);
            }
        }

        private void effectTimer_Tick(object sender, EventArgs e) {
            const int increment = 3;

            switch (effectState) {
                case EffectState.Open:
                    // Example: a 100 pixel tall notice starting at Bottom rises for 34 ticks to
                    // Bottom - 102, so it can stop up to 2 pixels above flush because the last
                    // step is not trimmed.
                    if (Location.Y + Size.Height > Screen.PrimaryScreen.WorkingArea.Bottom) {
                        Location = new Point(Location.X, Location.Y - increment);
                    } else {
                        effectState = EffectState.Hold;
                        startTime = DateTime.UtcNow;
                    }
                    break;

                case EffectState.Hold:
                    const int holdTime = 5;
                    if (DateTime.UtcNow - startTime > TimeSpan.FromSeconds(holdTime)) {
                        effectState = EffectState.Close;
                    }
                    break;

                case EffectState.Close:
                    // Moving back down from Bottom - 102 takes the same 34 ticks, and the form is
                    // hidden only once its top edge reaches the working area's bottom.
                    if (Location.Y < Screen.PrimaryScreen.WorkingArea.Bottom) {
                        Location = new Point(Location.X, Location.Y + increment);
                    } else {
                        Hide();
                        effectTimer.Enabled = false;
                    }
                    break;
            }
        }

        private enum EffectState { Open, Hold, Close }
        private EffectState effectState;
        private DateTime startTime;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer effectTimer;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.effectTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // effectTimer
            // 
            this.effectTimer.Interval = 15;
            this.effectTimer.Tick += new System.EventHandler(this.effectTimer_Tick);
            // 
            // TaskbarNotify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 271);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(-300, -300);
            this.Name = "TaskbarNotify";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);

        }
    }
}
