/*
 * Provides the filtered and the named DDE position tables. The filtered table's SmartFilter offers
 * "Symbol" and "Account" only when the expression matches a contract or an account. The named
 * table resolves a row name of the form account_contract to that account's average position for
 * the contract. It returns none at the first part that cannot be resolved.
 */
using BRIRETO.CommLib;
using TORLAFEN.API;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    class TablePositions : FilteredExtTable<IPositionWrapper, AccountPositionList, AvgPositionView>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TablePositions(string name, string filter)
            : base(name, filter, SmartFilter)
        {
        }

        internal static System.Collections.Generic.IEnumerable<string/*filter token*/> SmartFilter(string expression)
        {
            // A contract name is tried as typed and then in upper case.
            if (TORLAFEN.API.TORLAFENClient.Global.Contracts[expression] != null || TORLAFEN.API.TORLAFENClient.Global.Contracts[expression.ToUpper()] != null)
            {
                yield return "Symbol";
            }
            if (Manager.FindAccount(expression) != null) { yield return "Account"; }
        }
    }

   internal class TableNamedPositions : NamedExtTable<IPositionWrapper, BaseAccountPositionList, AvgPositionView>
    {
		public TableNamedPositions(string name, IOnLoginCompleteEvent onLoginCompleteEvent)
            : base(name, onLoginCompleteEvent)
        {
        }

        #region Methods

        protected override BRIRETO.CommLib.Maybe<IPositionWrapper> Find(string id)
        {
            // Splits at the first underscore. For "ACC1_abc" the account part is "ACC1" and the
            // contract part is "abc", which is looked up as "abc" and then as "ABC". A name
            // without an underscore gives none.
            int Pos = id.IndexOf("_");
            if (Pos == -1)
            {
                return BRIRETO.CommLib.Maybe<IPositionWrapper>.None;
            }

            IAccountOrBlock accountOrBlock = Manager.FindAccount(id.Substring(0, Pos));
            if (accountOrBlock == null)
            {
                return BRIRETO.CommLib.Maybe<IPositionWrapper>.None;
            }

	    	string ContractName = id.Substring(Pos + 1);
            Contract contract = TORLAFENClient.Global.Contracts[ContractName];
            if (contract == null) 
            {
                contract = TORLAFENClient.Global.Contracts[ContractName.ToUpper()];
            }
         	if (contract == null)
            {
                return BRIRETO.CommLib.Maybe<IPositionWrapper>.None;
            }

            return accountOrBlock.AvgPositions[contract].ToMaybe();
        }

        #endregion Methods
    }
}
