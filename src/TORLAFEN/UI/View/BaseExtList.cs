using System;
using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.UI.View
{
  public delegate void ListEvent<T>(BaseExtList<T> sender, ListEventAction<T> action);

  /// <summary>
  /// List that tells its views of each change: an added, removed or changed item, or a reset of
  /// every row from an index on. Items keep the order they were added in.
  /// </summary>
  public class BaseExtList<T> : IList<T>, IDisposable
  {
    protected readonly List<T> InnerList = new List<T>();
    private readonly ExtListEvents<T> _events;

    public event ListEvent<T> ListChanged;

    public BaseExtList()
      : this(ExtListEventsFactory<T>.RegularEventsFactory) {
    }

    public BaseExtList(ExtListEventsFactory<T> eventListFactory) {
      _events = eventListFactory.Create(this);
    }

    internal void DoRaiseListChanged(ListEventAction<T> args) {
      ListChanged?.Invoke(this, args);
    }

    protected void RaiseListChanged(ListActionType action, int index, T item) {
      _events.RaiseListChanged(new ListEventAction<T>(action, index, item));
    }

    /// <summary>
    /// Raises the change; immediately skips the queue that merges changes raised one after another.
    /// </summary>
    protected void RaiseListChanged(ListEventAction<T> args, bool immediately) {
      if (immediately)
        DoRaiseListChanged(args);
      else
        _events.RaiseListChanged(args);
    }

    protected void RaiseListChanged(int from) {
      _events.RaiseListChanged(new ListEventAction<T>(from));
    }

    protected void RaiseListChanged() {
      RaiseListChanged(0);
    }

    protected void RaiseItemChanged(int index, T item) {
      RaiseListChanged(ListActionType.Change, index, item);
    }

    public virtual void Dispose() {
    }

    public virtual bool IsSorted {
      get { return false; }
    }

    public virtual int Count {
      get { return InnerList.Count; }
    }

    public bool IsReadOnly {
      get { return false; }
    }

    public virtual T this[int index] {
      get { return InnerList[index]; }
      set {
        InnerList[index] = value;
        RaiseItemChanged(index, value);
      }
    }

    public virtual void Add(T item) {
      InnerList.Add(item);
      RaiseListChanged(ListActionType.Add, InnerList.Count - 1, item);
    }

    public virtual void Insert(int index, T item) {
      InnerList.Insert(index, item);
      RaiseListChanged(ListActionType.Add, index, item);
    }

    public virtual bool Remove(T item) {
      int index = IndexOf(item);
      if (index < 0) {
        return false;
      }
      RemoveAt(index);
      return true;
    }

    public virtual void RemoveAt(int index) {
      T item = InnerList[index];
      InnerList.RemoveAt(index);
      RaiseListChanged(ListActionType.Remove, index, item);
    }

    public virtual void AddRange(IEnumerable<T> col) {
      InnerList.AddRange(col);
      RaiseListChanged();
    }

    /// <summary>
    /// Replaces the whole content.
    /// </summary>
    public virtual void Load(IEnumerable<T> list) {
      InnerList.Clear();
      InnerList.AddRange(list);
      RaiseListChanged();
    }

    public virtual void Clear() {
      InnerList.Clear();
      RaiseListChanged();
    }

    public virtual int IndexOf(T item) {
      return InnerList.IndexOf(item);
    }

    public bool Contains(T item) {
      return IndexOf(item) >= 0;
    }

    public virtual void CopyTo(T[] array, int arrayIndex) {
      InnerList.CopyTo(array, arrayIndex);
    }

    public virtual void Sort(IComparer<T> comparer) {
      InnerList.Sort(comparer);
      RaiseListChanged();
    }

    public virtual T Find(Predicate<T> predicate) {
      return InnerList.Find(predicate);
    }

    /// <summary>
    /// Tells the views that the item's values changed; an item not in the list is ignored.
    /// </summary>
    public virtual void Changed(T item) {
      ChangedAt(IndexOf(item), item);
    }

    public void ChangedAt(int index) {
      ChangedAt(index, this[index]);
    }

    protected virtual void ChangedAt(int index, T item) {
      if (index >= 0) {
        RaiseItemChanged(index, item);
      }
    }

    public virtual IEnumerator<T> GetEnumerator() {
      return InnerList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }
  }
}
