/*
 * Declares a QuickViewPanel specialized for QuoteListView; its only member is an empty
 * parameterless constructor, so all behavior comes from the generic base.
 */
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.API.UI.Views;

namespace TORLAFEN.API.UI
{
    public class qvQuoteListPanel : QuickViewPanel<QuoteListView>
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public qvQuoteListPanel() : base()
        {

        }
        #endregion
    }
}
