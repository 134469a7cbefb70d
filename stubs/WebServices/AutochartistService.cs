// Stand-in for the Autochartist service (UIGlobal.AutochartistServiceUrl): the chart patterns of
// WebServices.xml, completed or emerging as asked, at most MaxHits of them, as AutochartistAPI XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WebServices
{
	static class AutochartistService
	{
		static readonly XNamespace Ns = "http://schemas.datacontract.org/2004/07/AutochartistService";

		public static void Register(Dictionary<string, Func<XElement, XElement>> operations)
		{
			operations["GetAutochartistResponse"] = GetAutochartistResponse;
		}

		static XElement GetAutochartistResponse(XElement call)
		{
			XElement request = WebServer.Arg(call, "request");
			string status;
			string response = null;
			if (request == null)
			{
				status = "IncorrectRequest";
			}
			else if (!ServiceData.Current.IsAuthorized(WebServer.ArgString(request, "UserName"), WebServer.ArgString(request, "Password")))
			{
				status = "NotAuthorized";
			}
			else
			{
				XElement parameters = WebServer.Arg(request, "Parameters");
				int maxHits = parameters != null ? WebServer.ArgInt(parameters, "MaxHits", int.MaxValue) : int.MaxValue;
				string type = WebServer.ArgString(request, "RequestType");
				IEnumerable<XElement> patterns;
				switch (type)
				{
					case "CompletedPatterns":
						patterns = Patterns(1);
						break;
					case "EmergingPatterns":
						patterns = Patterns(0);
						break;
					default:
						// Trade ideas, Fibonacci and key levels: the data file holds none.
						patterns = Enumerable.Empty<XElement>();
						break;
				}
				status = "Done";
				response = new XElement("AutochartistAPI", patterns.Take(maxHits)).ToString(SaveOptions.DisableFormatting);
			}
			return WebServer.Response(call, new XElement(WebServer.Tempuri + "GetAutochartistResponseResult",
				new XElement(Ns + "Status", status),
				response != null ? new XElement(Ns + "Response", response) : null));
		}

		/// <summary>The patterns with that completed flag, best quality first, each as one ChartPatternResult.</summary>
		static IEnumerable<XElement> Patterns(int completed)
		{
			return ServiceData.Current.ChartPatterns
				.Where(p => (int)p.Attribute("completed") == completed)
				.OrderByDescending(p => (int?)p.Attribute("quality") ?? 0)
				.Select(p => new XElement("ChartPatternResult", p.Attributes().Select(a => new XElement(a.Name.LocalName, a.Value))));
		}
	}
}
