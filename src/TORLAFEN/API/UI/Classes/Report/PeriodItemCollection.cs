/*
 * Builds the list of period choices offered for a given PeriodType and remembers that type so it
 * can name the default choice.
 */
using System.Collections.Generic;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Classes.Report
{
    public class PeriodItemCollection : List<PeriodItem>
    {
        private PeriodType PeriodType { get; set; }
     
        public PeriodItemCollection(PeriodType periodType)
        {
            PeriodType = periodType;

            // The Daily and Monthly lists end with Custom, while Yearly offers only this year and
            // last year. Any other PeriodType leaves the list empty.
            if (periodType == PeriodType.Daily)
            {
                Add(new PeriodItem(PeriodItemType.LastTradeDate));
                Add(new PeriodItem(PeriodItemType.Thisweek));
                Add(new PeriodItem(PeriodItemType.Lastweek));
                Add(new PeriodItem(PeriodItemType.Thismonth));
                Add(new PeriodItem(PeriodItemType.Lastmonth));
                Add(new PeriodItem(PeriodItemType.Custom));
            }
            else if (periodType == PeriodType.Monthly)
            {
                Add(new PeriodItem(PeriodItemType.Lastmonth));
                Add(new PeriodItem(PeriodItemType.Last3months));
                Add(new PeriodItem(PeriodItemType.Thisyear));
                Add(new PeriodItem(PeriodItemType.Lastyear));
                Add(new PeriodItem(PeriodItemType.Custom));
            }
            else if (periodType == PeriodType.Yearly)
            {
                Add(new PeriodItem(PeriodItemType.Thisyear));
                Add(new PeriodItem(PeriodItemType.Lastyear));
            }
        }

        /// <summary>
        /// Daily defaults to LastTradeDate and Yearly to Lastyear. Every other type defaults to
        /// Lastmonth, even one whose list was left empty.
        /// </summary>
        public PeriodItemType GetDefaultPeriodItemType()
        {
            if (PeriodType == PeriodType.Daily)
                return PeriodItemType.LastTradeDate;
            return PeriodType == PeriodType.Yearly ? PeriodItemType.Lastyear : PeriodItemType.Lastmonth;
        }
    }
}
