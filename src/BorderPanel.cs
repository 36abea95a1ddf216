/*
 * Draws a two-tone rectangular frame inside a user control: an outer line in the dark color and,
 * one pixel further in, a line in the light color. Both color setters store the value and call
 * Refresh, and resizing also repaints, so the frame follows size and color changes at once. The
 * constructor makes the control non-selectable and seeds both colors from system colors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BelvoDor
{
	/// <summary>
	/// The border panel is a panel with a two-tone border. The colors of the
    /// border can be configured through the designer.
	/// </summary>
    public class BorderPanel : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.Container components;
        private Color lightColor;
        private Color darkColor;

        public BorderPanel()
        {
            InitializeComponent();
            InitializeControlStyles();
            // Runs after InitializeComponent, so the color setters' Refresh calls act on an
            // already initialised control.
            InitializeDefaultValues();
        }

        protected void InitializeDefaultValues()
        {
            BorderDarkColor = System.Drawing.SystemColors.ControlDark;
            BorderLightColor = System.Drawing.SystemColors.ControlLight;
        }

        protected void InitializeControlStyles()
        {
            // Not a focusable control.
            SetStyle(ControlStyles.Selectable, false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The base paint still runs for a hidden panel; only the frame is skipped.
            if (!Visible)
            {
                return;
            }

            // New pens are created on every paint and disposed after it, so color changes show on
            // the next repaint without keeping extra state.
            Pen lightPen = new Pen(lightColor, 1);
            Pen darkPen = new Pen(darkColor, 1);
            // DrawRectangle with a 1-pixel pen covers Width + 1 columns and Height + 1 rows, so
            // both are reduced by one to keep the right and bottom edges inside the control: a
            // 100x50 panel gives 0,0,99,49, drawn up to pixel 99 and 49.
            Rectangle r = DisplayRectangle;
            r.Width -= 1;
            r.Height -= 1;

            e.Graphics.DrawRectangle(darkPen, r);
            // Moves every edge one pixel inward, so for the 100x50 example the light line is drawn
            // at 1,1,97,47, directly inside the dark one.
            r.Inflate(-1, -1);
            e.Graphics.DrawRectangle(lightPen, r);
            lightPen.Dispose();
            darkPen.Dispose();
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Refresh repaints at once, because the frame's position depends on the new size.
            Refresh();
        }

        [Browsable(false)]
        public static BorderStyle BorderStyle
        {
            get { return BorderStyle.None; }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(System.Drawing.Color), "ControlDark")]
        [Browsable(true)]
        [Description("The dark (outer) border color of this component.")]
        public System.Drawing.Color BorderDarkColor
        {
            get 
            {
                return darkColor;
            }
            set
            {
                darkColor = value;
                Refresh();
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(System.Drawing.Color), "ControlLight")]
        [Browsable(true)]
        [Description("The light (inner) border color of this component.")]
        public System.Drawing.Color BorderLightColor
        {
            get 
            {
                return lightColor;
            }
            set
            {
                lightColor = value;
                Refresh();
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        #region Component Designer generated code
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // BorderPanel
            // 
            this.Name = "BorderPanel";
            this.ResumeLayout(false);
		}
		#endregion
	}
}
