/*
 * Route picker for a contract. UpdateRoutes rebuilds the items as "Smart", then a splitter and
 * every global Route whose ContractKinds include the contract's kind, and selects "Smart". With no
 * contract, or in a pre-open or post-close session, only "Smart" is listed and the control is
 * disabled. SelectedValue yields the chosen Route, or null while "Smart" is selected.
 */
using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.UI.Controls;
using Strings=TORLAFEN.API.Strings;

namespace TORLAFEN.API.UI.Controls
{
	public class RoutesCombo : SplitterCombo
	{
        private string _smart = "Smart";
		public RoutesCombo()
		{
		}

        public void UpdateRoutes(Contract contract, TORLAFEN.Data.TradingSession tradingSession)
        {
            Items.Clear();

            Items.Add(_smart);
            
            if (contract == null || tradingSession == TORLAFEN.Data.TradingSession.PRE_OPEN || tradingSession == TORLAFEN.Data.TradingSession.POST_CLOSE)
            {
                Enabled = false;                
                return;
            }

            Enabled = true;

            var kind = contract.BaseContract.ContractKind;
            var list = new List<Route>();
            foreach (Route r in TORLAFENClient.Global.Routes)
                if (r.ContractKinds.Contains(kind))
                    list.Add(r);

            // The splitter is added only when at least one route matches, so "Smart" alone has no
            // separator.
            if (list.Count > 0)
                Items.Add(Splitter);

            foreach (Route r in list)
                Items.Add(r);

            SelectedItem = _smart; 
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            // Choosing the splitter resets the selection to "Smart". Only a Route or "Smart"
            // raises the base event.
            if (!(SelectedItem is Route) && !_smart.Equals(SelectedItem))  
                SelectedItem = _smart; 
            else 
                base.OnSelectedIndexChanged(e);
        }

        public Route SelectedValue
        {
            get { return SelectedItem as Route; }
            set { SelectedItem = value; }
        }
    }
}
