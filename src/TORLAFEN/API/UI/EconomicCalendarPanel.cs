/*
 * Business panel that shows a fixed web page through the embedded browser it inherits, grouped
 * under "Economic Calendar".
 */
using TORLAFEN.Strategies;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.UI.Actions;

namespace TORLAFEN.API.UI {
    [BusinessPanel("Economic Calendar",
                   MultipleMode = MultipleMode.Group)]
    public class EconomicCalendarPanel :InternalBrowserPanel {
        public EconomicCalendarPanel() {
            // The caption is taken from the panel's Category.
            Text = Category;
        }

        #region InnerBrowser implementation
        /// <summary>
        /// The base panel opens this single address in OnLoad.
        /// </summary>
        protected override string UrlToNavigate {
            get { return @"http://calendar.example/utilitypresentation/default.aspx?uid=YOUR_UID&Language=ENG"; }
        }
        #endregion

    }
}
