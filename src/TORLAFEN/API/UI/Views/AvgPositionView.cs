/*
 * Supplies column pieces for an averaged position grid: an account column that labels
 * allocation-block rows, a formatter and a column that both treat int.MinValue as "no value" and
 * show it blank, and a net-position column. The parameterless constructor passes a new
 * AccountColumn to another constructor of this partial class. The nested column classes are
 * public, so other views can use them.
 */
using System.Text;
using System.Windows.Forms;

using TORLAFEN.UI;
using TORLAFEN.UI.View;




namespace TORLAFEN.API.UI.Views
{
    public partial class AvgPositionView : BasePositionView
    {
        // ============================================================================
        public AvgPositionView()
            : this(new AccountColumn())
        {
        }

        #region COLUMN STYLES

        /// <summary>
        /// Shared, static style whose formatter renders int.MinValue as an empty cell, so one
        /// instance serves every column that uses it.
        /// </summary>
        static readonly ColumnStyle<int> EmptyIntStyle = new ColumnStyle<int>(new EmptyIntFormatter());

        #endregion COLUMN STYLES


        #region COLUMN CLASSES
        // ============================================================================
        public class AccountColumn : Column<TORLAFEN.API.IAccountOrBlock>
        {
            // ============================================================================
            public AccountColumn()
                : base("Account", delegate(IPositionWrapper item) { return item.Account; })
            {
            }

            /// <summary>
            /// Block rows get the block name plus a localized ", total" (for example "Fund A" gives
            /// "Fund A, total"), or a localized "summary" when the block has no name.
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
                // Rows with no allocation block show the account's own display name.
                return item.Account.DisplayName;
            }
        }
        // ============================================================================
        private class EmptyIntFormatter : Formatter<int>
        {
            // ============================================================================
            public override string Format(int item)
            {
                // int.MinValue is the "no value" sentinel; without this check the cell would read
                // -2147483648.
                if (item == int.MinValue) return string.Empty;
                return base.Format(item);
            }
        }

        public class EmptyableIntColumn : Column<int>
        {
            // ============================================================================
            public EmptyableIntColumn(string title, ReadCallback field)
                : base(title, field)
            {
            }

            // ============================================================================
            public override string GetString(IPositionWrapper item)
            {
                // Same sentinel check, applied to the value read through the column's field
                // callback rather than to a formatted value.
                if (this[item] == int.MinValue) return string.Empty;
                return base.GetString(item);
            }
        }

        /// <summary>
        /// Shows the position's net volume with KiloIntColumn formatting.
        /// </summary>
        public class NetPosColumn : KiloIntColumn
        {
            // ============================================================================
            public NetPosColumn()
                : base("Net Pos", delegate(IPositionWrapper pos) { return pos.Net.Volume; })
            {
            }
        }
        #endregion COLUMN CLASESS
    }
}
