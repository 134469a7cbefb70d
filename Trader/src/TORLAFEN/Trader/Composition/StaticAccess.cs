/*
 * Exposes five services, handed in through the constructor, as static properties so code anywhere
 * can reach them by class name without having them passed along.
 */
using TORLAFEN.API.UI;
namespace TORLAFEN.Trader.Composition
{
    public class StaticAccess
    {
        /// <summary>
        /// Each new instance overwrites all five static values, and until the first instance is
        /// built every property reads null.
        /// </summary>
        public StaticAccess(IRollback rollback, ICheckPluginUpdate checkPluginUpdate, IInitializePlugins initializePlugins, ICreateNewsPanel createNewsPanel, ICreateFinancialNewsPanel createFinancialNewsPanel)
        {
            Rollback = rollback;
            CheckPluginUpdate = checkPluginUpdate;
            InitializePlugins = initializePlugins;
            CreateNewsPanel = createNewsPanel;
            CreateFinancialNewsPanel = createFinancialNewsPanel;
        }
        public static IRollback Rollback { get; private set; }
        public static ICheckPluginUpdate CheckPluginUpdate { get; private set; }        
        public static IInitializePlugins InitializePlugins { get; private set; }
        public static ICreateNewsPanel CreateNewsPanel { get; private set; }
        public static ICreateFinancialNewsPanel CreateFinancialNewsPanel { get; private set; }        
    }
}
