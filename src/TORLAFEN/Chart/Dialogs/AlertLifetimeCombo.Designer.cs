namespace TORLAFEN.Chart.Dialogs {
    internal class AlertLifetimeCombo : TORLAFEN.UI.Controls.EnumExtCombo<TORLAFEN.Chart.Alerts.AlertLifetime> {
        public AlertLifetimeCombo() {
        }
    }
}
