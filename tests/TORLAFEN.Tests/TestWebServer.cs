using TORLAFEN.API.UI;
using TORLAFEN.UI;
using WebServices;

namespace TORLAFEN.Tests
{
    /// <summary>
    /// Starts the web services' stand-in in this process on a free loopback port (once) and points
    /// the program's settings at it.
    /// </summary>
    public static class TestWebServer
    {
        static readonly object s_lock = new object();
        static WebServer s_server;

        /// <summary>The stand-in's address without the closing slash, as WebServerUrl takes it.</summary>
        public static string Url
        {
            get
            {
                lock (s_lock)
                {
                    if (s_server == null)
                    {
                        ServiceData.Load(ServiceData.DefaultPath);
                        s_server = WebServer.Start(0);
                    }
                    string url = s_server.BaseUrl.TrimEnd('/');
                    LoginSettings._WebServerUrl = url;
                    UIGlobal.SIPUrl = url + "/SIP/SIPService.asmx";
                    UIGlobal.AutochartistServiceUrl = url + "/Autochartist/AutochartistService.svc";
                    UIGlobal.PerformanceAnalyzeServiceUrl = url + "/PerformanceAnalyze/PerformanceAnalyzeService.svc";
                    if (Global.Labeling == null)
                        Global.Labeling = new TORLAFEN.API.UI.LabelingConfig { AppTitle = "Trader", ShortAppTitle = "Trader", BrandID = 0 };
                    // The program's client type, as TraderLabeling sets it.
                    Global.Labeling.ClientTypeID = 0;
                    return url;
                }
            }
        }
    }
}
