/*
 * Defines the columns and row colors for the turbo order list. The view shows the draft's own
 * columns through OrderDraftView plus Status, then places Vol/Factor and Chain at fixed positions.
 * The colorer picks a row color from readiness and order side, and in ABMode also from the group
 * number.
 */
using System.Drawing;
using TORLAFEN.API;
using TORLAFEN.API.UI.Views;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.Trader
{
    public class TurboOrderView : ExtView<TurboOrder>
    {
        public TurboOrderView()
            : base(Singleton<TurboOrderColorer>.Instance, new IColumn<TurboOrder>[0])
        {
            AddView<NewOrderDraft>(new TORLAFEN.UI.View.Column<TurboOrder, NewOrderDraft>("OrderDraft"), new OrderDraftView());
            AddColumns(new IColumn<TurboOrder>[] { new Column<string>("Status") });
            // Inserting at 5 shifts the later columns, so the Chain insert at 9 counts the
            // Vol/Factor column; swapping these two lines would move Chain.
            Columns.Insert(5, new VolOrFactorColumn(to => to.VolOrFactor));
            Columns.Insert(9, new Column<string>("Chain"));
        }
    }

    public class VolOrFactorColumn : TORLAFEN.UI.View.Column<TurboOrder, double>
    {
        public VolOrFactorColumn(Field<TurboOrder, double>.ReadCallback field)
            : base("Vol/Factor", TORLAFEN.UI.View.Column<TurboOrder, double>.DefaultStyle, (Field<TurboOrder, double>)field)
        {
        }

        public override string GetString(TurboOrder item)
        {
            if (item == null)
            {
                return string.Empty;
            }
            // The "##" format rounds and prints nothing for zero, so a volume of 12.7 shows "13"
            // and 0 shows an empty cell.
            if (item.OrderDraft.Type == OrderType.Iceberg)
            {
                double volume = item.VolOrFactor;
                return volume.ToString("##");
            }
            if (item.OrderDraft.Type == OrderType.TrailingStopLoss)
            {
                if (item.OrderDraft.Contract != null)
                {
                    return item.OrderDraft.Contract.PriceToString(item.VolOrFactor);
                }
                // Without a contract, the factor falls back to the same rounded whole-number
                // format.
                return item.VolOrFactor.ToString("##");
            }
            return string.Empty;
        }
    }

    public class TurboOrderColorer : Colorer<TurboOrder>
    {
        internal bool ABMode;

        public override Color Get(TurboOrder item)
        {
            // With ABMode on, ready orders alternate by group: even IDs keep the window color, and
            // odd ones, including negative odd IDs whose remainder is -1, get a mix with the text
            // color.
            if (ABMode && item.IsReady)
            {
                if (item.ABGroupID % 2 == 0)
                {
                    return Color.FromKnownColor(KnownColor.Window);
                }
                return Tools.MixColor(Color.FromKnownColor(KnownColor.Window), Color.FromKnownColor(KnownColor.WindowText), 4);
            }
            switch (item.OrderDraft.Side)
            {
                case OrderSide.Buy:
                    if (!item.IsReady)
                    {
                        return OrderColorer.clCompletedBuy;
                    }
                    return OrderColorer.clWorkingBuy;
                case OrderSide.Sell:
                    if (!item.IsReady)
                    {
                        return OrderColorer.clCompletedSell;
                    }
                    return OrderColorer.clWorkingSell;
                default:
                    return Color.Empty;
            }
        }
    }
}
