/*
 * Holds one hypothetical position row for the margin calculator: a symbol or contract, a quantity
 * and an enabled flag, with XML serialization keeping only the symbol. Setting Symbol drops the
 * contract and starts an asynchronous lookup when the client is fully connected. The lookup
 * callback stores the contract, may set a default quantity, and raises PropertyChanged for
 * "Contract". Rows sort with new items first, then unresolved rows, then newest first, ordered by
 * an id drawn from a static counter shared by all instances.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI.MarginCalculator
{

    [XmlSerializable]
    public class HypoBase : IComparable, IComparable<HypoBase>, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Each constructed instance takes the next counter value, so a higher id means a
        /// later-created row.
        /// </summary>
        private readonly int _HypoBaseID = Interlocked.Increment(ref _InternalID);
        private static int _InternalID;
        protected string _Symbol;
        protected Contract _Contract;

        #endregion

        #region Constructor

        protected HypoBase(Contract contract)
        {
            Contract = contract;
            Enabled = true;
        }

        protected HypoBase(string symbol)
        {
            Symbol = symbol;
            Enabled = true;
        }

        /// <summary>
        /// Enabled stays false here unless it is set afterwards.
        /// </summary>
        protected HypoBase()
        {
        }

        #endregion

        #region Public Properties

        [XmlAttribute] public bool Enabled { get; set; }

        [XmlAttribute]
        public string Symbol
        {
            get { return _Symbol; }
            set
            {
                // Re-setting the same symbol keeps an already resolved contract rather than
                // clearing it and looking it up again.
                if (_Symbol == value) return;
                _Symbol = value;
                _Contract = null;
                // Contract stays null until the lookup callback runs, and stays null if the lookup
                // never starts.
                ResolveContract(null);
            }
        }

        [XmlAttribute] public int Qty { get; set; }

        [XmlIgnore]
        public Contract Contract
        {
            get { return _Contract; }
            set
            {
                // Setting Contract copies its symbol directly, with no lookup and no change
                // notification; null also clears the symbol.
                if (!Equals(_Contract, value)) _Contract = value;
                _Symbol = _Contract == null ? null : _Contract.Symbol;
            }
        }

        [XmlIgnore] public object Tag { get; set; }

        #endregion


        #region Helper Methods

        /// <summary>
        /// MemberwiseClone copies the id field, so a clone shares the same position in the sort
        /// order as its source.
        /// </summary>
        public T Clone<T>() where T : HypoBase
        {
            return MemberwiseClone() as T;
        }

        internal void ResolveContract(Action<Contract> handler)
        {
            // With no symbol nothing happens, and the handler is never called.
            if (string.IsNullOrEmpty(_Symbol)) return;

            // When not fully connected, the handler is also never called.
            if (TORLAFENClient.Global != null && TORLAFENClient.Global.CompleteConnected)
            {
                Hub.Instance.ResolveExactContract(_Symbol, c =>
                                                               {
                                                                   _Contract = c;
                                                                   if (_Contract == null)
                                                                   {
                                                                       // An unresolvable symbol is cleared, so the row then
                                                                       // has no symbol and counts as unresolved when
                                                                       // sorting.
                                                                       _Symbol = null;
                                                                   }
                                                                   else if (Qty == 0)
                                                                   {
                                                                       // This runs only when Qty is zero, so a quantity
                                                                       // that was already set is kept.
                                                                       Qty =
                                                                           Global.GlobalConfig.Favorites.
                                                                               GetDefaultQty(_Contract, 1);
                                                                   }
                                                                   if (handler != null) handler(_Contract);
                                                                   OnPropertyChanged("Contract");
                                                               });
            }
        }

        #endregion

        #region IComparable<HypoBase>, IComparable Implementation

        /// <summary>
        /// Example: resolved rows with ids 3 and 5 give 5.CompareTo(3) = 1 when this row is id 3,
        /// so id 5 sorts first.
        /// </summary>
        public virtual int CompareTo(HypoBase other)
        {
            if (ReferenceEquals(this, other))
                return 0;
            if (other == null || (this is HypoNewItem && !(other is HypoNewItem))) // if other is null or we are a NewItem, we are always less than
                return -1;
            if (other is HypoNewItem && !(this is HypoNewItem)) // if other is a NewItem, then we are always greater
                return 1;
            if (Contract == null && other.Contract != null) // this row has no Contract.  It is always less than a resolved item
                return -1;
            if (other.Contract == null && Contract != null) // other row has no Contract, it is less than us
                return 1;

            // compare in reverse, because we want the most recent entries to be first
            return other._HypoBaseID.CompareTo(_HypoBaseID);
        }


        public int CompareTo(object obj)
        {
            // An object that is not a HypoBase becomes null here, so this row sorts before it.
            return CompareTo(obj as HypoBase);
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on the same delegate, even if a
            // handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
