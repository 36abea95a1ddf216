/*
 * Binds three columns to the same Date property and checks how each displays and edits it. A
 * default CalendarCell shows the short date, while a DateCell and a NO_YEAR CalendarCell both show
 * the day and month. Editing the DateCell column must hand a DateTimePicker to the grid, mark the
 * cell dirty when the picker changes, and commit the picked date back to the bound item.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Xunit;

namespace BelvoDor.Tests
{
    public class DateCellTests
    {
        // Records whether the editing control told the grid that its current cell is dirty.
        class DirtyGrid : DataGridView
        {
            public bool Dirty;

            public override void NotifyCurrentCellDirty(bool dirty)
            {
                Dirty = dirty;
                base.NotifyCurrentCellDirty(dirty);
            }
        }

        [Fact]
        public void EditingCommitsThePickedDate()
        {
            var date = new DateTime(1999, 3, 14);
            var items = new BindingList<Item> { new Item { Id = 1, Date = date } };
            // AllowUserToAddRows is off, so row 0 is the only row and maps to the single bound
            // item.
            var grid = new DirtyGrid { AutoGenerateColumns = false, AllowUserToAddRows = false };
            grid.Columns.Add(new DataGridViewColumn(new CalendarCell()) { DataPropertyName = "Date" });
            grid.Columns.Add(new DataGridViewColumn(new DateCell()) { DataPropertyName = "Date" });
            grid.Columns.Add(new DataGridViewColumn(new CalendarCell { Format = CalendarFormat.NO_YEAR }) { DataPropertyName = "Date" });
            grid.DataSource = items;
            using (Ui.Show(grid))
            {
                Assert.Equal(date.ToShortDateString(), grid[0, 0].FormattedValue);
                Assert.Equal(date.ToString("M"), grid[1, 0].FormattedValue);
                Assert.Equal(date.ToString("M"), grid[2, 0].FormattedValue);

                grid.CurrentCell = grid[1, 0];
                Assert.True(grid.BeginEdit(false));
                var picker = Assert.IsAssignableFrom<DateTimePicker>(grid.EditingControl);
                Assert.Equal(date, picker.Value);

                // The flag is cleared first, so the assertion below proves that the picker's
                // change set it, not BeginEdit.
                grid.Dirty = false;
                picker.Value = new DateTime(1999, 7, 4);
                Assert.True(grid.Dirty);
                Assert.True(grid.EndEdit());
                Assert.Equal(new DateTime(1999, 7, 4), grid[1, 0].Value);
                Assert.Equal(new DateTime(1999, 7, 4), items[0].Date);
            }
        }
    }
}
