/*
 * Lists the open DOM panels from the view manager and checks whether a header name is already
 * taken.
 */
using System.Collections.Generic; 

using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI {

    public class DOMPanels {

        public static IEnumerable<DOMPanel> GetDOMPanels() {
            foreach (DOMPanel panel in ViewManager.Manager.GetPanels<DOMPanel>())
                yield return panel;
        }

        public static bool IsAlreadyExists(string name, DOMPanel current = null, bool showAlert = true) {
            // Copies the panels to a list first; the match ignores case, skips the panel being
            // renamed, and the alert is optional.
            foreach (var panel in new List<DOMPanel>(GetDOMPanels())) {
                if (panel != current && string.Equals(panel.HeaderText, name, System.StringComparison.OrdinalIgnoreCase)) {
                    if (showAlert)
                        MessageDialog.AlertLocalized(OwnerStyle.Alert, "DOM panel with the same name already exists.");
                    return true;
                }
            }
            return false;
        }

    }

}
