using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// The columns of the commodity preferences list: the commodity, which of its contracts are
    /// preferred, the default quantity and the months it trades.
    /// </summary>
    public class PrefContractView : ExtView<PrefContract>
    {
        public PrefContractView()
            : base(ThisColumn,
                new Column<string>("Base Symbol", pc => pc.BaseSymbol),
                new Column<string>("Description", pc => pc.BaseContract != null ? pc.BaseContract.Name : string.Empty),
                new Column<string>("Contracts", pc => pc.Type == PrefContract.PrefType.Nearest
                    ? PrefContract.TypeNames[(int)pc.Type] + " " + pc.NearestNumber
                    : PrefContract.TypeNames[(int)pc.Type]),
                new Column<int>("Default Qty", pc => pc.DefQuantity),
                new Column<string>("Months", pc => pc.AvailableMonths))
        {
        }
    }
}
