// Client proxy of the SIP service (usage analytics and error reports, UIGlobal.SIPUrl), in the form
// wsdl.exe generates: only the operations and data types SIPListener and ErrorReportSendingDialog
// call. The delegates of its events stand in APIUI.cs.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI.SIPServiceClient
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "SIPServiceSoap", Namespace = "http://tempuri.org/")]
	public partial class SIPService : SoapHttpClientProtocol
	{
		private System.Threading.SendOrPostCallback PostErrorDataOperationCompleted;

		/// <remarks/>
		public SIPService()
		{
			Url = TORLAFEN.UI.UIGlobal.SIPUrl ?? LoginSettings._WebServerUrl + "/SIP/SIPService.asmx";
		}

		/// <remarks/>
		public event PostErrorDataCompletedEventHandler PostErrorDataCompleted;

		/// <remarks/>
		[SoapDocumentMethod("http://tempuri.org/PostActivityData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void PostActivityData(ActivityEventData eventData)
		{
			Invoke("PostActivityData", new object[] { eventData });
		}

		/// <remarks/>
		[SoapDocumentMethod("http://tempuri.org/PostErrorData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void PostErrorData(ErrorData errorData)
		{
			Invoke("PostErrorData", new object[] { errorData });
		}

		/// <remarks/>
		public void PostErrorDataAsync(ErrorData errorData)
		{
			PostErrorDataAsync(errorData, null);
		}

		/// <remarks/>
		public void PostErrorDataAsync(ErrorData errorData, object userState)
		{
			if (PostErrorDataOperationCompleted == null)
			{
				PostErrorDataOperationCompleted = OnPostErrorDataOperationCompleted;
			}
			InvokeAsync("PostErrorData", new object[] { errorData }, PostErrorDataOperationCompleted, userState);
		}

		private void OnPostErrorDataOperationCompleted(object arg)
		{
			if (PostErrorDataCompleted != null)
			{
				InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
				PostErrorDataCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		[SoapDocumentMethod("http://tempuri.org/GetActivityMonitorParameters", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public ActivityMonitorParameters GetActivityMonitorParameters(string userName)
		{
			object[] results = Invoke("GetActivityMonitorParameters", new object[] { userName });
			return (ActivityMonitorParameters)results[0];
		}

		/// <remarks/>
		public new void CancelAsync(object userState)
		{
			base.CancelAsync(userState);
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[XmlType(Namespace = "http://tempuri.org/")]
	public enum ActivityType
	{
		/// <remarks/>
		ActionClicked,

		/// <remarks/>
		PanelOpened,

		/// <remarks/>
		DialogOpened,
	}

	/// <summary>One user action or opened window, as SIPListener reports it.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://tempuri.org/")]
	public partial class ActivityEventData
	{
		/// <remarks/>
		public ActivityType ActivityType { get; set; }

		/// <remarks/>
		public DateTime Timestamp { get; set; }

		/// <remarks/>
		public string SessionID { get; set; }

		/// <remarks/>
		public string Sender { get; set; }

		/// <remarks/>
		public string AppTitle { get; set; }

		/// <remarks/>
		public string AppVersion { get; set; }

		/// <remarks/>
		public string Environment { get; set; }

		/// <remarks/>
		public string WindowTitle { get; set; }

		/// <remarks/>
		public string WindowType { get; set; }

		/// <remarks/>
		public string WindowOwnerTitle { get; set; }

		/// <remarks/>
		public string WindowOwnerType { get; set; }

		/// <remarks/>
		public string ActionName { get; set; }

		/// <remarks/>
		public string ActionTitle { get; set; }

		/// <remarks/>
		public string ControlType { get; set; }

		/// <remarks/>
		public string PanelType { get; set; }

		/// <remarks/>
		public string Shortcut { get; set; }
	}

	/// <summary>How the service wants activity reported for a user.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://tempuri.org/")]
	public partial class ActivityMonitorParameters
	{
		/// <remarks/>
		public bool Enabled { get; set; }

		/// <remarks/>
		public bool Anonymous { get; set; }

		/// <remarks/>
		public int ActionThrottlingInterval { get; set; }

		/// <remarks/>
		public int MaxEventsPerSession { get; set; }
	}

	/// <summary>An error report: the error text, who sends it, and the gzipped configuration.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://tempuri.org/")]
	public partial class ErrorData
	{
		/// <remarks/>
		public string Sender { get; set; }

		/// <remarks/>
		public string ErrorDescription { get; set; }

		/// <remarks/>
		[XmlElement(DataType = "base64Binary")]
		public byte[] XmlConfig { get; set; }
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class GetActivityMonitorParametersCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal GetActivityMonitorParametersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public ActivityMonitorParameters Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return (ActivityMonitorParameters)results[0];
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class DailySummaryReportFormattedCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal DailySummaryReportFormattedCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public string Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return (string)results[0];
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class DailySummaryReportCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal DailySummaryReportCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public string Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return (string)results[0];
			}
		}
	}
}
