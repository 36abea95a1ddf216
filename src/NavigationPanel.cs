/*
 * Draws a two-button strip by hand on a panel, with the left half meaning previous and the right
 * half meaning next. Mouse movement records which half is under the pointer and repaints so that
 * half fills with the highlight brush. Leaving the control clears both halves. A click raises
 * Previous or Next for the half that was hit. The enabled flags choose the greyed look and decide
 * whether a click is passed on at all.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelvoDor {
    public class NavigationPanel: Panel {
        /// <summary>
        /// The add and remove accessors store handlers in private delegate fields, so OnMouseClick
        /// can invoke them directly.
        /// </summary>
        public event System.EventHandler<System.EventArgs> Previous { add { _previous += value; } remove { _previous -= value; } }
        public event System.EventHandler<System.EventArgs> Next { add { _next += value; } remove { _next -= value; } }
        private Brush mNormal, mHighlight, mDisabled;
        /// <summary>
        /// mMouseLeft and mMouseRight track which half the pointer is over; at most one is true,
        /// and both are false once the pointer leaves.
        /// </summary>
        private bool mMouseLeft, mMouseRight, mLeftEnabled = true, mRightEnabled = true;
        private System.EventHandler<System.EventArgs> _previous;
        private System.EventHandler<System.EventArgs> _next;

        public NavigationPanel()
            : base() {
            this.InitializeComponent();
            // A 40 by 20 default fits two 16-pixel icons, each inset 2 pixels from its outer edge.
            this.Size = new Size(40, 20);
            this.BackColor = Color.White;
            this.mNormal = new SolidBrush(Color.White);
            this.mHighlight = new SolidBrush(SystemColors.ActiveCaption);
            this.mDisabled = new SolidBrush(Color.FromArgb(255, 206, 206, 206));
        }

        /// <summary>
        /// Assignments to MinimumSize are discarded, and the getter returns whatever the base
        /// control holds.
        /// </summary>
        public override Size MinimumSize { get { return base.MinimumSize; } set { } }

        /// <summary>
        /// The control repaints only when the value actually changes.
        /// </summary>
        public bool PreviousEnabled { get { return this.mLeftEnabled; } set { if (value != this.mLeftEnabled) { this.mLeftEnabled = value; this.Invalidate(); } } }
        public bool NextEnabled { get { return this.mRightEnabled; } set { if (value != this.mRightEnabled) { this.mRightEnabled = value; this.Invalidate(); } } }

        protected override void OnPaint(PaintEventArgs e) {
            System.Drawing.Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            if(this.mLeftEnabled) {
                g.FillRectangle(this.mMouseLeft ? mHighlight : mNormal, 0, 0, this.Width / 2, this.Height);
                g.DrawImage(Properties.Resources.DataContainer_MovePreviousHS, 2, 2, 16, 16);
            } else {
                g.FillRectangle(mDisabled, 0, 0, this.Width / 2, this.Height);
                System.Windows.Forms.ControlPaint.DrawImageDisabled(g, Properties.Resources.DataContainer_MovePreviousHS, 2, 2, System.Drawing.Color.Transparent); 
            }
            if(this.mRightEnabled) {
                g.FillRectangle(this.mMouseRight ? mHighlight : mNormal, this.Width / 2, 0, this.Width / 2, this.Height);
                // The next icon is anchored to the right edge: for width 40 it starts at x 22 and
                // spans 22 to 37.
                g.DrawImage(Properties.Resources.DataContainer_MoveNextHS, this.Width - 18, 2, 16, 16);
            } else {
                g.FillRectangle(mDisabled, this.Width / 2, 0, this.Width / 2, this.Height);
                System.Windows.Forms.ControlPaint.DrawImageDisabled(g, Properties.Resources.DataContainer_MoveNextHS, this.Width - 18, 2, System.Drawing.Color.Transparent);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            // A pointer exactly at Width / 2 counts as the right half, so at width 40, X 20
            // highlights next.
            if(e.X < this.Width / 2) {
                // The control invalidates only when the highlighted half changes, so moving within
                // one half does not repaint on every event.
                if(!mMouseLeft || mMouseRight) {
                    mMouseLeft = true; mMouseRight = false;
                    this.Invalidate();
                }
            }else {
                if(mMouseLeft || !mMouseRight) {
                    mMouseLeft = false; mMouseRight = true;
                    this.Invalidate();
                }
            }
        }

        protected override void OnMouseLeave(System.EventArgs e) {
            base.OnMouseLeave(e);
            mMouseLeft = false; mMouseRight = false;
            this.Invalidate();
        }

        /// <summary>
        /// A click raises the event of its half only while that half is enabled.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e) {
            base.OnMouseClick(e);
            if(e.X < this.Width / 2) {
                // This uses the same split as OnMouseMove, and a click on a disabled half is
                // dropped silently.
                if(this.mLeftEnabled) this._previous?.Invoke(this, new System.EventArgs());
            } else if(this.mRightEnabled) {
                this._next?.Invoke(this, new System.EventArgs());
            }
        }
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            // The brushes created in the constructor belong to this control and are released here.
            this.mNormal.Dispose();
            this.mHighlight.Dispose();
            this.mDisabled.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
    }
}
