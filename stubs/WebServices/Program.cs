// Stand-in for the maker's web servers (the update manager, the SIP usage and error-report service,
// Autochartist, the performance analysis and the report page; the real ones can't be had here): one HTTP
// listener on 127.0.0.1 that answers their SOAP operations and the report page's form from WebServices.xml
// beside it and serves the installers in files/.
using System;
using System.Threading;

namespace WebServices
{
	static class Program
	{
		/// <summary>Arguments: the port (default 8090) and the data file.</summary>
		static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
			ServiceData.Load(args.Length > 1 ? args[1] : ServiceData.DefaultPath);
			WebServer server = WebServer.Start(port);
			Console.WriteLine("Web services stand-in listening on {0}", server.BaseUrl);
			Console.WriteLine("  updates:      {0}UpdateManager/UpdateManager.asmx (WebServerUrl {1})", server.BaseUrl, server.BaseUrl.TrimEnd('/'));
			Console.WriteLine("  SIP:          {0}SIP/SIPService.asmx", server.BaseUrl);
			Console.WriteLine("  Autochartist: {0}Autochartist/AutochartistService.svc", server.BaseUrl);
			Console.WriteLine("  performance:  {0}PerformanceAnalyze/PerformanceAnalyzeService.svc", server.BaseUrl);
			Console.WriteLine("  reports:      {0}Reports/Report.aspx", server.BaseUrl);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
