// Stand-in for the maker's SIP service (UIGlobal.SIPUrl): keeps the activity events and error reports
// the program posts, and tells it how to monitor activity (WebServices.xml's activityMonitor).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml.Linq;

namespace WebServices
{
	static class SipService
	{
		static readonly XNamespace Ns = WebServer.Tempuri;

		public static void Register(Dictionary<string, Func<XElement, XElement>> operations)
		{
			operations["PostActivityData"] = PostActivityData;
			operations["PostErrorData"] = PostErrorData;
			operations["GetActivityMonitorParameters"] = GetActivityMonitorParameters;
		}

		static XElement PostActivityData(XElement call)
		{
			XElement eventData = WebServer.Arg(call, "eventData");
			if (eventData == null)
				throw new ArgumentException("eventData is missing");
			ServiceData.Current.AddActivity(new XElement(eventData));
			return WebServer.Response(call);
		}

		static XElement PostErrorData(XElement call)
		{
			XElement errorData = WebServer.Arg(call, "errorData");
			if (errorData == null)
				throw new ArgumentException("errorData is missing");
			string config = WebServer.ArgString(errorData, "XmlConfig");
			ServiceData.Current.AddErrorReport(new ErrorReport
			{
				Sender = WebServer.ArgString(errorData, "Sender"),
				Description = WebServer.ArgString(errorData, "ErrorDescription"),
				Configuration = string.IsNullOrEmpty(config) ? null : Unzip(Convert.FromBase64String(config)),
				Received = DateTime.UtcNow
			});
			return WebServer.Response(call);
		}

		/// <summary>The parameters of WebServices.xml; a user the service doesn't know isn't monitored.</summary>
		static XElement GetActivityMonitorParameters(XElement call)
		{
			XElement p = ServiceData.Current.ActivityMonitor;
			bool known = ServiceData.Current.Users.ContainsKey(WebServer.ArgString(call, "userName") ?? "");
			return WebServer.Response(call, new XElement(Ns + "GetActivityMonitorParametersResult",
				new XElement(Ns + "Enabled", known && p != null && (bool)p.Attribute("enabled")),
				new XElement(Ns + "Anonymous", p != null && (bool)p.Attribute("anonymous")),
				new XElement(Ns + "ActionThrottlingInterval", p != null ? (int)p.Attribute("throttle") : 0),
				new XElement(Ns + "MaxEventsPerSession", p != null ? (int)p.Attribute("maxEvents") : 0)));
		}

		static string Unzip(byte[] zipped)
		{
			using (var source = new GZipStream(new MemoryStream(zipped), CompressionMode.Decompress))
			using (var reader = new StreamReader(source, Encoding.Default))
				return reader.ReadToEnd();
		}
	}
}
