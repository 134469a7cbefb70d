/*
 * Keeps the saved per-column states of a list view in step with the view's actual columns, and
 * reads and writes them, with named templates, as XML. Added states are kept only when the view
 * knows their title. Reading the collection rebuilds the list when the view has more columns than
 * states: saved states keep their order and fresh ones are appended for new columns. After XML is
 * read, each state, including those inside templates, passes through the migration callback, and
 * SetDefaultTemplate can then replace the live states with the named template's.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using TORLAFEN.UI.Storage;
using BRIRETO.Filtering;

namespace TORLAFEN.UI.View
{
    public class ColumnStatesT<T, StateT> : ColumnStates, ICollection<StateT>, IEnumerable<StateT>, IEnumerable
        where T : class
        where StateT : ColumnStateBase, new()
    {
        /// <summary>
        /// Runs on each state when it is read from XML or carried over in a rebuild; the
        /// one-argument constructor supplies a no-op.
        /// </summary>
        private readonly Action<StateT> _migrateState;
        protected List<StateT> States = new List<StateT>();
        /// <summary>
        /// True while States holds only generated defaults; the first Add discards them, so added
        /// states replace them rather than extend them.
        /// </summary>
        private bool Default = true;
        private ExtView<T> ColumnView;

        public List<ColumnStatesTemplate<StateT>> Templates { get; set; }
        public string DefaultTemplateName { get; set; }

        public ColumnStatesT(ExtView<T> columnView)
            : this(columnView, delegate(StateT s) { }) { }
        public ColumnStatesT(ExtView<T> columnView, Action<StateT> migrateState)
        {
            ColumnView = columnView;
            Templates = new List<ColumnStatesTemplate<StateT>>();
            _migrateState = migrateState;
        }

        public void Add(StateT item)
        {
            if (Default)
            {
                States.Clear();
                Default = false;
            }

            // States whose title the view doesn't resolve are dropped silently.
            if (ColumnView[item.Title] != null)
                States.Add(item);
        }

        public void AddRange(IEnumerable<StateT> list)
        {
            foreach (StateT stateT in list)
                Add(stateT);
        }

        public virtual void Clear()
        {
            States.Clear();
        }

        public bool Contains(StateT item)
        {
            return false;
        }

        public void CopyTo(StateT[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = States[i];
        }

        public int Count
        {
            get { return States.Count; }
        }

        public void ReCreateColumnsState()
        {
            // An empty list before the rebuild means every state below is generated, so the list
            // counts as default again.
            Default = States.Count == 0;

            List<StateT> states = new List<StateT>(States);
            List<IColumn<T>> cols = new List<IColumn<T>>(ColumnView.Columns);

            States.Clear();
            foreach (StateT st in states)
            {
                _migrateState(st);
                var title = st.Title;
                // Each column is removed once matched, so with duplicate titles only the first
                // state keeps it and later ones are dropped; titles compare case-sensitively.
                IColumn<T> col = cols.Find(col1 => String.Compare(title, col1.Title) == 0);

                if (col != null)
                {
                    cols.Remove(col);
                    States.Add(st);
                }
            }
            // Columns left unmatched get fresh states at the end, in view order, with their
            // default visibility.
            foreach (IColumn<T> col in cols)
            {
                StateT state = GetNewState(col, null);
                States.Add(state);
            }
        }

        public void CheckCurrentViewBeforeRead()
        {
            // Skipped while UpdateFlag is set, and run only when the view has more columns than
            // states, so enumerating a complete list leaves it untouched.
            if (!UpdateFlag && States.Count < ColumnView.Columns.Count)
                ReCreateColumnsState();
        }

        protected virtual StateT GetNewState(IColumn<T> col, StateT newstate)
        {
            newstate = new StateT();
            newstate.Title = col.Title;
            newstate.SetVisibility(col.VisibleByDefault);
            return newstate;
        }

        public StateT this[int n]
        {
            get { return States[n]; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(StateT item)
        {
            return false;
        }

        public IEnumerator<StateT> GetEnumerator()
        {
            CheckCurrentViewBeforeRead();
            return States.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            CheckCurrentViewBeforeRead();
            return States.GetEnumerator();
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return null; }
        }

        public void Dispose()
        {
        }

        public override void ReadNextState(XmlElement state)
        {
            InternalReadState(state, ".//");
        }
        public override void ReadState(XmlElement state)
        {
            // Reads the lists as direct children of the given element's parent, that is as its
            // siblings, whereas ReadNextState searches all descendants of the element itself with
            // .//.
            InternalReadState(state.ParentNode as XmlElement);

            if (States != null)
                foreach (StateT stateT in States)
                    _migrateState(stateT);

            if (Templates != null)
                foreach (ColumnStatesTemplate<StateT> t in Templates)
                    if (t.States != null)
                        foreach (StateT stateT in t.States)
                            _migrateState(stateT);
        }

        private void InternalReadState(XmlElement state, string prefix = "")
        {
            // Element names follow the list types, e.g. ArrayOfMyState for a state type named
            // MyState; a missing element leaves the current list in place.
            XmlNode statesNode = state.SelectSingleNode(prefix + "ArrayOf" + typeof(StateT).Name);
            if (statesNode != null)
                States = (Serializer.Get(States.GetType())).Deserialize(new XmlNodeReader(statesNode)) as List<StateT>;
            XmlNode templatesNode = state.SelectSingleNode(prefix + "ArrayOfColumnStatesTemplateOf" + typeof(StateT).Name);
            if (templatesNode != null)
                Templates = (Serializer.Get(Templates.GetType())).Deserialize(new XmlNodeReader(templatesNode)) as List<ColumnStatesTemplate<StateT>>;

            XmlNode defaultTemplateNode = state.SelectSingleNode(prefix + "DefaultTemplateName");
            if (defaultTemplateNode != null)
                DefaultTemplateName = defaultTemplateNode.InnerText;
        }
        public override void WriteState(XmlWriter writer)
        {
            (Serializer.Get(States.GetType())).Serialize(writer, States, Serializer.Namespaces);
            (Serializer.Get(Templates.GetType())).Serialize(writer, Templates, Serializer.Namespaces);
            writer.WriteElementString("DefaultTemplateName", DefaultTemplateName);
        }

        /// <summary>
        /// newIndex counts after removal: from A,B,C, moving 0 to 2 removes A to give B,C, then
        /// inserts it at 2 to give B,C,A.
        /// </summary>
        public void MoveColumnState(int oldIndex, int newIndex)
        {
            StateT item = this[oldIndex];
            States.Remove(item);
            States.Insert(newIndex, item);
        }

        public override void SetDefaultTemplate()
        {
            // With no name set, or no template of that name, the current states are left
            // unchanged.
            if (!String.IsNullOrEmpty(DefaultTemplateName))
            {
                ColumnStatesTemplate < StateT >t = Templates.Find(delegate(ColumnStatesTemplate<StateT> candidate)
                {
                    return candidate.Name == DefaultTemplateName;
                });

                if (t != null)
                {
                    this.States.Clear();
                    this.States.AddRange(t.States);
                }
            }
        }
    }

    /// <summary>
    /// A named, serializable snapshot of column states that SetDefaultTemplate can copy into the
    /// live list.
    /// </summary>
    [XmlSerializable]
    public class ColumnStatesTemplate<StateT> where StateT : ColumnStateBase, new()
    {
        public ColumnStatesTemplate() { }

        public string Name { get; set; }
        public bool Persistent { get; set; }

        public List<StateT> States { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
