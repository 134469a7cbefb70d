/*
 * Combo box of clearing houses that sets m_Anywhere and passes no formatter, backed by a list that
 * loads TORLAFENClient.Global.ClearingHouses when a global client exists; the parameterless list
 * constructor uses NoFilter.
 */
using BRIRETO.Filtering.Filters;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls
{
    public class ClearingHouseCombo : ExtListCombo<ClearingHouse, ClearingHouseExtList>
    {
        public ClearingHouseCombo() { m_Anywhere = true; }
    }

    public class ClearingHouseExtList : ExtList<ClearingHouse>
    {
        public ClearingHouseExtList()
            : this(NoFilter)
        {}

        public ClearingHouseExtList(Filter<ClearingHouse> filter)
            : base(filter)
        {
            if (TORLAFENClient.Global != null)
                Load(TORLAFENClient.Global.ClearingHouses);
        }
    }
}
