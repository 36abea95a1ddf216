/*
 * Builds a demo window: a grid that shows 36 sortable rows ten at a time, arrows that page through
 * it, a hinted combo box inside a border panel, a date picker, and an image button that sets the
 * picker to the current time. The grid's PageChange event keeps the navigation arrows enabled or
 * disabled, so page state flows from the grid out to the panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelvoDor;

namespace BelvoDor.Example
{
    public class Row
    {
        public int Number { get; set; }
        public string Name { get; set; }
        public DateTime Birthday { get; set; }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var rows = new SortableBindingList<Row>();
            for (int i = 1; i <= 36; i++)
            {
                // Names run opposite to numbers, so sorting by Name reverses the order: i = 1
                // gives Number 1, Name "Row 36" and Birthday 2 Feb 1981. The day is kept to 1..28,
                // so it is valid in every month.
                rows.Add(new Row { Number = i, Name = "Row " + (37 - i), Birthday = new DateTime(1980 + i, 1 + i % 12, 1 + i % 28) });
            }

            var form = new Form { Text = "BelvoDor example", ClientSize = new Size(720, 420) };

            var grid = new PaginatedDataGridView<SortableBindingList<Row>, Row>
            {
                Location = new Point(10, 10), Size = new Size(420, 360), AutoGenerateColumns = false
            };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Number", DataPropertyName = "Number", HeaderText = "Number" });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", DataPropertyName = "Name", HeaderText = "Name" });
            grid.Columns.Add(new DataGridViewColumn(new DateCell()) { Name = "Birthday", DataPropertyName = "Birthday", HeaderText = "Birthday", SortMode = DataGridViewColumnSortMode.Automatic });

            var navigation = new NavigationPanel { Location = new Point(10, 380) };
            navigation.Previous += (s, e) => grid.CurrentPage--;
            navigation.Next += (s, e) => grid.CurrentPage++;
            grid.PageChange += (s, e) =>
            {
                navigation.PreviousEnabled = e.Page > 1;
                navigation.NextEnabled = e.Page < e.PageCount;
            };
            // Both page handlers are attached before the size and source are set. With 36 rows at
            // 10 a page there are 4 pages, and the last holds 6 rows.
            grid.PageSize = 10;
            grid.PaginatedDataSource = rows;

            var border = new BorderPanel { Location = new Point(450, 10), Size = new Size(250, 30) };
            // 3 + 244 + 3 = 250, so the combo sits inside the border panel with a 3-pixel margin
            // on each side.
            var combo = new ComboBoxEx { Location = new Point(3, 3), Width = 244, Hint = "Type a name" };
            combo.Items.AddRange(new object[] { "Anna", "Bruno", "Clara" });
            border.Controls.Add(combo);

            var picker = new DateTimePickerControl { Location = new Point(450, 50) };
            var button = new ImageButton { Location = new Point(450, 380), Size = new Size(36, 36), Image = SystemIcons.Information.ToBitmap() };
            button.Click += (s, e) => picker.Time = DateTime.Now;

            form.Controls.AddRange(new Control[] { grid, navigation, border, picker, button });
            Application.Run(form);
        }
    }
}
