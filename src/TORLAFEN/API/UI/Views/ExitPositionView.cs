/*
 * Lays out a grid of volume movements per account and contract: previous, bought, sold and net
 * volume, each in a KiloIntColumn. The net colorer is handed to the base constructor ahead of the
 * columns. The private AccountColumn labels rows the same way as AvgPositionView.AccountColumn.
 */
using System.Windows.Forms;

using TORLAFEN.UI;
using TORLAFEN.UI.View;




namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// The colorer is a constructor argument here rather than part of a column style as in
    /// DetailedPositionView.
    /// </summary>
    public class ExitPositionView : BasePositionView
	{
        // ============================================================================
        public ExitPositionView() :
            base(
                Singleton<PositionWrapperNetColorer>.Instance,
                new AccountColumn(),
                new ContractColumn(),
                new KiloIntColumn("#Prev",
                    delegate(IPositionWrapper pos) { return pos.Prev.Volume; }),
                new KiloIntColumn("#Bought",
                    delegate(IPositionWrapper pos) { return pos.Long.Volume; }),
                new KiloIntColumn("#Sold",
                    delegate(IPositionWrapper pos) { return pos.Short.Volume; }),
                new KiloIntColumn("Net Pos",
                    delegate(IPositionWrapper pos) { return pos.Net.Volume; }))
        {
        }
        #region COLUMN CLASSES
        // ============================================================================
        private class AccountColumn : Column<TORLAFEN.API.IAccountOrBlock>
		{
			// ============================================================================
			public AccountColumn()
				: base("Account", delegate(IPositionWrapper item) { return item.Account; })
			{
			}

            /// <summary>
            /// Allocation-block rows show "name, total" or "summary", both localized.
            /// </summary>
            public override string GetString(IPositionWrapper item)
            {
                if (item.Account.AllocationBlock != null)
                {
                    if (!string.IsNullOrEmpty(item.Account.AllocationBlock.Name))
                        return item.Account.AllocationBlock.Name +
                            Resources.Localize(", total");
                    else
                        return Resources.Localize("summary");
                }
                // Ordinary accounts fall back to their display name.
                return item.Account.DisplayName;
            }
        }
		#endregion COLUMN CLASESS
	}
}
