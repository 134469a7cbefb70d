using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.UI.View
{
  /// <summary>
  /// List that holds every item given to it but shows only those its filter passes, in comparer
  /// order when it has a comparer, else in the order they came.
  /// </summary>
  public class FilteredExtList<T> : BaseExtList<T>
  {
    public static readonly Filter<T> NoFilter = NoFilter<T>.Instance;

    private readonly List<T> _all = new List<T>();
    private Filter<T> _filter;
    private IComparer<T> _comparer;

    public FilteredExtList(Filter<T> filter)
      : this(filter, (IComparer<T>)null) {
    }

    public FilteredExtList(Filter<T> filter, IComparer<T> comparer) {
      _comparer = comparer;
      Filter = filter;
    }

    public FilteredExtList(Filter<T> filter, ExtListEventsFactory<T> eventListFactory)
      : base(eventListFactory) {
      Filter = filter;
    }

    public Filter<T> Filter {
      get { return _filter; }
      set {
        if (_filter != null) {
          _filter.FilterChanged -= OnFilterChanged;
        }
        _filter = value ?? NoFilter;
        _filter.FilterChanged += OnFilterChanged;
        Refilter();
      }
    }

    public IComparer<T> Comparer {
      get { return _comparer; }
    }

    public override bool IsSorted {
      get { return _comparer != null; }
    }

    private void OnFilterChanged(Filter<T> filter) {
      Refilter();
    }

    protected virtual bool Test(T item) {
      return _filter.Test(item);
    }

    /// <summary>
    /// Loads the list again; a list that reads its items from a source overrides it to read
    /// them anew. By default the held items are filtered and ordered again.
    /// </summary>
    public virtual void Reload() {
      Refilter();
    }

    /// <summary>
    /// Filters and orders every held item again.
    /// </summary>
    private void Refilter() {
      List<T> visible = _all.FindAll(Test);
      if (_comparer != null) {
        visible.Sort(_comparer);
      }
      base.Load(visible);
    }

    /// <summary>
    /// Whether the list holds the item, shown or filtered out.
    /// </summary>
    public bool Holds(T item) {
      return _all.Contains(item);
    }

    private void Show(T item) {
      if (_comparer == null) {
        base.Add(item);
        return;
      }
      int index = InnerList.BinarySearch(item, _comparer);
      base.Insert(index < 0 ? ~index : index, item);
    }

    public override void Add(T item) {
      _all.Add(item);
      if (Test(item)) {
        Show(item);
      }
    }

    public override void Insert(int index, T item) {
      _all.Add(item);
      if (Test(item)) {
        base.Insert(index, item);
      }
    }

    public override bool Remove(T item) {
      _all.Remove(item);
      return base.Remove(item);
    }

    public override void RemoveAt(int index) {
      _all.Remove(this[index]);
      base.RemoveAt(index);
    }

    public override void AddRange(IEnumerable<T> col) {
      _all.AddRange(col);
      Refilter();
    }

    public override void Load(IEnumerable<T> list) {
      _all.Clear();
      AddRange(list);
    }

    public override void Clear() {
      _all.Clear();
      base.Clear();
    }

    /// <summary>
    /// Orders the items again by the last comparer given, or by their own order.
    /// </summary>
    public void Sort() {
      Sort(_comparer ?? Comparer<T>.Default);
    }

    public override void Sort(IComparer<T> comparer) {
      _comparer = comparer;
      base.Sort(comparer);
    }

    /// <summary>
    /// A changed item may now pass or fail the filter, or stand elsewhere in the order; one that
    /// passes and the list doesn't hold yet is added.
    /// </summary>
    public override void Changed(T item) {
      int index = IndexOf(item);
      bool passes = Test(item);
      if (index < 0) {
        if (passes && _all.Contains(item)) {
          Show(item);
        } else if (passes && item != null) {
          Add(item);
        }
      } else if (!passes) {
        base.RemoveAt(index);
      } else {
        ChangedAt(index, item);
      }
    }

    protected override void ChangedAt(int index, T item) {
      ChangedAtImpl(index, item);
    }

    protected virtual void ChangedAtImpl(int index, T item) {
      if (index < 0) {
        return;
      }
      bool inPlace = _comparer == null
        || ((index == 0 || _comparer.Compare(InnerList[index - 1], item) <= 0)
          && (index == InnerList.Count - 1 || _comparer.Compare(item, InnerList[index + 1]) <= 0));
      if (inPlace) {
        RaiseItemChanged(index, item);
        return;
      }
      InnerList.RemoveAt(index);
      int place = InnerList.BinarySearch(item, _comparer);
      place = place < 0 ? ~place : place;
      InnerList.Insert(place, item);
      RaiseListChanged(Math.Min(index, place));
    }

    /// <summary>
    /// Several items, those the predicate names, changed together from index on.
    /// </summary>
    protected void ChangedAtImpl(int index, Predicate<T> predicate) {
      if (index < 0) {
        return;
      }
      if (_comparer != null) {
        InnerList.Sort(_comparer);
      }
      RaiseListChanged();
    }
  }
}
