using System;
using System.Collections.Generic;
using System.Drawing;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// Colours a position row by its net volume: long green, short red, flat grey.
    /// </summary>
    public class PositionWrapperNetColorer : Colorer<IPositionWrapper>
    {
        public override Color Get(IPositionWrapper item)
        {
            if (item == null)
                return Color.Empty;
            int net = item.Net.Volume;
            if (net > 0) return Color.Green;
            if (net < 0) return Color.Red;
            return SystemColors.GrayText;
        }
    }

    /// <summary>
    /// Orders detailed positions by contract, then account, then the time they were opened (the
    /// order of their fills).
    /// </summary>
    public class DetailPositionComparer : IComparer<IPositionWrapper>
    {
        public int Compare(IPositionWrapper x, IPositionWrapper y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return 1;
            if (y == null) return -1;
            int result = Singleton<ContractComparer>.Instance.Compare(x.Contract, y.Contract);
            if (result == 0)
                result = x.Account.CompareTo(y.Account);
            if (result == 0)
                result = x.Date.CompareTo(y.Date);
            return result;
        }
    }

    /// <summary>
    /// Shows a fraction as a percentage: 0.25 as "25.00%".
    /// </summary>
    public class PercentFormatter : Formatter<double>
    {
        public override string Format(double item)
        {
            return item.ToString("0.00%");
        }
    }

    /// <summary>
    /// Shows a time span in whole days: "12 days".
    /// </summary>
    public class DaysTimespanFormatter : Formatter<TimeSpan>
    {
        public override string Format(TimeSpan item)
        {
            int days = (int)Math.Round(item.TotalDays);
            return days == 1 ? TORLAFEN.UI.Resources.Localize("1 day") : TORLAFEN.UI.Resources.Localize("{0} days", days);
        }
    }
}
