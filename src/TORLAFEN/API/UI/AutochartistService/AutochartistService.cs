// Client proxy of the Autochartist service (chart patterns and trade ideas, UIGlobal.AutochartistServiceUrl),
// in the form wsdl.exe generates: only the operation and data types AutochartistPanel calls. Its
// enums and the delegate of its event stand in APIUI.cs.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI.AutochartistService
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "BasicHttpBinding_IAutochartistService", Namespace = "http://tempuri.org/")]
	public partial class AutochartistService : SoapHttpClientProtocol
	{
		private System.Threading.SendOrPostCallback GetAutochartistResponseOperationCompleted;

		/// <remarks/>
		public AutochartistService()
		{
			Url = TORLAFEN.UI.UIGlobal.AutochartistServiceUrl ?? LoginSettings._WebServerUrl + "/Autochartist/AutochartistService.svc";
		}

		/// <remarks/>
		public event GetAutochartistResponseCompletedEventHandler GetAutochartistResponseCompleted;

		/// <remarks/>
		[SoapDocumentMethod("http://tempuri.org/IAutochartistService/GetAutochartistResponse", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement(IsNullable = true)]
		public AutochartistResponse GetAutochartistResponse([XmlElement(IsNullable = true)] AutochartistRequest request)
		{
			object[] results = Invoke("GetAutochartistResponse", new object[] { request });
			return (AutochartistResponse)results[0];
		}

		/// <remarks/>
		public void GetAutochartistResponseAsync(AutochartistRequest request)
		{
			GetAutochartistResponseAsync(request, null);
		}

		/// <remarks/>
		public void GetAutochartistResponseAsync(AutochartistRequest request, object userState)
		{
			if (GetAutochartistResponseOperationCompleted == null)
			{
				GetAutochartistResponseOperationCompleted = OnGetAutochartistResponseOperationCompleted;
			}
			InvokeAsync("GetAutochartistResponse", new object[] { request }, GetAutochartistResponseOperationCompleted, userState);
		}

		private void OnGetAutochartistResponseOperationCompleted(object arg)
		{
			if (GetAutochartistResponseCompleted != null)
			{
				InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
				GetAutochartistResponseCompleted(this, new GetAutochartistResponseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		public new void CancelAsync(object userState)
		{
			base.CancelAsync(userState);
		}
	}

	/// <summary>What the panel asks for: which list, for whom, with which limits.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://schemas.datacontract.org/2004/07/AutochartistService")]
	public partial class AutochartistRequest
	{
		/// <remarks/>
		public string UserName { get; set; }

		/// <remarks/>
		public string Password { get; set; }

		/// <remarks/>
		public AutochartistRequestType RequestType { get; set; }

		/// <remarks/>
		public PatternsParameters Parameters { get; set; }
	}

	/// <summary>Limits of a pattern request.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://schemas.datacontract.org/2004/07/AutochartistService")]
	public partial class PatternsParameters
	{
		/// <remarks/>
		public int MaxHits { get; set; }

		/// <remarks/>
		[XmlIgnore]
		public bool MaxHitsSpecified { get; set; }
	}

	/// <summary>The status, and the answer as AutochartistAPI XML.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://schemas.datacontract.org/2004/07/AutochartistService")]
	public partial class AutochartistResponse
	{
		/// <remarks/>
		public AutochartistRequestStatus Status { get; set; }

		/// <remarks/>
		public string Response { get; set; }
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class GetAutochartistResponseCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal GetAutochartistResponseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public AutochartistResponse Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return (AutochartistResponse)results[0];
			}
		}
	}
}
