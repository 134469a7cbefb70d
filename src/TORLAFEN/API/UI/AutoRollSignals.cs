/*
 * Shows open positions in an editable grid, each paired with a contract it may be rolled into.
 * Each row holds the position, its contract's expiration date and the chosen new contract. Rows
 * with a differing new contract are drawn in normal text, and the rest are grayed.
 */
using System.Windows.Forms;
using System.Drawing;
using TORLAFEN.UI.View;
using TORLAFEN.API;
using BRIRETO.Filtering.Fields;
using TORLAFEN;

namespace TORLAFEN.API.UI
{
    class AutoRollSignalsExtListView : EditableListView<AutoRollPosition, AutoRollPositionList, AutoRollPositionView>
    {

    }

    /// <summary>
    /// The position is fixed at construction, while NewContract stays null until something assigns
    /// it.
    /// </summary>
    class AutoRollPosition
    {
        public AutoRollPosition(IPositionWrapper pos)
        {
            Position = pos;
        }

        public IPositionWrapper Position { get; private set; }
        public Contract NewContract { get; set; }
    }

    class AutoRollPositionList : BaseExtList<AutoRollPosition>
    {
        public AutoRollPositionList()
        {

        }
    }

    class AutoRollPositionView : ExtView<AutoRollPosition>
    {
        public AutoRollPositionView()
            : base((Colorer<AutoRollPosition>)Singleton<PositionRollColorer>.Instance)
        {
            AddView(new ExtView<AutoRollPosition>.Column<IPositionWrapper>("Position"), new TORLAFEN.API.UI.Views.AvgPositionView());

            // ToShortDateString formats the date with the current culture's short pattern.
            InsertColumns(2, new ExtView<AutoRollPosition>.Column<string>("Expiration", p => p.Position.Contract.ExpirationDate.ToShortDateString()));
            InsertColumns(3, new ExtView<AutoRollPosition>.Column<Contract>("New Contract", nameof(AutoRollPosition.NewContract)));
        }

        class PositionRollColorer : Colorer<AutoRollPosition>
        {
            public override Color Get(AutoRollPosition item)
            {
                // Contracts are compared by their ToString text, so two different objects with the
                // same text count as no change and stay gray.
                if (item.NewContract != null &&
                    item.Position.Contract.ToString() != item.NewContract.ToString())
                    return System.Drawing.SystemColors.WindowText;

                return System.Drawing.SystemColors.GrayText;
            }
        }
    }
}
