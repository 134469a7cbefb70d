/*
 * Pairs a TotalBalance filter with a level label so they can be passed as one value.
 */
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.DailyLossLimit
{
    public struct FilterDescription
    {
        public Filter<TotalBalance> Filter;
        public string Level;

        public FilterDescription(Filter<TotalBalance> filter, string level)
        {
            Filter = filter;
            Level = level;
        }
    }
}
