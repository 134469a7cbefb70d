namespace TORLAFEN.API.UI.Views {
    /// <summary>List of alert presentation details</summary>
    public class AlertPresentationList : TORLAFEN.UI.View.ExtList<TORLAFEN.API.UI.Alerts.AlertPresentationDetail> {

        /// <summary>Constructor</summary>
        public AlertPresentationList() {
        }
    }
}
