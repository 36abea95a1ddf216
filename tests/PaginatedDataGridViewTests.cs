/*
 * Tests the paginated grid against a SortableBindingList: which items a page shows, and how the
 * page follows adds, removals, sorts and clears in the list. It also checks which PageChange and
 * PageCountChange events are raised. Each test gets a fresh grid on its own form, records events
 * as "page N/M" or "count N/M", and disposes the form at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BelvoDor.Tests
{
    public class Item
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
    }

    public class PaginatedDataGridViewTests : IDisposable
    {
        readonly PaginatedDataGridView<SortableBindingList<Item>, Item> grid =
            new PaginatedDataGridView<SortableBindingList<Item>, Item> { AllowUserToAddRows = false };
        readonly Form form;
        readonly List<string> events = new List<string>();

        public PaginatedDataGridViewTests()
        {
            form = Ui.Show(grid);
            grid.PageChange += (s, e) => events.Add("page " + e.Page + "/" + e.PageCount);
            grid.PageCountChange += (s, e) => events.Add("count " + e.Page + "/" + e.PageCount);
        }

        public void Dispose()
        {
            form.Dispose();
        }

        static SortableBindingList<Item> Items(int count)
        {
            var list = new SortableBindingList<Item>();
            for (int i = 0; i < count; i++)
            {
                // Dates are 2000-01-01 plus (i * 7) % count days. For count 25, i = 4 gives 28 %
                // 25 = 3; since 7 and 25 share no factor every date differs, so sorting by date
                // gives one fixed order.
                list.Add(new Item { Id = i, Date = new DateTime(2000, 1, 1).AddDays((i * 7) % count) });
            }
            return list;
        }

        IEnumerable<int> Shown()
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => ((Item)r.DataBoundItem).Id);
        }

        [Fact]
        public void ShowsOnePageOfTheList()
        {
            grid.PageSize = 10;
            var list = Items(25);
            grid.PaginatedDataSource = list;
            // 25 items at 10 a page make 3 pages, and the last holds ids 20 to 24.
            Assert.Equal(3, grid.PageCount);
            Assert.Equal(Enumerable.Range(0, 10), Shown());

            events.Clear();
            grid.CurrentPage = 3;
            Assert.Equal(Enumerable.Range(20, 5), Shown());
            Assert.Equal(new[] { "page 3/3" }, events);

            list.Add(new Item { Id = 25 });
            Assert.Equal(Enumerable.Range(20, 6), Shown());
            // Page 3 starts at list position 20, so removing the first item shifts id 21 into that
            // place and the page follows.
            list.RemoveAt(0);
            Assert.Equal(Enumerable.Range(21, 5), Shown());

            // RemoveItem takes a row index on the current page and removes that item from the list
            // itself, here id 21.
            grid.RemoveItem(0);
            Assert.Equal(Enumerable.Range(22, 4), Shown());
            Assert.Equal(Enumerable.Range(1, 20).Concat(Enumerable.Range(22, 4)), list.Select(i => i.Id));

            list.RaiseListChangedEvents = false;
            list.Add(new Item { Id = 99 });
            // With list events off, the grid does not see the new item until RefreshView is
            // called.
            grid.RefreshView();
            Assert.Equal(new[] { 22, 23, 24, 25, 99 }, Shown());

            events.Clear();
            grid.EmitPageCounts();
            Assert.Equal(new[] { "page 3/3", "count 3/3" }, events);
        }

        [Fact]
        public void HeaderClickSortsTheWholeList()
        {
            grid.PageSize = 10;
            var list = Items(25);
            grid.PaginatedDataSource = list;
            grid.CurrentPage = 2;
            var dates = list.OrderBy(i => i.Date).Select(i => i.Id).ToList();
            int column = grid.Columns["Date"].Index;

            // A header click on page 2 sorts the whole list by date, not just the rows shown, and
            // the page then shows sorted positions 10 to 19.
            Ui.Raise(grid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(column, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));

            Assert.Equal(dates.Skip(10).Take(10), Shown());
            Assert.Equal(SortOrder.Ascending, grid.Columns[column].HeaderCell.SortGlyphDirection);
            grid.CurrentPage = 3;
            Assert.Equal(dates.Skip(20), Shown());
        }

        [Fact]
        public void AnItemAddedToTheLastPageUpToItsSizeIsShown()
        {
            grid.PageSize = 10;
            var list = Items(29);
            grid.PaginatedDataSource = list;
            grid.CurrentPage = 3;

            // The last page had 9 items; the new one makes 10, which still fits one page, so it
            // appears there.
            list.Add(new Item { Id = 29 });

            Assert.Equal(Enumerable.Range(20, 10), Shown());
        }

        [Fact]
        public void ItemsAddedAfterASortReachThePage()
        {
            grid.PageSize = 10;
            var list = Items(25);
            grid.PaginatedDataSource = list;
            grid.CurrentPage = 3;
            grid.Sort(grid.Columns["Id"], ListSortDirection.Descending);
            events.Clear();

            list.Add(new Item { Id = 99 });

            // After a descending sort, page 3 shows 4 to 0, and the added item follows them
            // without re-sorting; only a count event is raised.
            Assert.Equal(new[] { 4, 3, 2, 1, 0, 99 }, Shown());
            Assert.Equal(new[] { "count 3/3" }, events);
            list.RemoveAt(20);
            Assert.Equal(new[] { 3, 2, 1, 0, 99 }, Shown());
        }

        [Fact]
        public void EmptyingTheLastPageMovesBack()
        {
            grid.PageSize = 10;
            var list = Items(21);
            grid.PaginatedDataSource = list;
            grid.CurrentPage = 3;
            events.Clear();

            // Page 3 held a single item, so removing it moves to page 2 and raises the page event
            // before the count event.
            list.RemoveAt(20);
            Assert.Equal(2, grid.CurrentPage);
            Assert.Equal(Enumerable.Range(10, 10), Shown());
            Assert.Equal(new[] { "page 2/2", "count 2/2" }, events);

            list.Clear();
            Assert.Equal(1, grid.CurrentPage);
            Assert.Empty(Shown());
            // Sorting an empty list must leave the grid empty and not throw.
            grid.Sort(grid.Columns["Id"], ListSortDirection.Ascending);
            Assert.Empty(Shown());
        }

        [Fact]
        public void RejectsAPageOutsideTheList()
        {
            grid.PageSize = 10;
            grid.PaginatedDataSource = Items(25);
            // Only pages 1 to PageCount are accepted, and the page size must be positive.
            Assert.Throws<IndexOutOfRangeException>(() => grid.CurrentPage = 4);
            Assert.Throws<IndexOutOfRangeException>(() => grid.CurrentPage = 0);
            Assert.Throws<ArgumentOutOfRangeException>(() => grid.PageSize = 0);
        }
    }
}

namespace BelvoDor.Tests
{
    public class SortableBindingListTests
    {
        [Fact]
        public void APlainGridsHeaderClickReordersTheList()
        {
            var list = new SortableBindingList<Item>
            {
                new Item { Id = 2 }, new Item { Id = 3 }, new Item { Id = 1 }
            };
            var grid = new DataGridViewEx { DataSource = list };
            using (Ui.Show(grid))
            {
                // Sorting a bound grid goes through the list's ApplySort, and with ManualSort on,
                // the items themselves are reordered.
                grid.Sort(grid.Columns["Id"], ListSortDirection.Descending);
                Assert.Equal(new[] { 3, 2, 1 }, list.Select(i => i.Id));

                list.ManualSort = false;
                // With ManualSort off, only the glyph changes and the list keeps its order.
                grid.Sort(grid.Columns["Id"], ListSortDirection.Ascending);
                Assert.Equal(new[] { 3, 2, 1 }, list.Select(i => i.Id));
                Assert.Equal(SortOrder.Ascending, grid.Columns["Id"].HeaderCell.SortGlyphDirection);
            }
        }
    }
}
