using System;
using System.Collections.Generic;

using TORLAFEN.API;
using TORLAFEN.UI;


namespace TORLAFEN.DDE.Tables
{
	///<summary>
    ///<para>Base class for subobject cell, e.g. Bid for Dom or Best for Price.</para>
    ///<para>Apply <see cref="AdvisedValueParamsDependent"/> to this class and specify<see cref="AdvisedValueParamsDependent.RequiredParamsCount"/>. The parameter count is then validated in <see cref="ContractSubobject{TCell}.Add"/>.</para></summary>
    ///<typeparam name="TParent">Refrenced TContractSubobject</typeparam>
    [AdvisedValueParamsDependent]
    public abstract class ContractSubobjectCell<TParent> : IContractSubobjectCell
    {
        /// <summary>
        /// Creates cell and stores both <see cref="TParent"/> and <see cref="AdvisedValue"/>
        /// </summary>
        /// <param name="Parent">Simply stored</param>
        /// <param name="AdvisedValue">Stored and used to track instances of one cell variations in table</param>
        public ContractSubobjectCell(TParent Parent, AdvisedValue AdvisedValue)
        {
            this.AdvisedValue = AdvisedValue;
            this.Parent = Parent;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            // Cells are equal when their AdvisedValue is equal, which lets Remove find a stored
            // cell using a freshly built one.
            return obj is ContractSubobjectCell<TParent> && AdvisedValue.Equals((obj as ContractSubobjectCell<TParent>).AdvisedValue);
        }

        public override int GetHashCode()
        {
            return AdvisedValue.GetHashCode();
        }

        /// <summary>
        /// Updates the cell value. Any derived cell must implement this method.
        /// </summary>
        public abstract void Refresh();

        /// <summary>
        /// Reference to containing TContractSubobject item
        /// </summary>
        protected readonly TParent Parent;

        /// <summary>
        /// Reference to defined value in DDE configuration
        /// </summary>
        protected readonly AdvisedValue AdvisedValue;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AdvisedValueParamsDependent : Attribute
    {
        public AdvisedValueParamsDependent()
        {
            // By default two parameters are required, matching DomCell's Params[0] and Params[1].
            RequiredParamsCount = 2;
        }

        public int RequiredParamsCount { get; set; }

        public bool ValidateParamLength(AdvisedValue value)
        {
            return value != null && !(value.Params.Length < RequiredParamsCount);
        }
    }



    ///<summary>
    ///Base class for contract subobject. Implements routine operations needed to receive link from excel for instance.
    ///</summary> 
    ///<typeparam name="TCell">Advised value contained within objects derived from this class must implement IContractSubobjectCell.</typeparam>
    public abstract class ContractSubobject<TCell> : IContractSubobject where TCell : IContractSubobjectCell
    {
        /// <summary>
        /// Std Constructor
        /// </summary>
        /// <param name="Contract">Contract for the subobject</param>
        public ContractSubobject(Contract Contract)
        {
            this.Contract = Contract;
        }

        /// <summary>
        /// Contract associated with subobject object
        /// </summary>
        public Contract Contract { get; private set; }

        /// <summary>
        /// The fact that something in this Contract has changed.
        /// </summary>
        public bool Changed
        {
            get { return _Changed; }
            set { _Changed = value; }
        }
        private bool _Changed;

        /// <summary>
        /// Rebinding to a new contract clears the pending change flag and subscribes again for the
        /// new contract.
        /// </summary>
        public void ReplaceContract(Contract newContract){
            Contract = newContract;
            Changed = false;
            Subscribe();
        }

        /// <summary>
        /// Creates a new Cell object from AdvisedValue and updates it.
        /// </summary>
        public void Add(AdvisedValue value)
        {
            if (ValidateParamLength(value))
            {
                if (ValidateParams(value))
                {
                    TCell cell = Create(value);
                    Cells.Add(cell);
                    cell.Refresh();
                    // Only the first cell subscribes the contract; Remove unsubscribes when the
                    // last cell goes.
                    if (Cells.Count == 1)
                        Subscribe();
                }
            }
            else
            {
                value.Data = "Incorrect number of arguments: " + value.Name;
            }
        }
        /// <summary>
        /// Finds the assigned Cell and removes it. If there are no Cells left the contract is unsubscribed.
        /// </summary>
        public void Remove(AdvisedValue value)
        {
            // A throwaway cell is created only to match by equality; this assumes Create accepts
            // the value again.
            TCell toremove = Create(value);
            Cells.Remove(toremove);
            if (IsEmpty)
                Unsubscribe();
        }
        /// <summary>
        /// True if the container holds no Cells
        /// </summary>
        public bool IsEmpty { get { return Cells.Count == 0; } }
        /// <summary>
        /// Update all Cells.
        /// </summary>
        public void Refresh()
        {
            Changed = false;
            foreach (TCell cell in Cells)
                cell.Refresh();
        }

        public bool ValidateParamLength(AdvisedValue value)
        {
            object[] attrs = typeof(TCell).GetCustomAttributes(typeof(AdvisedValueParamsDependent), inherit: true);
            // Without the attribute on TCell, any number of parameters is accepted.
            return attrs.Length == 0 || (attrs[0] as AdvisedValueParamsDependent).ValidateParamLength(value);            
        }

        public virtual bool ValidateParams(AdvisedValue value)
        {
            return true;
        }

        #region Skeleton

        /// <summary>
        /// Create a new Cell implementing TCell.
        /// </summary>
        protected abstract TCell Create(AdvisedValue value);
        protected abstract void Subscribe();
        protected abstract void Unsubscribe();

        private readonly List<TCell> Cells = new List<TCell>();
        #endregion
    }

    /// <summary>
    /// Table of contract subobjects keyed by contract symbol.
    /// </summary>
    /// <typeparam name="TContractSubobject">Class implementing <see cref="IContractSubobject"/> interface</typeparam>
    public abstract class TableContractSubobjects<TContractSubobject> : IExtTable, IDisposable
        where TContractSubobject : class,IContractSubobject
    {
        public TableContractSubobjects(string TableName)
        {
            _Name = TableName;
            API.TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
        }

        public virtual void Dispose()
        {
            API.TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
        }

        private void Global_OnLoginComplete()
        {
            // After re-login each symbol is resolved again. Entries that no longer resolve are
            // removed from the list inside the callback, which only works if the callback does not
            // run during this loop.
            foreach(var i in _List){
                var pair = i;
                API.UI.Hub.Instance.ResolveExactContract(pair.Key, 
                (API.Contract c) => {
                    if (c != null)
                        pair.Value.ReplaceContract(c);
                    else 
                        _List.Remove(pair.Key);
                });
            }
        }

        #region Get Subobject

        protected TContractSubobject GetSubobject(string contract, bool orCreate)
        {
            // Lookup uses the upper-cased symbol, while Remove uses value.Name as given, so link
            // names should match this case.
            API.Contract c = API.TORLAFENClient.Global.Contracts[contract.ToUpper()];
            if (c != null)
                return GetSubobject(c, orCreate);
            return null;
        }

        protected TContractSubobject GetSubobject(API.Contract contract, bool orCreate)
        {
            int i = _List.IndexOfKey(contract.Symbol);
            if (i == -1)
            {
                if (orCreate)
                {
                    TContractSubobject ret = Create(contract);
                    _List.Add(contract.Symbol, ret);
                    return ret;
                }
                else return null;
            }
            else return _List.Values[i];
        }
        #endregion

        public void Refresh(API.Contract Contract)
        {
            int i = _List.IndexOfKey(Contract.Symbol);
            if (i > -1)
            {
                TContractSubobject ContractSubobject = _List.Values[i];
                // Bursts of changes for one contract collapse into a single refresh until
                // SendModifications clears the flag.
                if (!ContractSubobject.Changed)
                {
                    ContractSubobject.Changed = true;
                    PostModifications();
                }
            }
        }

        #region IExtTable
        private void PostModifications()
        {
            // At most one BeginInvoke is pending at a time; all changed subobjects are refreshed
            // together on the UI thread.
            if (!_Invoked)
            {
                _Invoked = true;
                Control.BeginInvoke(new SimpleDelegate(SendModifications));
            }
        }

        /// <summary>
        /// Update all Containers and all Cells if changes flag set. 
        /// </summary>
        private void SendModifications()
        {
            // The flag is cleared before refreshing, so a change that arrives during the refresh
            // posts a new pass.
            _Invoked = false;
            foreach (TContractSubobject ContractSubobject in _List.Values)
            {
                if (ContractSubobject.Changed)
                    ContractSubobject.Refresh();
            }
        }
        #endregion
        /// <summary>
        /// Resolves the contract and adds the value to its <see cref="ContractSubobject{TCell}"/>, otherwise reports it as unknown
        /// </summary>
        public void Add(AdvisedValue value)
        {
            API.UI.Hub.Instance.ResolveContract(
                value.Name, (string)null, (API.Contract c) =>
                {
                    // The resolved contract must match the requested name exactly
                    // (case-insensitive); the nearest alternative is rejected as unknown.
                    TContractSubobject toAdd = c == null || c.Symbol != value.Name.ToUpper() ? default(TContractSubobject) : GetSubobject(value.Name, true);
                    if (toAdd != null)
                        toAdd.Add(value);
                    else
                        value.Data = "Unknown: " + value.Name;
                });
        }

        public void Remove(AdvisedValue value)
        {
            TContractSubobject ContractSubobject = GetSubobject(value.Name, false);
            if (ContractSubobject != null)
            {
                ContractSubobject.Remove(value);
                if (ContractSubobject.IsEmpty)
                    _List.Remove(value.Name);
            }
        }

        #region Skeleton
        /// <returns>New instance of TContractSubobject</returns>
        protected abstract TContractSubobject Create(API.Contract contract);
        #endregion

        #region Props
        /// <summary>
        /// True if the table holds no subobjects
        /// </summary>
        public bool IsEmpty { get { return _List.Count == 0; } }
        /// <summary>
        /// Table name.
        /// </summary>
        public string Name { get { return _Name; } }
        #endregion
        private bool _Invoked;
        private readonly string _Name;

        private readonly SortedList<string, TContractSubobject> _List = new SortedList<string, TContractSubobject>();
        private static readonly InvokeControl Control = new InvokeControl();
    }
}
