using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvoDor
{
    /// <summary>
    /// How a CalendarCell shows its date.
    /// </summary>
    public enum CalendarFormat
    {
        // The short date of the current culture.
        DEFAULT,
        // The day and month alone; the year is hidden, not dropped.
        NO_YEAR
    }

    /// <summary>
    /// A grid cell that holds a DateTime and is edited with a CalendarEditingControl.
    /// </summary>
    public class CalendarCell : DataGridViewTextBoxCell
    {
        public CalendarFormat Format { get; set; }

        public override Type ValueType
        {
            get { return typeof(DateTime); }
        }

        public override Type EditType
        {
            get { return typeof(CalendarEditingControl); }
        }

        // The grid clones the column's template for every row, so the format goes with the clone.
        public override object Clone()
        {
            CalendarCell cell = (CalendarCell)base.Clone();
            cell.Format = this.Format;
            return cell;
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            if (value is DateTime date)
            {
                return Format == CalendarFormat.NO_YEAR ? date.ToString("M") : date.ToShortDateString();
            }
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        // The text box cell's own version is not called: under Mono it puts its text box in as the
        // grid's editing control in place of this cell's CalendarEditingControl.
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            CalendarEditingControl control = (CalendarEditingControl)DataGridView.EditingControl;
            control.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
            object value = GetValue(rowIndex);
            control.Value = value is DateTime ? (DateTime)value : DateTime.Now;
        }
    }
}
