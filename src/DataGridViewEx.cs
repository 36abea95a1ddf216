using System.Windows.Forms;

namespace BelvoDor
{
    /// <summary>
    /// The grid that PaginatedDataGridView builds on: a plain DataGridView.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
    }
}
