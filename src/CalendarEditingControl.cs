using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelvoDor
{
    /// <summary>
    /// This is the class that handles actually editing a CalendarCell. It wraps
    /// a DateTimePicker control so we can control programmatically when it disappears.
    /// </summary>
    class CalendarEditingControl : DateTimePicker, IDataGridViewEditingControl
    {
        private DataGridView dataGridViewControl;
        private bool valueIsChanged = false; // determines if the value has been changed by the user
        private int rowIndexNum; // stores the index of the row associated with this EditingControl

        public CalendarEditingControl()
        {
            this.valueIsChanged = false;
            this.Format = DateTimePickerFormat.Short;
        }


        // Implements the IDataGridViewEditingControl.EditingControlFormattedValue property.
        public object EditingControlFormattedValue
        {
            get
            {
                // The Short format yields a culture date string; any other format falls back to
                // CustomFormat, which may be null.
                if (this.Format == DateTimePickerFormat.Short)
                    return this.Value.ToShortDateString();
                else
                    return this.Value.ToString(this.CustomFormat);
            }
            set
            {
                // Only string values are parsed; other types are ignored and leave the value
                // unchanged. A string DateTime.Parse cannot read throws.
                if (value.GetType() == typeof(string))
                {
                    this.Value = DateTime.Parse((string)value);
                }
            }
        }

        public int EditingControlRowIndex
        {
            get { return this.rowIndexNum; }
            set { this.rowIndexNum = value; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        // Property which gets the DataGridView containing the editing control:
        public DataGridView EditingControlDataGridView
        {
            get { return this.dataGridViewControl; }
            set { this.dataGridViewControl = value; }
        }

        // Property which determines whether the value of the editing control has changed 
        // or not.
        public bool EditingControlValueChanged
        {
            get { return this.valueIsChanged; }
            set { this.valueIsChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }

        /// <summary>
        /// Returns the same text as EditingControlFormattedValue; the context argument is not used.
        /// </summary>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            if (this.Format == DateTimePickerFormat.Short)
                return this.Value.ToShortDateString();
            else
                return this.Value.ToString(this.CustomFormat);
        }

        // Applies the DataGridViewCellStyle to the cell's editing control.
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.CalendarForeColor = dataGridViewCellStyle.ForeColor;
            this.CalendarMonthBackground = dataGridViewCellStyle.BackColor;
        }

        // Determines whether the editing control needs to process the indicated key.
        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Navigation keys stay in the picker so the user can move between date parts and
            // change them; all other keys go to the grid.
            switch (key)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;
                default:
                    break;
            }
            return false;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        // Sets EditingControlValueChanged to true when the value changes, and tells the grid that
        // its current cell is dirty, so the new date is committed.
        protected override void OnValueChanged(EventArgs eventArgs)
        {
            // The flag is set before the base event so handlers of ValueChanged already see the
            // control marked dirty.
            this.valueIsChanged = true;
            // Under Mono the grid is handed in only after the cell sets the first value.
            this.EditingControlDataGridView?.NotifyCurrentCellDirty(true);
            base.OnValueChanged(eventArgs);
        }

        /// <summary>
        /// Clears the dirty flag and returns the current value; a later change marks it dirty
        /// again.
        /// </summary>
        public DateTime CommitEdit()
        {
            this.valueIsChanged = false;
            return Value;
        }
    }
}
