/*
 * Builds fresh instances of the plugins in one category, using the shared PanelPlugins list only
 * for their types. It initializes each instance with the global client and collects their actions
 * into a groupPlugins action group. Those actions are then placed on a ToolStrip or menu. A plugin
 * with one action gets a single item, and one with several gets a drop-down. Every placed item is
 * tagged with its plugin, so a later call can recognize, count and replace them. An optional
 * ContextUpdater delegate is invoked on each ActionList update, and the context it returns is
 * handed to every plugin.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.UI.Actions;

namespace TORLAFEN.API.UI.Plugins
{
    public class ToolStripPluginManager
    {
        public const string PluginActionGroup = "groupPlugins";
        private PluginCategory m_category;
        //List of plugins which give PluginCategory from argument of Constructor
        private List<IPlugin> m_foundPlugins = new List<IPlugin>();
        /// <summary>
        /// Context shared by every plugin of this manager. UpdateActions assigns this same object
        /// to each of them.
        /// </summary>
        private PluginContext m_context = new PluginContext();

        public ToolStripPluginManager(PluginCategory category)
        {
            m_category = category;
            foreach (IPlugin plugin in Plugins.FindPlugins(category))
            {
                try
                {
                    // Creates a new instance per manager, so each manager's plugins hold their own
                    // Context. A plugin whose creation or Initialize throws is silently left out.
                    IPlugin panelPlugin = (IPlugin)Activator.CreateInstance(plugin.GetType());
                    // No ViewManager is passed to plugins created here.
                    panelPlugin.Initialize(TORLAFENClient.Global, null);
                    m_foundPlugins.Add(panelPlugin);
                }
                catch
                {
                }
            }
        }

        public int Count
        {
            get
            {
                return m_foundPlugins.Count;
            }
        }

        public void ActivatePlugin(
            ToolStrip toolStrip,
            ActionList actionList,
            bool addSeparator,
            int index)
        {
            // Places the items without a context updater.
            this.ActivatePlugin(toolStrip, actionList, addSeparator, index, null);
        }

        /// <summary>
        /// Adds plugins to provided ToolStrip
        /// </summary>
        /// <param name="toolStrip">ToolStrip object which would hold plugins</param>
        /// <param name="actionList">ActionList object which would hold plugins</param>
        /// <param name="addSeparator">Indicates whether a ToolStrip separator should be added or not</param>
        /// <param name="index">Indicates the starting position where to add ToolStripButtons. If -1 provided, append the buttons.</param>
        public void ActivatePlugin(
            ToolStrip toolStrip,
            ActionList actionList,
            bool addSeparator,
            int index,
            ContextUpdater updateContext)
        {
            // With no plugins, neither the action group nor any strip item is added.
            if (m_foundPlugins.Count < 1)
            {
                return;
            }

            // Registers the actions and the updater, but only the first time for this ActionList.
            ActivatePlugin(actionList, updateContext);

            //check how many plugins are already added
            int buttonsCount = 0;
            // Counts top-level items tagged with a plugin. A drop-down counts once, so the total
            // equals the plugin count when the strip is already filled. For example, plugin A with
            // two actions and plugin B with one give a drop-down and a button, 2 items for 2
            // plugins, and the method returns early.
            foreach (ToolStripItem item in toolStrip.Items)
            {
                if (item.Tag is IPlugin)
                {
                    buttonsCount++;
                }
            }

            //No new plugins - get out
            if (buttonsCount == m_foundPlugins.Count)
            {
                return;
            }


            //Remove previously added plugins
            for (int i = toolStrip.Items.Count - 1; i >= 0; i--)
            {
                // The loop walks backwards so removing an item does not shift the indices still to
                // be visited, including drop-downs.
                if (toolStrip.Items[i].Tag is IPlugin)
                {
                    toolStrip.Items.RemoveAt(i);
                }
            }

            if (index == -1)
            {
                // An index of -1 means append. Both branches of the expression evaluate to
                // Items.Count.
                index = toolStrip.Items.Count == 0 ? 0 : toolStrip.Items.Count;
            }

            if (addSeparator)
            {
                // A separator is added only when none already precedes the insertion point, and
                // index moves past it so plugin items follow it.
                if (toolStrip.Items.Count == 0 || index == 0 || !(toolStrip.Items[index - 1] is ToolStripSeparator))
                {
                    toolStrip.Items.Insert(index++, new ToolStripSeparator());
                }
            }

            // Groups actions by the text of their plugin Tag, so two plugins with the same
            // ToString share one group.
            var grouped = new SortedDictionary<string, List<TORLAFEN.UI.Actions.Action>>();

            foreach (var action in GetActions())
            {
                List<TORLAFEN.UI.Actions.Action> actionGroup;
                // The Tag here is always the plugin, assigned in GetActions.
                if (!grouped.TryGetValue(action.Tag.ToString(), out actionGroup))
                {
                    actionGroup = new List<TORLAFEN.UI.Actions.Action>();
                    grouped[action.Tag.ToString()] = actionGroup;
                }

                actionGroup.Add(action);
            }

            foreach (var actionGroup in grouped)
            {
                ToolStripItemCollection items;

                if (actionGroup.Value.Count == 1)
                {
                    items = toolStrip.Items;
                }
                else
                {
                    var group = new ToolStripMenuItem(actionGroup.Key);
                    // Tagging the drop-down with the plugin lets the counting and removal above
                    // treat it as one plugin item.
                    group.Tag = actionGroup.Value[0].Tag;
                    items = group.DropDown.Items;
                    // Every group is inserted at the same index, so groups end up on the strip in
                    // reverse key order.
                    toolStrip.Items.Insert(index, group);
                }

                // Reversing first and then inserting each item at 0 of the drop-down restores the
                // original order. For example, [x, y] becomes [y, x], then y is inserted to give
                // [y], then x to give [x, y].
                actionGroup.Value.Reverse();

                foreach (TORLAFEN.UI.Actions.Action action in actionGroup.Value)
                {
                    ToolStripItem item;

                    // Menus get items with image and text, while toolbars get image-only buttons.
                    if (toolStrip is ContextMenuStrip || toolStrip is ToolStripDropDown)
                    {
                        item = new ToolStripMenuItem();
                        item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    }
                    else
                    {
                        item = new ToolStripButton();
                        item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    }

                    // The Tag marks the item as a plugin item for the next refresh.
                    item.Tag = action.Tag;
                    // A single-action group goes straight onto the strip at index, while actions
                    // of a drop-down go to its top.
                    items.Insert(items == toolStrip.Items ? index : 0, item);
                    // The item is linked to the action by its Name.
                    actionList.SetAction(item, action.Name);
                }
            }
        }

        private void ActivatePlugin(ActionList actionList, ContextUpdater updateContext)
        {
            ActionGroup pluginActionGroup = null;
            // If the group is already present, the method returns, so actions and the Update
            // handler are never registered twice on one ActionList.
            foreach (ActionGroup actionGroup in actionList.ActionGroups)
            {
                if (actionGroup.Name == PluginActionGroup)
                {
                    return;
                }
            }

            pluginActionGroup = new ActionGroup();
            pluginActionGroup.Name = PluginActionGroup;
            pluginActionGroup.Text = "Plugins";
            actionList.ActionGroups.Add(pluginActionGroup);
            // GetActions asks every plugin for its actions again. The strip items created in the
            // public overload link to them by name.
            foreach (TORLAFEN.UI.Actions.Action action in GetActions())
            {
                pluginActionGroup.Actions.Add(action);
            }

            // On every ActionList update, the delegate is called and its result replaces m_context
            // for all plugins of this manager.
            if (updateContext != null)
                actionList.Update += (sender, e) => UpdateContext(updateContext());
        }

        /// <summary>
        /// A plugin returning null contributes nothing. Each action's Tag is overwritten with the
        /// plugin that produced it.
        /// </summary>
        private List<TORLAFEN.UI.Actions.Action> GetActions()
        {
            List<TORLAFEN.UI.Actions.Action> actions = new List<TORLAFEN.UI.Actions.Action>();
            foreach (IPlugin plugin in m_foundPlugins)
            {
                IEnumerable<TORLAFEN.UI.Actions.Action> pluginActions = plugin.GetActions(m_category);
                if (pluginActions != null)
                {
                    foreach (TORLAFEN.UI.Actions.Action pluginAction in pluginActions)
                    {
                        // Here we assign the plugin itself as the Tag
                        pluginAction.Tag = plugin;
                        actions.Add(pluginAction);
                    }
                }
            }
            return actions;
        }

        private void UpdateContext(PluginContext context)
        {
            m_context = context;
            UpdateActions();
        }

        private void UpdateContext(Contract contract)
        {
            m_context.Contract = contract;
            UpdateActions();
        }

        /// <summary>
        /// Every plugin receives the same context object, so a later change to it is seen by all of
        /// them.
        /// </summary>
        private void UpdateActions()
        {
            foreach (IPlugin plugin in m_foundPlugins)
            {
                plugin.Context = m_context;
            }
        }

        /// <summary>
        /// Registers the category's actions and context updater on an ActionList without placing
        /// any ToolStrip items.
        /// </summary>
        public static void ActivatePlugin(PluginCategory pluginCategory, ActionList actionList, ContextUpdater updateContext)
        {
            new ToolStripPluginManager(pluginCategory).ActivatePlugin(actionList, updateContext);
        }

        /// <summary>
        /// Called on each ActionList update to supply the context handed to the plugins.
        /// </summary>
        public delegate PluginContext ContextUpdater();
    }
}
