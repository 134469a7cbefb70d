/*
 * Provides a quick-view panel that lists risk limits through a list view combining a sorted list
 * with a four-column view. Rows are ordered by account ID, highest first, and then by key. The
 * Parameters column builds its text from whichever key fields are set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.API.UI
{
    public class qvSimpleRiskPanel : QuickViewPanel<RiskLimitsListView>
    {
        public qvSimpleRiskPanel() : base() { }
    }

    public class RiskLimitsListView : ExtListView<RiskLimitData, RiskLimitsList, RiskLimitsView>
    {
        public RiskLimitsListView()
            : base()
        {
        }
    }

    public class RiskLimitsList : ExtList<RiskLimitData>
    {
        private class RiskComparer : IComparer<RiskLimitData>
        {
            public int Compare(RiskLimitData x, RiskLimitData y)
            {
                // The arguments are swapped so that higher account IDs sort first, and a missing
                // account ID counts as 0. For example, account 5 comes before account 3, and both
                // come before a row with no account.
                var accountID = y.Key.AccountID.GetValueOrDefault().CompareTo(x.Key.AccountID.GetValueOrDefault());
                // Rows with equal account IDs fall back to the key's own comparison, in ascending
                // order.
                return accountID != 0 ? accountID : x.Key.CompareTo(y.Key);
            }
        }

        public RiskLimitsList()
            : base(new RiskComparer())
        {
        }
    }

    public class RiskLimitsView : ExtView<RiskLimitData>
    {
        public RiskLimitsView()
            : base(ThisColumn, new Column<string>("Type", det => Tools.GetEnumDescription(det.Key.Type)), new OtherRiskColumn(), new Column<double?>("Value"))
        {
        }

        private class OtherRiskColumn : Column<string>
        {
            public OtherRiskColumn()
                : base("Parameters", o => null)
            {
            }

            public override string Get(RiskLimitData item)
            {
                // Each key field that is set adds a "Name:value;" segment in a fixed order, and
                // the result is empty when none is set. A lookup that returns null falls back to
                // the raw ID, so an unresolved contract 12 shows "Contract:Contract#12;".
                StringBuilder builder = new StringBuilder();

                if (item.Key.AccountType != null)
                    builder.AppendFormat("AccountType:{0};", item.Key.AccountType.ToString());

                if (item.Key.ContractID != null)
                    builder.AppendFormat("Contract:{0};", GetStr(TORLAFENClient.Global.Contracts.GetContract(item.Key.ContractID.Value), "Contract#" + item.Key.ContractID.Value));

                if (item.Key.ContractKind != null)
                    builder.AppendFormat("ContractKind:{0};", item.Key.ContractKind.ToString());

                if (item.Key.ExchangeID != null)
                    builder.AppendFormat("Exchange:{0};", GetStr(TORLAFENClient.Global.Exchanges[item.Key.ExchangeID.Value], "ExchId#" + item.Key.ExchangeID.Value));

                if (item.Key.TraderCategoryID != null)
                    builder.AppendFormat("UserCategory:{0};", GetStr(TORLAFENClient.Global.TraderCategories[item.Key.TraderCategoryID.Value], "UserCategory#" + item.Key.TraderCategoryID.Value));

                if (item.Key.Underlying != null)
                    builder.AppendFormat("Underlying:{0};", item.Key.Underlying);

                return builder.ToString();
            }

            private string GetStr<T>(T val, string def) where T : class
            {
                return val == null ? def : val.ToString();
            }
        }
    }
}
