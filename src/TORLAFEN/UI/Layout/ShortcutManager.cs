using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TORLAFEN.UI.Actions;
using System.Windows.Forms;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.UI.Layout
{
    /// <summary>
    /// Manages keyboard shortcuts within the application
    /// </summary>
    public class ShortcutManager
    {
        public static ShortcutManager Instance { get { return Singleton<ShortcutManager>.Instance; } }

        #region Registering/Reading Actions

        /// <summary>
        /// A form's own actions (not a panel's) get their stored shortcuts now and after every load
        /// of the settings.
        /// </summary>
        public void RegisterActionList(string name, ActionList actionList)
        {
            _actionLists[name] = actionList;
            ReadShortcuts(name, actionList);
		}

		private readonly Dictionary<string, ActionList> _actionLists = new Dictionary<string, ActionList>();

		private void AfterLoad()
		{
			foreach (KeyValuePair<string, ActionList> pair in _actionLists)
				ReadShortcuts(pair.Key, pair.Value);
			ViewManager.Manager.UpdateShortcuts();
		}

		/// <summary>
		/// Lets the user edit the shortcuts of a registered form's actions.
		/// </summary>
		public void EditShortcuts(string name, ActionList actionList, IWin32Window owner)
		{
			ShortcutManagerForm.Execute(name, actionList, owner);
		}

        private readonly Dictionary<string, ActionData> _defaults = new Dictionary<string, ActionData>();

        /// <summary>
        /// Applies the stored shortcuts for the given panel to its actions, remembering
        /// each action's current shortcut as its default. If nothing is stored for the
        /// panel, the existing shortcuts are kept.
        /// </summary>
        /// <param name="PanelName">The name of the panel</param>
        /// <param name="ActionList">The ActionList containing Actions to store shortcuts within</param>
        public void ReadShortcuts(string PanelName, ActionList ActionList)
        {
            // Defaults are recorded for every panel, including panels with no stored entry.
            PanelShortcuts ps = Find(PanelName);
            foreach (Action action in ActionList.Actions)
                StoreDefault(PanelName, action);
            if (ps != null)
            {
                foreach (Action action in ActionList.Actions)
                {
			// The default is captured before the stored shortcut overwrites it; later reads never
			// replace the first recorded value.
			StoreDefault(PanelName, action);

			ShortcutItem si = ps.Find(action);
                    if (si != null)
                    {
                        action.Shortcut = si.Shortcut;
                        action.IsLocal = si.IsLocal;
                    }
                }
            }
        }

        private void StoreDefault(string panelName, Action action)
        {
            string key = GetDefaultValueKey(panelName, action);
            if (!_defaults.ContainsKey (key))
            {
                _defaults.Add (key, new ActionData(action));
            }
        }
        
        private static string GetDefaultValueKey (string panelName, Action action)
        {
            // Keys combine panel and action name with a dot, e.g. panel "Main" and action "Save"
            // give "Main.Save".
            return panelName + '.' + action.Name;
        }

        public ActionData GetDefaultShortcut(string panelName, Action action)
        {
            string key = GetDefaultValueKey (panelName, action);
            if (_defaults.ContainsKey (key))
            {
                return _defaults[GetDefaultValueKey (panelName, action)];
            }
            else
            {
                // Without a recorded default, the action's present shortcut is returned as its
                // default.
                return new ActionData(action);
            }
        }
	
        #endregion

		#region Data

		/// <summary>
		/// The database shortcut list
		/// </summary>
		[XmlSerializable]
		public List<PanelShortcuts> List = new List<PanelShortcuts>();
        /// <summary>
        /// Value snapshot of an action's shortcut and local flag, so later changes to the action do
        /// not alter a stored default.
        /// </summary>
        public struct ActionData
        {
            public Keys Shortcut; public bool IsLocal;
            public ActionData(Action action)
            {
                Shortcut = action.Shortcut;
                IsLocal = action.IsLocal;
            }
        }

		#endregion

		#region Management

		/// <summary>
		/// Retrieves the shortcut document for a given panel name
		/// </summary>
		/// <param name="PanelName">The name of the panel to find</param>
		/// <returns>The shortcuts for the given panel</returns>
		public PanelShortcuts Find (string PanelName)
		{
			// Returns the first entry whose panel name matches exactly, or null when none does.
			return List.Find (delegate (PanelShortcuts ps) { return ps.Panel == PanelName; });
		}

		#endregion
	}
}
