/*
 * Renders doubles as dollar text, for example 1234.5 as $1,234.50.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    public class MoneyFormatter : Formatter<double>
    {
        public override string Format(double item)
        {
            return item.ToString("$#,0.00");
        }
    }
}
