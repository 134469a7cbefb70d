/*
 * Quote table whose rows are named by symbols, each resolved through the hub before the row is
 * added. Add failures are caught, and their message is written into the advised value's data.
 * After login the contract list is cleared and refilled by resolving row names from last to first.
 */
using System.Diagnostics;
using BRIRETO.CommLib;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Views;

namespace TORLAFEN.DDE.Tables
{
    internal class TableNamedQuotes : NamedExtTable<Contract, QuoteList, BaseQuotesView>
    {
        public TableNamedQuotes(string name, IOnLoginCompleteEvent onLoginCompleteEvent)
            : base(name, onLoginCompleteEvent)
        {
        }

        public override void Add(AdvisedValue value)
        {
            // The resolved contract is not used here; base.Add runs only once the hub calls back.
            Hub.Instance.ResolveContract(value.Name, null, delegate(Contract c)
                                                               {
                                                                   Add_(value);
                                                               });
        }

        [DebuggerHidden]
        void Add_(AdvisedValue value)
        {
            try
            {
                base.Add(value);
            }
            catch (System.Exception e)
            {
                value.Data = e.Message;
            }
        }

        protected override BRIRETO.CommLib.Maybe<Contract> Find(string id)
        {
            // Ids are upper-cased and passed through CheckOptions before the contract lookup, and
            // the result is wrapped as a Maybe.
            return TORLAFENClient.Global.Contracts[TableContracts.CheckOptions(id.ToUpper())].ToMaybe();
        }

        protected override void Global_OnLoginComplete()
        {
            List.Clear();
            ResolveSymbols(Rows.Count - 1);
        }

        /// <summary>
        /// Each callback inserts at index 0 and then recurses to the previous row, so list order
        /// matches row order; with 3 rows, indices 2, 1, 0 resolve in turn. An unresolved symbol
        /// removes its row, and later steps only visit lower indices.
        /// </summary>
        private void ResolveSymbols(int indx)
        {
            if (indx > -1 && indx < Rows.Count)
            {
                var s = Rows[indx].Name;
                Hub.Instance.ResolveContract(s, null,
                    delegate(Contract c)
                        {
                            if (c != null)
                                List.Insert(0, c);
                            else
                                Rows.RemoveAt(indx);
                            if (indx > 0)
                            {
                                ResolveSymbols(indx - 1);
                            }
                        }
                );
            }
        }
    }
}
