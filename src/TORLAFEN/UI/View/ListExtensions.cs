/*
 * Supports bound lists with change notifications. ListEventAction records one change, or a reset
 * from an index onward. OptimizedExtListEvents queues changes and delivers them later through
 * BeginInvoke on a shared InvokeControl, collapsing bursts into a single reset. SortedExtList
 * keeps items ordered by a comparer in a SortedTree and maps each item to its tree node in a
 * dictionary. Its mutations check that both hold the same count and raise events carrying the
 * affected position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Forms;

namespace TORLAFEN.UI.View {
  public class ListEventAction<T> {
    public readonly int Index;
    public readonly T  Item;
    public readonly ListActionType Type;

    public ListEventAction(ListActionType action, int index, T item) {
      Type = action;
      Index = index;
      Item = item;
    }

    /// <summary>
    /// A reset leaves Item at its default; Index is the first position that may have changed.
    /// </summary>
    public ListEventAction(int from) {
      Type = ListActionType.Reset;
      Index = from;
    }
  }

  public class OptimizedExtListEvents<T> : ExtListEvents<T> {
    private const int MaxChangeEventQueue = 1000;
    private readonly Queue<ListEventAction<T>> _pendingEvents = 
      new Queue<ListEventAction<T>>(MaxChangeEventQueue);

    internal OptimizedExtListEvents(BaseExtList<T> owner) 
        : base(owner) {
    }

    /// <summary>
    /// With nothing pending, the event is queued and delivery is scheduled. While events are
    /// pending, further Change events are queued up to MaxChangeEventQueue. Any other event type,
    /// or a full queue, replaces the queue with one reset from the lowest index seen: pending
    /// changes at 7 and 3 plus an Add at 5 become a reset from 3. Once a reset heads the queue, new
    /// events are dropped until delivery.
    /// </summary>
    internal override void RaiseListChanged(ListEventAction<T> newEvent) {
      bool queueEvent = _pendingEvents.Count > 0;

      if (queueEvent && _pendingEvents.Peek().Type == ListActionType.Reset) {
        return;
      }

      if ((queueEvent && newEvent.Type != ListActionType.Change)
          || _pendingEvents.Count >= MaxChangeEventQueue) {
        // Min over the queue cannot see an empty queue here, since both branch conditions imply
        // pending events.
        ListEventAction<T> cumm = 
          new ListEventAction<T>(Math.Min(_pendingEvents.Min(e => e.Index), 
            newEvent.Index));
        _pendingEvents.Clear();
        _pendingEvents.Enqueue(cumm);
      } else {
        _pendingEvents.Enqueue(newEvent);
      }

      // Only the event that finds the queue empty schedules delivery; later ones are picked up by
      // that same drain.
      if (!queueEvent) {
        Singleton<InvokeControl>.Instance.BeginInvoke((MethodInvoker)DoRaiseListChanged); 
      }
    }

    private void DoRaiseListChanged() {
      while (_pendingEvents.Count > 0) {
        base.RaiseListChanged(_pendingEvents.Dequeue());
      }
    }
  }

  public class SortedExtList<T> : BaseExtList<T> {
    /// <summary>
    /// _index gives direct lookup of an item's node; items are its keys, so a null item cannot be
    /// added and equal items count as one.
    /// </summary>
    private SortedTree<T> _tree;
    private Dictionary<T, SortedTree<T>.Node> _index = 
      new Dictionary<T, SortedTree<T>.Node>();

    public SortedExtList()
      : this(Comparer<T>.Default) {
    }

    public SortedExtList(IComparer<T> comparer) {
      _tree = new SortedTree<T>(comparer);
    }

    public SortedExtList(ExtListEventsFactory<T> eventListFactory)
      : base(eventListFactory) {
        _tree = new SortedTree<T>(Comparer<T>.Default);
    } 

    public override bool IsSorted {
      get {
        return true;
      }
    }

    public IComparer<T> Comparer {
      get { return _tree.Comparer; }
    }

    public override void Add(T item) {
      // An item already present is ignored without an event.
      if (_index.ContainsKey(item)) {
        return;
      }

      int pos;
      SortedTree<T>.Node node = _tree.Add(item, out pos);
      _index.Add(item, node);
      
      CheckTree();
      
      RaiseListChanged(ListActionType.Add, pos, item);
    }

    public override bool Remove(T item) {
      SortedTree<T>.Node node;
      if (!_index.TryGetValue(item, out node)) {
        return false;
      }

      // The position is read before removal, while the node is still in the tree.
      int pos = _tree.GetIndex(node);
      _tree.Remove(node);
      _index.Remove(item);
      
      CheckTree();

      RaiseListChanged(ListActionType.Remove, pos, item);
      return true;
    }

    private void CheckTree() {
      if (_index.Count != _tree.Count) {
        throw new Exception("index unsync");
      }
    }

    public override int Count {
      get {
        CheckTree();
        return _index.Count; 
      }
    }

    public override void CopyTo(T[] array, int arrayIndex) {
      int ind = 0;
      foreach (T item in this) {
        array[arrayIndex + ind] = item;
        ++ind;
      }      
    }

    public override void RemoveAt(int ind) {
      Remove(_tree[ind]);
    }

    public override T this[int index] {
      get { return _tree[index]; }
      // Positions follow the comparer, so setting or inserting at an index is not supported.
      set { throw new NotSupportedException(); }
    }

    public override void Insert(int index, T item) {
      throw new NotSupportedException();
    }

    public override void AddRange(IEnumerable<T> col) {
      AddRangeInternal(col);
      RaiseListChanged();
    }

    private void AddRangeInternal(IEnumerable<T> col) {
      foreach (T item in col) {
        // A null node from the tree is taken as a rejected duplicate.
        SortedTree<T>.Node node = _tree.Add(item);

        if (node == null) {
          throw new InvalidOperationException("Cannot add duplicate element");
        }        
        _index.Add(item, node);
      }
      CheckTree();
    }

    public override int IndexOf(T item) {
      SortedTree<T>.Node node;
      // Checked first because Dictionary lookups throw on a null key.
      if (item == null || !_index.TryGetValue(item, out node)) {
        return -1;
      }
      return _tree.GetIndex(node);
    }

    protected override void ChangedAt(int ind, T item) {
      ChangedAtImpl(ind, item);
    }
    protected virtual void ChangedAtImpl(int ind, T item) {
      if (ind < 0) {
        return;
      }
      SortedTree<T>.Node node = _tree.GetNodeAt(ind);
      // Changed repositions the node and returns -1 if it kept its place; otherwise the smaller of
      // its result and ind starts a reset, so an item at 4 reported at 9 raises a reset from 4.
      int moved = _tree.Changed(node);


      if (moved == -1) {
        RaiseItemChanged(ind, item);
      } else {
        RaiseListChanged(Math.Min(moved, ind));
      }

      CheckTree();
    }

    protected void ChangedAtImpl(int ind, Predicate<T> predicate) {
      if (ind < 0) {
        return;
      }
      int moved = _tree.Changed(ind, predicate);
      RaiseListChanged(moved);

      CheckTree();
    }

    public override void Load(IEnumerable<T> list) {
      _tree.Clear();
      _index.Clear();

      // Replaces the content and raises a single list event through AddRange.
      AddRange(list);
    }

    public override void Clear() {
      _tree.Clear();
      _index.Clear();

      RaiseListChanged();
    }

    public override void Sort(IComparer<T> comparer) {
      // Keys are copied before the tree and dictionary are replaced; the new tree orders them by
      // the new comparer.
      List<T> all = new List<T>(_index.Keys);

      _tree = new SortedTree<T>(comparer);
      _index = new Dictionary<T, SortedTree<T>.Node>();

      AddRangeInternal(all);
      RaiseListChanged();
    }
    public virtual void Sort() {
    }

    public override IEnumerator<T> GetEnumerator() {
      return _tree.GetEnumerator();
    }

    public override T Find(Predicate<T> predicate) {
      
      foreach (T item in this) {
        if (predicate(item)) {
          return item;
        }
      }
      
      return default(T);
    }

    public IEnumerable<T> EnumerateFrom(int index) {
      return _tree.EnumerateFrom(index);
    }
  }
}
