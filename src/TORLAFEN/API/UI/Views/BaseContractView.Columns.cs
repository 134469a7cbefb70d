using System;
using TORLAFEN.Data;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// The columns of a base contract (commodity): where it trades, in which currency and group,
    /// its contract type and trading hours. The full view also names it and shows its tick; as a
    /// part of a contract's view (full false) the contract's own columns give those.
    /// </summary>
    public partial class BaseContractView
    {
        public BaseContractView(bool full)
        {
            if (full)
                AddColumns(
                    new Column<string>("Symbol", bc => bc.Symbol),
                    new Column<string>("Description", bc => bc.Name));
            AddColumns(
                new Column<string>("Currency", bc => bc.Currency != null ? bc.Currency.Name : string.Empty),
                new Column<string>("Exchange", bc => bc.Exchange != null ? bc.Exchange.Name : string.Empty),
                new Column<string>("Group", bc => bc.ContractGroup != null ? bc.ContractGroup.Name : string.Empty),
                new Column<ContractType>("Type", Singleton<ContractTypeStyle>.Instance, new BRIRETO.Filtering.Fields.Field<BaseContract, ContractType>.ReadCallback(bc => bc.Type)),
                new Column<TimeSpan>("Start Time", bc => bc.StartTime),
                new Column<TimeSpan>("Stop Time", bc => bc.StopTime));
            if (full)
                AddColumns(new TickColumn());
        }
    }
}
