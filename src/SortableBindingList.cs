using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BelvoDor
{
    /// <summary>
    /// A BindingList that supports sorting. While ManualSort is true, ApplySort reorders the items;
    /// while it is false, the list is taken to be in order already and ApplySort only records the
    /// property and direction, so a grid still shows its sort glyph.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool isSorted;
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        public bool ManualSort { get; set; } = true;

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return isSorted; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return sortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return sortDirection; }
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            isSorted = true;
            sortProperty = prop;
            sortDirection = direction;
            if (ManualSort)
            {
                List<T> sorted = direction == ListSortDirection.Ascending
                    ? Items.OrderBy(t => prop.GetValue(t)).ToList()
                    : Items.OrderByDescending(t => prop.GetValue(t)).ToList();
                Items.Clear();
                foreach (T item in sorted)
                {
                    Items.Add(item);
                }
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }
    }
}
