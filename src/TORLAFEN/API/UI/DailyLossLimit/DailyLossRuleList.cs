using System.Collections.Generic;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.DailyLossLimit
{
    /// <summary>
    /// This class represents list and behavior of daily loss parameter.
    /// It's easier to use this class, than to use List<DailyLossRule>,
    /// because it has more convinient serialization.
    /// </summary>
    public class DailyLossRuleList : BaseExtList<DailyLossRule>
    {
        /// <summary>
        /// Construct a new list.
        /// </summary>
        public DailyLossRuleList()
            : base()
        {
        }
    }
}
