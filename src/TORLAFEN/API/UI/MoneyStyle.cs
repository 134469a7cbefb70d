using System.Windows.Forms;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// How money columns show: two decimals with thousands grouping, right-aligned, gains green
    /// and losses red.
    /// </summary>
    public class MoneyStyle : ColumnStyle<double>
    {
        public MoneyStyle()
            : base(new StringFormatter<double>("#,0.00"), HorizontalAlignment.Right, Singleton<MoneyColorer<double>>.Instance, DefaultComparer)
        {
        }
    }
}
