// Stand-in for the maker's web servers: the HTTP side. POSTs are SOAP 1.1 calls, dispatched by the
// operation's element name, but for the report page's form (ReportPage.cs); GET /files/<name> downloads
// an installer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace WebServices
{
	public class WebServer
	{
		public static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		public static readonly XNamespace Tempuri = "http://tempuri.org/";

		readonly HttpListener m_listener;
		readonly Dictionary<string, Func<XElement, XElement>> m_operations = new Dictionary<string, Func<XElement, XElement>>();

		public int Port { get; private set; }

		/// <summary>The address to give the program as its WebServerUrl, ending with a slash.</summary>
		public string BaseUrl
		{
			get { return "http://127.0.0.1:" + Port + "/"; }
		}

		WebServer(int port)
		{
			Port = port;
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(BaseUrl);
			UpdateService.Register(m_operations);
			SipService.Register(m_operations);
			AutochartistService.Register(m_operations);
			PerformanceService.Register(m_operations);
		}

		/// <summary>Starts listening on 127.0.0.1; port 0 takes a free one.</summary>
		public static WebServer Start(int port)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			var server = new WebServer(port);
			server.m_listener.Start();
			ServiceData.BaseUrl = server.BaseUrl;
			new Thread(server.Run) { IsBackground = true, Name = "WebServices" }.Start();
			return server;
		}

		public void Stop()
		{
			m_listener.Close();
		}

		void Run()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = m_listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(context));
			}
		}

		void Handle(HttpListenerContext context)
		{
			try
			{
				if (context.Request.HttpMethod == "GET")
					ServeFile(context);
				else if (context.Request.Url.AbsolutePath.EndsWith(ReportPage.Path, StringComparison.OrdinalIgnoreCase))
					ReportPage.Serve(context);
				else
					ServeSoap(context);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Error: {0}", ex);
			}
			finally
			{
				context.Response.Close();
			}
		}

		void ServeFile(HttpListenerContext context)
		{
			string name = Path.GetFileName(context.Request.Url.AbsolutePath);
			string path = Path.Combine(ServiceData.Current.FilesFolder, name);
			if (!context.Request.Url.AbsolutePath.StartsWith("/files/") || !File.Exists(path))
			{
				context.Response.StatusCode = 404;
				return;
			}
			byte[] bytes = File.ReadAllBytes(path);
			context.Response.ContentType = "application/octet-stream";
			context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + name + "\"");
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		void ServeSoap(HttpListenerContext context)
		{
			XElement body;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				body = XDocument.Load(reader).Root.Element(Soap + "Body");
			XElement call = body != null ? body.FirstNode as XElement : null;
			XElement result;
			Func<XElement, XElement> operation;
			if (call == null || !m_operations.TryGetValue(call.Name.LocalName, out operation))
			{
				result = Fault("soap:Client", "Unknown operation " + (call != null ? call.Name.LocalName : "(none)"));
				context.Response.StatusCode = 500;
			}
			else
			{
				try
				{
					result = operation(call);
				}
				catch (Exception ex)
				{
					result = Fault("soap:Server", ex.Message);
					context.Response.StatusCode = 500;
				}
			}
			var envelope = new XElement(Soap + "Envelope",
				new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName),
				new XElement(Soap + "Body", result));
			byte[] bytes = new UTF8Encoding(false).GetBytes(new XDeclaration("1.0", "utf-8", null) + envelope.ToString(SaveOptions.DisableFormatting));
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		static XElement Fault(string code, string message)
		{
			return new XElement(Soap + "Fault",
				new XElement("faultcode", code),
				new XElement("faultstring", message));
		}

		/// <summary>An operation's response element, in the tempuri namespace, holding its result.</summary>
		public static XElement Response(XElement call, params object[] result)
		{
			return new XElement(Tempuri + (call.Name.LocalName + "Response"), result);
		}

		/// <summary>A child of the call, found by local name whatever its namespace.</summary>
		public static XElement Arg(XElement parent, string name)
		{
			foreach (XElement e in parent.Elements())
				if (e.Name.LocalName == name)
					return e;
			return null;
		}

		public static string ArgString(XElement parent, string name)
		{
			XElement e = Arg(parent, name);
			return e != null ? e.Value : null;
		}

		public static int ArgInt(XElement parent, string name, int defaultValue = 0)
		{
			string s = ArgString(parent, name);
			return string.IsNullOrEmpty(s) ? defaultValue : int.Parse(s);
		}
	}
}
