using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
using BRIRETO.CommLib;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.Trader
{
    public static class Program
    {
        /// <summary>
        /// The start in the order the program's classes need it: the labeling first (the starter
        /// and MainForm read it), then the folders and the plugin registry names, then the
        /// composed services (MainForm reads StaticAccess), and last the starter that checks
        /// updates and runs MainForm.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            IContainer container = Compose();
            // A workspace file given on the command line is the one the start opens.
            var parameters = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
                parameters[i.ToString()] = args[i];
            UIGlobal.StartupWorkspace = WorkspaceHandlers.Instance.ReadWorkspace(parameters);
            container.Get<Starter>().Run<MainForm, ErrorAlertHandler>(true);
        }

        /// <summary>
        /// All the start does before the starter runs MainForm.
        /// </summary>
        public static IContainer Compose()
        {
            TraderLabeling labeling = Config.Instance.Labeling;
            Global.Labeling = labeling;
            FolderInfo.InitializeProfileFolders(labeling.ShortAppTitle, TraderLabeling.ApplicationShortType, labeling.CompanyName);
            Plugins.ApplicationShortType = TraderLabeling.ApplicationShortType;
            Plugins.ApplicationName = labeling.ShortAppTitle;
            Plugins.ClientTypeId = labeling.ClientTypeID;

            // The trading server and the web services are found where the application's
            // configuration file says.
            LoginSettings._ServerHost = ConfigurationManager.AppSettings["serverHost"] ?? LoginSettings._ServerHost;
            LoginSettings._WebServerUrl = ConfigurationManager.AppSettings["webServerUrl"] ?? LoginSettings._WebServerUrl;
            UIGlobal.DataFeedEntitlementsUrl = ConfigurationManager.AppSettings["dataFeedEntitlementsUrl"];

            IContainer container = new CompositionRoot().Compose();
            container.Get<IUpdateLastGoodVersion>().Update();
            return container;
        }
    }
}
