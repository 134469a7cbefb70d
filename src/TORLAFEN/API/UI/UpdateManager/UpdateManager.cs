// Client proxy of the update web service (<WebServerUrl>/UpdateManager/UpdateManager.asmx), in the
// form wsdl.exe generates: only the operations and data types the updater calls. The delegates of
// its events stand in APIUI.cs.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI.UpdateManager
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "UpdateManagerSoap", Namespace = "http://tempuri.org/")]
	public partial class UpdateManager : SoapHttpClientProtocol
	{
		private System.Threading.SendOrPostCallback GetReleaseNotesOperationCompleted;

		/// <remarks/>
		public UpdateManager()
		{
			Url = LoginSettings._WebServerUrl + "/UpdateManager/UpdateManager.asmx";
		}

		/// <remarks/>
		public event GetReleaseNotesCompletedEventHandler GetReleaseNotesCompleted;

		/// <remarks/>
		[SoapDocumentMethod("http://tempuri.org/CheckUpdateBranched", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public UpdateInfo CheckUpdateBranched(int brandID, int clientTypeID, string frameworkVersion, string currentVersion)
		{
			object[] results = Invoke("CheckUpdateBranched", new object[] { brandID, clientTypeID, frameworkVersion, currentVersion });
			return (UpdateInfo)results[0];
		}

		/// <remarks/>
		[SoapDocumentMethod("http://tempuri.org/GetPluginList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public PluginUpdateInfoResult GetPluginList(int brandID, int clientTypeID, string frameworkVersion, string currentVersion)
		{
			object[] results = Invoke("GetPluginList", new object[] { brandID, clientTypeID, frameworkVersion, currentVersion });
			return (PluginUpdateInfoResult)results[0];
		}

		/// <remarks/>
		[SoapDocumentMethod("http://tempuri.org/GetPreviousVersions", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public PreviousVersionsResult GetPreviousVersions(int brandID, int clientTypeID, string frameworkVersion, string currentVersion)
		{
			object[] results = Invoke("GetPreviousVersions", new object[] { brandID, clientTypeID, frameworkVersion, currentVersion });
			return (PreviousVersionsResult)results[0];
		}

		/// <remarks/>
		[SoapDocumentMethod("http://tempuri.org/GetReleaseNotes", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public ReleaseNotesResult GetReleaseNotes(int brandID, int clientTypeID, string branchName, string fromVersion, string toVersion)
		{
			object[] results = Invoke("GetReleaseNotes", new object[] { brandID, clientTypeID, branchName, fromVersion, toVersion });
			return (ReleaseNotesResult)results[0];
		}

		/// <remarks/>
		public void GetReleaseNotesAsync(int brandID, int clientTypeID, string branchName, string fromVersion, string toVersion)
		{
			GetReleaseNotesAsync(brandID, clientTypeID, branchName, fromVersion, toVersion, null);
		}

		/// <remarks/>
		public void GetReleaseNotesAsync(int brandID, int clientTypeID, string branchName, string fromVersion, string toVersion, object userState)
		{
			if (GetReleaseNotesOperationCompleted == null)
			{
				GetReleaseNotesOperationCompleted = OnGetReleaseNotesOperationCompleted;
			}
			InvokeAsync("GetReleaseNotes", new object[] { brandID, clientTypeID, branchName, fromVersion, toVersion }, GetReleaseNotesOperationCompleted, userState);
		}

		private void OnGetReleaseNotesOperationCompleted(object arg)
		{
			if (GetReleaseNotesCompleted != null)
			{
				InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
				GetReleaseNotesCompleted(this, new GetReleaseNotesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		public new void CancelAsync(object userState)
		{
			base.CancelAsync(userState);
		}
	}

	/// <summary>
	/// One version of the program or of a plugin, as the service lists it: what it is, where its
	/// installer is, and its release notes.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://tempuri.org/")]
	public partial class UpdateInfo
	{
		/// <remarks/>
		public bool IsNew { get; set; }

		/// <remarks/>
		public bool IsCritical { get; set; }

		/// <remarks/>
		public int BrandID { get; set; }

		/// <remarks/>
		public int ClientTypeID { get; set; }

		/// <remarks/>
		public string BranchName { get; set; }

		/// <remarks/>
		public string Title { get; set; }

		/// <remarks/>
		public string Description { get; set; }

		/// <remarks/>
		public string Version { get; set; }

		/// <remarks/>
		public DateTime UpdateDate { get; set; }

		/// <remarks/>
		public string Link { get; set; }

		/// <remarks/>
		public string UserManualUrl { get; set; }

		/// <remarks/>
		public string MainSoftwareMinVersion { get; set; }

		/// <remarks/>
		public string MainSoftwareMaxVersion { get; set; }

		/// <remarks/>
		public string ReleaseNotes { get; set; }
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://tempuri.org/")]
	public partial class PluginUpdateInfoResult
	{
		/// <remarks/>
		public bool OK { get; set; }

		/// <remarks/>
		public string ErrorText { get; set; }

		/// <remarks/>
		public UpdateInfo[] PluginUdateList { get; set; }
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://tempuri.org/")]
	public partial class PreviousVersionsResult
	{
		/// <remarks/>
		public bool OK { get; set; }

		/// <remarks/>
		public string ErrorText { get; set; }

		/// <remarks/>
		public UpdateInfo[] VersionList { get; set; }
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://tempuri.org/")]
	public partial class ReleaseNotesResult
	{
		/// <remarks/>
		public bool OK { get; set; }

		/// <remarks/>
		public string ErrorText { get; set; }

		/// <remarks/>
		public UpdateInfo[] ReleaseNotesList { get; set; }
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class CheckRollbackCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal CheckRollbackCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public UpdateInfo Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return (UpdateInfo)results[0];
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class CheckUpdateBranchedCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal CheckUpdateBranchedCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public UpdateInfo Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return (UpdateInfo)results[0];
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class CheckUpdateCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal CheckUpdateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public UpdateInfo Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return (UpdateInfo)results[0];
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class GetInternationalDisclaimerCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal GetInternationalDisclaimerCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class GetPluginListCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal GetPluginListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public PluginUpdateInfoResult Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return (PluginUpdateInfoResult)results[0];
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class GetPreviousVersionsCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal GetPreviousVersionsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public PreviousVersionsResult Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return (PreviousVersionsResult)results[0];
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class GetReleaseNotesCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal GetReleaseNotesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public ReleaseNotesResult Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return (ReleaseNotesResult)results[0];
			}
		}
	}
}
