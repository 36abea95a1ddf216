/*
 * Shows a larger list in the grid one page at a time. The full list is kept as
 * PaginatedDataSource, and the grid's DataSource only ever holds a new list of the same type T
 * that carries the current page's slice, built by ResetPage. A change of page, page size or source
 * rebuilds that slice and raises PageChange or PageCountChange with the current page and page
 * count. ListChanged events from the full list either add a new item to the shown page or rebuild
 * it. Sort reorders the full list in place and stores the column and direction so that each later
 * page is sorted the same way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BelvoDor
{
    /// <summary>
    /// T must be a BindingList&lt;S&gt; with a parameterless constructor, so that page lists can be
    /// created by reflection in ResetPage and Sort.
    /// </summary>
    public class PaginatedDataGridView<T, S> : DataGridViewEx where T : BindingList<S>, new()
    {
        /// <summary>
        /// Raised with the new page number whenever CurrentPage is set, and again by
        /// EmitPageCounts.
        /// </summary>
        public class PageChangeEventArgs : EventArgs
        {
            public int Page { get; set; }
            public int PageCount { get; set; }
            public PageChangeEventArgs(int page, int pageCount)
            {
                Page = page;
                PageCount = pageCount;
            }
        }

        /// <summary>
        /// Raised when the page count may have changed: a new source, a new page size, an added
        /// item, or a deletion or reset.
        /// </summary>
        public class PageCountEventArgs : EventArgs
        {
            public int Page { get; set; }
            public int PageCount { get; set; }
            public PageCountEventArgs(int page, int pageCount)
            {
                Page = page;
                PageCount = pageCount;
            }
        }

        /// <summary>
        /// The full list, which stays distinct from the per-page copy bound to the grid. It is null
        /// until PaginatedDataSource is set.
        /// </summary>
        private T _list = default;
        /// <summary>
        /// Add and remove forward to the private _pageChange field, so subscribers can attach here
        /// but only this class can raise the event.
        /// </summary>
        public event EventHandler<PageChangeEventArgs> PageChange
        {
            add
            {
                _pageChange += value;
            }
            remove
            {
                _pageChange -= value;
            }
        }

        public event EventHandler<PageCountEventArgs> PageCountChange
        {
            add
            {
                _pageCountChange += value;
            }
            remove
            {
                _pageCountChange -= value;
            }
        }

        /// <summary>
        /// Moving the ListChanged handler from the old list to the new one means only one list
        /// drives updates. Setting page 1 then rebuilds the grid and raises PageChange, and
        /// PageCountChange follows. A null source gives a page count of 1 and clears the grid.
        /// </summary>
        public T PaginatedDataSource
        {
            get
            {
                return _list;
            }
            set
            {
                if (_list != null)
                {
                    _list.ListChanged -= PaginatedListChanged;
                }
                _list = value;
                if (_list != null)
                {
                    _list.ListChanged += PaginatedListChanged;
                }
                CurrentPage = 1;
                _pageCountChange?.Invoke(this, new PageCountEventArgs(CurrentPage, PageCount));
            }
        }

        /// <summary>
        /// With Int32.MaxValue a single page holds every item until a smaller size is set.
        /// </summary>
        private int _pageSize = Int32.MaxValue;
        public int PageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                // Sizes below 1 are rejected because PageCount divides by this value.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("The page size must be at least 1");
                }
                _pageSize = value;
                // The view returns to page 1 because the old page number may be past the new page
                // count.
                CurrentPage = 1;
                _pageCountChange?.Invoke(this, new PageCountEventArgs(CurrentPage, PageCount));
            }
        }

        /// <summary>
        /// For example, 25 items at a page size of 10 give ceiling(2.5) = 3 pages. A null or empty
        /// list still counts as one page, so page 1 is always a valid page.
        /// </summary>
        public int PageCount
        {
            get
            {
                if (_list == null || _list.Count == 0)
                {
                    return 1;
                }
                return (int)Math.Ceiling((double)_list.Count / PageSize);
            }
        }

        private int _currentPage = 1;
        public int CurrentPage
        {
            get
            {
                return _currentPage;
            }
            set
            {
                // The valid range is 1 to PageCount. Because PageCount is at least 1, page 1 is
                // always accepted.
                if (value > PageCount || value < 1)
                {
                    throw new IndexOutOfRangeException("The page number is outside the bounds of the array");
                }
                // The field is set before ResetPage because ResetPage reads CurrentPage to find
                // the slice.
                _currentPage = value;
                ResetPage();
                _pageChange?.Invoke(this, new PageChangeEventArgs(_currentPage, PageCount));
            }
        }

        /// <summary>
        /// Stays null until Sort runs. While it is null, ResetPage leaves each page in list order.
        /// </summary>
        private string sortColumn;
        private ListSortDirection sortDirection;
        private event EventHandler<PageChangeEventArgs> _pageChange;
        private event EventHandler<PageCountEventArgs> _pageCountChange;
        public PaginatedDataGridView() : base()
        {
        }

        /// <summary>
        /// Handles changes to the full list. Only additions, deletions and resets are acted on;
        /// every other ListChangedType falls through without touching the grid.
        /// </summary>
        void PaginatedListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                if (CurrentPage == PageCount)
                {
                    // The count already holds the new item. Example: on page 3 with a page size of
                    // 10 the page starts at item 20, so 30 items leave 10 on the page, which fits.
                    int startLocation = (CurrentPage - 1) * PageSize;
                    // The new item is appended to the page list bound to the grid, which is
                    // cheaper than rebuilding the whole page.
                    if (_list.Count - startLocation <= PageSize)
                    {
                        ((T)DataSource).Add(_list[e.NewIndex]);
                    }
                }
                // Raised on every addition, since an addition can open a new page.
                _pageCountChange?.Invoke(this, new PageCountEventArgs(CurrentPage, PageCount));
            }
            else if(e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset)
            {
                // A deletion or reset shifts items across page boundaries, so the whole page is
                // rebuilt, on the last page still there if the current one is gone.
                if (CurrentPage > PageCount)
                {
                    // The CurrentPage setter rebuilds the page and raises PageChange.
                    CurrentPage = PageCount;
                }
                else
                {
                    ResetPage();
                }
                _pageCountChange?.Invoke(this, new PageCountEventArgs(CurrentPage, PageCount));
            }
        }

        /// <summary>
        /// Rebuilds the current page from the full list, without changing the page or raising any
        /// event.
        /// </summary>
        public void RefreshView()
        {
            ResetPage();
        }

        /// <summary>
        /// Replaces the grid's DataSource with a new T that holds only the current page's items,
        /// then reapplies the stored sort.
        /// </summary>
        protected void ResetPage()
        {
            if (_list == null)
            {
                this.DataSource = null;
            }
            else
            {
                int startLocation = (CurrentPage - 1) * PageSize;

                // For example, page 3 at a size of 10 skips 20 items and takes items 20 to 29; the
                // last page may take fewer.
                var pageItems = _list.Skip(startLocation).Take(PageSize).ToList();
                T sortable = default;
                // A constructor taking IEnumerable<S> is used when T has one. Otherwise the items
                // are added one by one to an instance made with the parameterless constructor.
                if (typeof(T).GetConstructor(new[] { typeof(IEnumerable<S>) }) != null)
                {
                    sortable = (T)Activator.CreateInstance(typeof(T), pageItems);
                }
                else
                {
                    sortable = (T)Activator.CreateInstance(typeof(T));
                    foreach (var s in pageItems)
                    {
                        sortable.Add(s);
                    }
                }
                // When the page list is a SortableBindingList<S> that exposes a ManualSort
                // property, that property is set to false through TypeDescriptor.
                if (sortable is SortableBindingList<S>)
                {
                    PropertyDescriptor property = TypeDescriptor.GetProperties(sortable)["ManualSort"];
                    if (property != null)
                    {
                        property.SetValue(sortable, false);
                    }
                }
                this.DataSource = sortable;
                if (sortable.Count > 0)
                {

                    // The grid scrolls to the top of the new page. The count check avoids setting
                    // row 0 on a grid that has no rows.
                    this.FirstDisplayedScrollingRowIndex = 0;
                }

                if (sortColumn != null)
                {
                    // Calls the base grid sort, so only the shown page is reordered; the override
                    // below would re-sort the whole list again.
                    base.Sort(Columns[sortColumn], sortDirection);
                }
            }
        }

        /// <summary>
        /// index is a row on the current page. For example, row 3 on page 2 at a size of 10 removes
        /// overall item 13.
        /// </summary>
        public void RemoveItem(int index)
        {
            int overallIndex = (CurrentPage - 1) * PageSize + index;

            PaginatedDataSource.RemoveAt(overallIndex);
            // The page is rebuilt from the shortened list so the grid matches it.
            ResetPage();
        }

        /// <summary>
        /// Sends the current page and page count to listeners without changing any state.
        /// </summary>
        public void EmitPageCounts()
        {
            _pageChange?.Invoke(this, new PageChangeEventArgs(CurrentPage, PageCount));
            _pageCountChange?.Invoke(this, new PageCountEventArgs(CurrentPage, PageCount));
        }

        /// <summary>
        /// Sorts the whole list, not just the shown page, then shows the current page of the
        /// result. Column name and direction are kept so ResetPage can sort each rebuilt page the
        /// same way. Property descriptors are read from _list[0], so an empty list is left as it
        /// is.
        /// </summary>
        public override void Sort(DataGridViewColumn dataGridViewColumn, ListSortDirection direction)
        {
            if (_list == null || _list.Count == 0)
            {
                return;
            }
            sortColumn = dataGridViewColumn.Name;
            sortDirection = direction;
            // Property descriptors are taken from the first item and then applied to every item.
            var pdc = TypeDescriptor.GetProperties(_list[0]);
            var pd = pdc[dataGridViewColumn.DataPropertyName];
            PropertyDescriptor displayProperty = null;
            // For a combo box column the sort key is the displayed value, read through the
            // column's DisplayMember on the cell value, and not the raw value.
            if (dataGridViewColumn is DataGridViewComboBoxColumn)
            {
                var firstValue = pd.GetValue(_list[0]);
                // When the value is a list, the display property is resolved later inside the key
                // selector, from the first element of a non-empty list.
                if (!(firstValue is System.Collections.IList)) 
                {
                    pdc = TypeDescriptor.GetProperties(firstValue);
                    displayProperty = pdc[((DataGridViewComboBoxColumn)dataGridViewColumn).DisplayMember];
                }
            }
            IEnumerable<S> orderedList;
            if(dataGridViewColumn is DataGridViewComboBoxColumn)
            {
                if(direction == ListSortDirection.Ascending)
                {
                    // A list value sorts by its first element's display value, and an empty list
                    // gives a null key. Any other value sorts by its display property, or by the
                    // raw value when none was found.
                    orderedList = _list.OrderBy(t =>
                    {
                        var value = pd.GetValue(t);
                        if (value is System.Collections.IList)
                        {
                            if (((System.Collections.IList)value).Count > 0)
                            {
                                // displayProperty is captured by the lambda, so once it is resolved it
                                // is reused for every later item.
                                if (displayProperty == null)
                                {
                                    var firstItem = ((System.Collections.IList)value)[0];
                                    pdc = TypeDescriptor.GetProperties(firstItem);
                                    displayProperty = pdc[((DataGridViewComboBoxColumn)dataGridViewColumn).DisplayMember];
                                }
                                if(displayProperty != null)
                                {
                                    return displayProperty.GetValue(((System.Collections.IList)value)[0]);
                                }
                                return null;
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            if(displayProperty != null)
                            {
                                return displayProperty.GetValue(value);
                            }
                            return value;
                        }
                    });
                }
                else
                {
                    orderedList = _list.OrderByDescending(t =>
                    {
                        var value = pd.GetValue(t);
                        if (value is System.Collections.IList)
                        {
                            if (((System.Collections.IList)value).Count > 0)
                            {
                                if (displayProperty == null)
                                {
                                    var firstItem = ((System.Collections.IList)value)[0];
                                    pdc = TypeDescriptor.GetProperties(firstItem);
                                    displayProperty = pdc[((DataGridViewComboBoxColumn)dataGridViewColumn).DisplayMember];
                                }
                                if (displayProperty != null)
                                {
                                    return displayProperty.GetValue(((System.Collections.IList)value)[0]);
                                }
                                return null;
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            if (displayProperty != null)
                            {
                                return displayProperty.GetValue(value);
                            }
                            return value;
                        }
                    });
                }
            }
            else
            {
                // All other columns sort by the raw property value.
                if (direction == ListSortDirection.Ascending)
                {
                    orderedList = _list.OrderBy(t => {
                            return pd.GetValue(t);
                        });
                }
                else
                {
                    orderedList = _list.OrderByDescending(t =>
                    {
                        return pd.GetValue(t);
                    });
                }
            }

            // The sorted list is built into a new T in the same way ResetPage builds a page list.
            T sortable = default;
            if (typeof(T).GetConstructor(new[] { typeof(IEnumerable<S>)}) != null)
            {
                sortable = (T)Activator.CreateInstance(typeof(T), orderedList);
            }else
            {
                sortable = (T)Activator.CreateInstance(typeof(T));
                foreach(var s in orderedList)
                {
                    sortable.Add(s);
                }
            }
            if(sortable is SortableBindingList<S>)
            {
               pdc = TypeDescriptor.GetProperties(sortable);
                pd = pdc["ManualSort"];
                if(pd != null)
                {
                    pd.SetValue(sortable, false);
                }
            }
            // The sorted order is written back into the caller's list, which later paging and
            // index lookups read and whose changes are still followed.
            for (int i = 0; i < sortable.Count; i++)
            {
                // On a plain BindingList, each indexer assignment raises ItemChanged. The handler
                // ignores that change type, so the page is rebuilt once, below.
                _list[i] = sortable[i];
            }
            // Shows the current page's slice of the newly sorted list, which ResetPage then sorts
            // again by the stored column.
            ResetPage();
        }


    }
}
