/*
 * Convenience constructors for a filtered list: those without a filter pass NoFilter, and the
 * others hand the filter, an optional comparer or an events factory straight to FilteredExtList.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.Filters;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.UI.View
{
    public class ExtList<T> : FilteredExtList<T>
    {
        public ExtList() 
            : this(NoFilter) { }
        public ExtList(IComparer<T> comparer) 
            : this(NoFilter, comparer) { }
        public ExtList(Filter<T> filter) : base(filter) { }
        public ExtList(Filter<T> filter, IComparer<T> comparer) 
            : base(filter, comparer) { }

        public ExtList(Filter<T> filter, ExtListEventsFactory<T> eventListFactory) 
            : base(filter, eventListFactory) { }
        public ExtList(ExtListEventsFactory<T> eventListFactory) 
            : this(NoFilter, eventListFactory) { }
    }
}
