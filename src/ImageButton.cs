/*
 * A PictureBox used as a flat button. While it is hovered, it paints a translucent fill in
 * ButtonColor with an opaque border, and on mouse leave a timer fades both out. Each MState
 * assignment starts or stops the fade and repaints, and the timer ticks lower both alpha values
 * until the fill reaches zero.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace BelvoDor {
    [DefaultEvent("Clicked")]
    public class ImageButton : PictureBox {

        public ImageButton() {
            InitializeComponent();

            this.SizeMode = PictureBoxSizeMode.CenterImage;
            mTimer.Interval = 50;
            mTimer.Tick += MTimer_Tick;
        }

        Timer mTimer = new Timer();
        /// <summary>
        /// Starting alphas: the fill is 68 of 255 and the border is fully opaque.
        /// </summary>
        int mFade = 68;
        int mBorderFade = 255;

		private MouseState mMouseState = MouseState.NONE;

        [Description("The background color of the image button when the mouse is over it."),
            DefaultValue(typeof(Color), "Black"),
            Category("Appearance"),
            DisplayName("Button Color")
        ]
        public virtual Color ButtonColor { get; set; } = Color.Black;

        Color ButtonFillColor {
            get {
                return Color.FromArgb(mFade, this.ButtonColor.R, this.ButtonColor.G, this.ButtonColor.B);
            }
        }

        Color ButtonBorderColor {
            get {
                return Color.FromArgb(mBorderFade, this.ButtonColor.R, this.ButtonColor.G, this.ButtonColor.B);
            }
        }

        private MouseState MState
        {
            get { return mMouseState; }
            set
            {
                mMouseState = value;
                // Any state other than FADE stops the timer and resets both alphas, so the next
                // hover starts at full strength.
                if (mMouseState == MouseState.FADE) {
                    mTimer.Start();
                } else {
                    mTimer.Stop();
                    mFade = 68;
                    mBorderFade = 255;
                }
                this.Invalidate();
            }
        }

        private void MTimer_Tick(object sender, EventArgs e) {
            // The fill goes 68, 60, ... 4, -4 and ends on the ninth tick, about 450 ms at 50 ms
            // per tick, by which point the border is at -15. The state is set on the field
            // directly, so the negative values stay until the next MState assignment, and painting
            // skips NONE.
            mFade -= 8;
            mBorderFade -= 30;
            if (mFade <= 0) {
                mTimer.Stop();
                mMouseState = MouseState.NONE;
            }
            this.Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.MState = MouseState.OVER;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.MState = MouseState.FADE;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // CLICK paints no highlight, so the button shows plain while pressed.
            this.MState = MouseState.CLICK;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.MState = MouseState.OVER;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Mouse up and click both return to OVER, because the pointer is still over the
            // button.
            this.MState = MouseState.OVER;
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            // The fill and border cover the whole client area behind the image, only in OVER and
            // FADE.
            if (mMouseState == MouseState.OVER || mMouseState == MouseState.FADE) {
                using (SolidBrush brush = new SolidBrush(this.ButtonFillColor)) {
                    pevent.Graphics.FillRectangle(brush, this.ClientRectangle);
                }
                ControlPaint.DrawBorder(pevent.Graphics, this.ClientRectangle, this.ButtonBorderColor, ButtonBorderStyle.Solid);
            }
        }

		enum MouseState { NONE, OVER, CLICK, FADE };

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			if(disposing) {
				// The timer is not held in components, so it is disposed separately.
				mTimer.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
	}
}
