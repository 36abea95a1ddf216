/*
 * Combo box that shows a gray hint while it is empty and unfocused. hintActive records whether
 * Text currently holds the hint, and ActualText and ActualLength read through it so callers get ""
 * and 0 rather than the hint. Gaining focus clears the hint and switches to black; losing focus
 * with empty text puts the hint back.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BelvoDor
{
    public class ComboBoxEx : ComboBox
    {
        /********************** Member Variables *************************/
        private bool hintActive = true;
        private string hint;

        /******************************** Properties **********************
         */
        public string ActualText
        {
            get
            {
                return hintActive ? "" : this.Text;
            }
            set
            {
                if (value != null && value.Length > 0)
                {
                    hintActive = false;
                    this.Text = value;
                    this.ForeColor = Color.Black;
                }
                else if (this.Focused)
                {
                    this.Text = "";
                }
                else
                {
                    hintActive = true;
                    this.Text = hint;
                    this.ForeColor = Color.Gray;
                }
            }
        }

        public string Hint
        {
            get
            {
                return hint;
            }
            set
            {
                hint = value;
                // Replaces the visible text only while the hint is showing, so text typed by the
                // user is kept.
                if (hintActive)
                {
                    this.Text = hint;
                }
            }
        }

        public int ActualLength
        {
            get
            {
                return hintActive ? 0 : this.Text.Length;
            }
        }

        public ComboBoxEx() 
        {
            this.GotFocus += new EventHandler(ComboBoxEx_GotFocus);
            this.LostFocus += new EventHandler(ComboBoxEx_LostFocus);
            this.ForeColor = Color.Gray;
        }

        void ComboBoxEx_LostFocus(object sender, EventArgs e)
        {
            // Restores the hint only when the user left the box empty.
            if (!hintActive && String.IsNullOrEmpty(this.Text))
            {
                hintActive = true;
                this.Text = hint;
                this.ForeColor = Color.Gray;
            }
        }

        void ComboBoxEx_GotFocus(object sender, EventArgs e)
        {
            if (hintActive)
            {
                hintActive = false;
                this.Text = "";
                this.ForeColor = Color.Black;
            }
        }
    }
}
