/*
 * Declares DDE tables for accounts, orders and positions. Named tables turn a row name into an
 * object through Find. Filtered tables pass a SmartFilter, which suggests the filter fields an
 * expression could match. The named order table also listens for order confirmation, so each row's
 * name follows the order's current ID.
 */
using System;
using BRIRETO.CommLib;
using TORLAFEN.API;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI;

namespace TORLAFEN.DDE.Tables
{
    internal class TableNamedAccounts : NamedExtTable<Account, BaseAccountList, AccountView>
    {
        public TableNamedAccounts(string name, IOnLoginCompleteEvent onLoginCompleteEvent)
            : base(name, onLoginCompleteEvent)
        {
        }

        protected override BRIRETO.CommLib.Maybe<Account> Find(string id)
        {
            // Looks up the account or block and yields its account, or none when the lookup
            // returns null.
            return Manager.FindAccount(id).ToMaybe().Map(accountOrBlock => accountOrBlock.Account);
        }
    }

    internal class TableOrders : FilteredExtTable<AbstractOrderListItem, API.UI.Views.OrderList, OrderView>
    {
        public TableOrders(string name, string filter)
            : base(name, filter, SmartFilter)
        {
        }

        internal static System.Collections.Generic.IEnumerable<string/*filter token*/> SmartFilter(string Expression)
        {
            // Yields tokens in a fixed order. "State", "Side" and "Flags" are always offered. The
            // others are offered only when the expression matches an account, parses as an
            // integer, or names a contract as typed or in upper case.
            if (Manager.FindAccount(Expression) != null) { yield return "Account"; }
            int OrderID;
            if (int.TryParse(Expression, out OrderID)) { yield return "Order #"; }
            yield return "State";
            if (TORLAFEN.API.TORLAFENClient.Global.Contracts[Expression] != null || TORLAFEN.API.TORLAFENClient.Global.Contracts[Expression.ToUpper()] != null) { yield return "Symbol"; }
            yield return "Side";
            yield return "Flags";
        }
    }

   internal class TableNamedOrders : NamedExtTable<AbstractOrderListItem, BaseOrderList, OrderView>
    {
		public TableNamedOrders(string name, IOnLoginCompleteEvent onLoginCompleteEvent)
            : base(name, onLoginCompleteEvent)
        {
            TORLAFEN.API.TORLAFENClient.Global.OnOrderConfirmed += m_Client_OnOrderConfirmed;
        }

        public override void Dispose()
        {
            TORLAFEN.API.TORLAFENClient.Global.OnOrderConfirmed -= m_Client_OnOrderConfirmed;

            base.Dispose();
        }

        #region Methods

        protected override BRIRETO.CommLib.Maybe<AbstractOrderListItem> Find(string id)
        {
            // int.Parse throws FormatException for a non-numeric name instead of returning none.
            return TORLAFEN.API.TORLAFENClient.Global.Orders[int.Parse(id)].ToMaybe().Map(item => (AbstractOrderListItem) new OrderListItem(item));
        }

        private void m_Client_OnOrderConfirmed(TORLAFEN.API.Order order, int OldOrderID)
        {
            AbstractOrderListItem item;

            if (List.GetListItem(order, out item) && item != null)
            {
                int Index = List.IndexOf(item);
                // Renames the row at the item's position so that it matches the confirmed order
                // ID.
                if (Index > -1) { Rows[Index].Name = order.ID.ToString(); }
            }
        }

        #endregion Methods
    }
}
