/*
 * Static helpers over the open watch-list panels: listing them from the view manager, checking for
 * a duplicate header name, and adding a contract to a panel. AddQuote builds, through reflection,
 * a generic call for the configured PanelType, or QuoteListPanel when none is set, so that panels
 * of that type are found or created. LastActivePanel is read only when no form is given.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI {
	public class QuoteListPanels {
		public static QuoteListPanel LastActivePanel;
		public static Type PanelType;

		/// <summary>
		/// Built on the first AddQuote call; setting PanelType after that has no effect on it.
		/// </summary>
		static MethodInfo _addQuoteMethodInfo;

		public static IEnumerable<QuoteListPanel> GetQuoteListPanels() {
			foreach(var panel in ViewManager.Manager.GetPanels()) {
				var quotePanel = panel as QuoteListPanel;
				if(quotePanel != null) {
					yield return quotePanel;
				}
			}
		}

		/// <summary>
		/// Names compare case-insensitively and the panel passed as current is skipped, so a panel
		/// keeping its own name does not count. The alert's owner is current's form, or none when
		/// current is null.
		/// </summary>
		public static bool IsAlreadyExists(string name, QuoteListPanel current = null, bool showAlert = true) {
			var list = new List<QuoteListPanel>(GetQuoteListPanels());
			foreach(var panel in list) {
				if(panel == current) continue;
				if(string.Equals(panel.HeaderText, name, StringComparison.OrdinalIgnoreCase)) {
					if(showAlert)
						MessageDialog.AlertLocalized(current?.FindForm(), "Watch list with the same name already exists.");
					return true;
				}
			}
			return false;
		}

		public static void AddQuote(DockForm frm, Contract contract) {
			if(_addQuoteMethodInfo == null) {
				var panelType = PanelType ?? typeof(QuoteListPanel);
				_addQuoteMethodInfo = typeof(QuoteListPanels).GetMethod("AddQuoteTyped", BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(panelType);
			}

			_addQuoteMethodInfo.Invoke(null, new object[] { frm, contract });
		}

		/// <summary>
		/// Looks for a panel of type T whose form is frm; when frm is null, this matches a panel
		/// that is not hosted in any form. Failing that, a new panel is docked into frm, or,
		/// without a form, the last active panel is reused if it is a T, else the view manager
		/// activates one. A null contract does nothing.
		/// </summary>
		private static void AddQuoteTyped<T>(DockForm frm, Contract contract) where T : QuoteListPanel, new() {
			if(contract == null) { return; }

			var activePanel = default(T);
			foreach(var panel in ViewManager.Manager.GetPanels<T>()) {
				if(panel.FindForm() == frm) {
					activePanel = panel;
					break;
				}
			}

			if(activePanel == null) {
				if(frm != null) {
					activePanel = new T();
					ViewManager.Manager.ActivateIn(frm.Contained, activePanel, true, true, 0.5);
					activePanel.DockContainer.ForcelyShowCloseBox = true;
				}
				else {
					var temp = LastActivePanel as T;
					if(temp != null) {
						ViewManager.Manager.Activate(temp, false);
						activePanel = temp;
					}
					else {
						activePanel = ViewManager.Manager.Activate<T>();
					}
				}
			}
			else {
				ViewManager.Manager.Activate(activePanel, false);
			}

			activePanel.InsertContract(contract, true);
		}
	}
}
