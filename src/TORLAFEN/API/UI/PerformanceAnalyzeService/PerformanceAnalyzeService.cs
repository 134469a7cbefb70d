// Client proxy of the performance-analysis service (<WebServerUrl>/PerformanceAnalyze/PerformanceAnalyzeService.svc
// or UIGlobal.PerformanceAnalyzeServiceUrl), in the form wsdl.exe generates: only the operation and
// data types PerformanceAnalyzePanel calls. Its enums and the delegate of its event stand in APIUI.cs.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI.PerformanceAnalyzeService
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "BasicHttpBinding_IPerformanceAnalyzeService", Namespace = "http://tempuri.org/")]
	public partial class PerformanceAnalyzeService : SoapHttpClientProtocol
	{
		private System.Threading.SendOrPostCallback GetAnalyzeReportOperationCompleted;

		/// <remarks/>
		public PerformanceAnalyzeService()
		{
			Url = TORLAFEN.UI.UIGlobal.PerformanceAnalyzeServiceUrl ?? LoginSettings._WebServerUrl + "/PerformanceAnalyze/PerformanceAnalyzeService.svc";
		}

		/// <remarks/>
		public event GetAnalyzeReportCompletedEventHandler GetAnalyzeReportCompleted;

		/// <remarks/>
		[SoapDocumentMethod("http://tempuri.org/IPerformanceAnalyzeService/GetAnalyzeReport", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement(IsNullable = true)]
		public ReportResponse GetAnalyzeReport([XmlElement(IsNullable = true)] ReportRequest request)
		{
			object[] results = Invoke("GetAnalyzeReport", new object[] { request });
			return (ReportResponse)results[0];
		}

		/// <remarks/>
		public void GetAnalyzeReportAsync(ReportRequest request)
		{
			GetAnalyzeReportAsync(request, null);
		}

		/// <remarks/>
		public void GetAnalyzeReportAsync(ReportRequest request, object userState)
		{
			if (GetAnalyzeReportOperationCompleted == null)
			{
				GetAnalyzeReportOperationCompleted = OnGetAnalyzeReportOperationCompleted;
			}
			InvokeAsync("GetAnalyzeReport", new object[] { request }, GetAnalyzeReportOperationCompleted, userState);
		}

		private void OnGetAnalyzeReportOperationCompleted(object arg)
		{
			if (GetAnalyzeReportCompleted != null)
			{
				InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
				GetAnalyzeReportCompleted(this, new GetAnalyzeReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		public new void CancelAsync(object userState)
		{
			base.CancelAsync(userState);
		}
	}

	/// <summary>The account, period and (optionally) contract to analyse.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data")]
	public partial class ReportRequest
	{
		/// <remarks/>
		public string UserName { get; set; }

		/// <remarks/>
		public string Password { get; set; }

		/// <remarks/>
		public int AccountID { get; set; }

		/// <remarks/>
		public DatePeriod Period { get; set; }

		/// <remarks/>
		public int ContractID { get; set; }

		/// <remarks/>
		[XmlIgnore]
		public bool ContractIDSpecified { get; set; }
	}

	/// <summary>The statistics per currency and the fills and pairs they were computed from.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data")]
	public partial class ReportResponse
	{
		/// <remarks/>
		public RequestStatus RequestStatus { get; set; }

		/// <remarks/>
		[XmlIgnore]
		public bool RequestStatusSpecified { get; set; }

		/// <remarks/>
		public PrecalculatedStatistics[] Statistics { get; set; }

		/// <remarks/>
		public RawData RawData { get; set; }
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data")]
	public partial class RawData
	{
		/// <remarks/>
		public Transaction[] Transactions { get; set; }

		/// <remarks/>
		public Pair[] Pairs { get; set; }
	}

	/// <summary>One fill.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data")]
	public partial class Transaction
	{
		/// <remarks/>
		public int FillID { get; set; }

		/// <remarks/>
		public int ContractID { get; set; }

		/// <remarks/>
		public int BaseContractID { get; set; }

		/// <remarks/>
		public string Symbol { get; set; }

		/// <remarks/>
		public DateTime Timestamp { get; set; }

		/// <remarks/>
		public int Quantity { get; set; }

		/// <remarks/>
		public int PairedQty { get; set; }

		/// <remarks/>
		public double Price { get; set; }

		/// <remarks/>
		public double TickSize { get; set; }

		/// <remarks/>
		public double ContractSize { get; set; }

		/// <remarks/>
		public double Rate { get; set; }
	}

	/// <summary>A buy fill and a sell fill matched into one closed trade.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data")]
	public partial class Pair
	{
		/// <remarks/>
		public int FillID1 { get; set; }

		/// <remarks/>
		public int FillID2 { get; set; }

		/// <remarks/>
		public int BaseContractID { get; set; }

		/// <remarks/>
		public string Symbol { get; set; }

		/// <remarks/>
		public int Quantity { get; set; }

		/// <remarks/>
		public double PurchaseAndSale { get; set; }

		/// <remarks/>
		public double Commission { get; set; }
	}

	/// <summary>The net liquidity the period starts from, in one currency.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data")]
	public partial class InitialLiq
	{
		/// <remarks/>
		public int CurrencyID { get; set; }

		/// <remarks/>
		public string Currency { get; set; }

		/// <remarks/>
		public double Value { get; set; }

		/// <remarks/>
		public DateTime Date { get; set; }
	}

	/// <summary>The figures of one currency over the period.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data")]
	public partial class PrecalculatedStatistics
	{
		/// <remarks/>
		public double AdjustedGrossLoss { get; set; }

		/// <remarks/>
		public double AdjustedGrossProfit { get; set; }

		/// <remarks/>
		public double AdjustedNetProfit { get; set; }

		/// <remarks/>
		public double AnnualReturnRate { get; set; }

		/// <remarks/>
		public double AnnualReturnRateCapitalization { get; set; }

		/// <remarks/>
		public double AvgLosingTrade { get; set; }

		/// <remarks/>
		public double AvgTradeNetProfit { get; set; }

		/// <remarks/>
		public double AvgWinningTrade { get; set; }

		/// <remarks/>
		public DateTime EndDate { get; set; }

		/// <remarks/>
		public DateTime FromDate { get; set; }

		/// <remarks/>
		public double GrossLoss { get; set; }

		/// <remarks/>
		public double GrossProfit { get; set; }

		/// <remarks/>
		public InitialLiq InitialLiqInfo { get; set; }

		/// <remarks/>
		public double InitialNetLiq { get; set; }

		/// <remarks/>
		public double LargestLosingSequence { get; set; }

		/// <remarks/>
		public double LargestLosingTrade { get; set; }

		/// <remarks/>
		public double LargestWinningSequence { get; set; }

		/// <remarks/>
		public double LargestWinningTrade { get; set; }

		/// <remarks/>
		public int LosingTrades { get; set; }

		/// <remarks/>
		public int MaxConsecutiveLosingTrade { get; set; }

		/// <remarks/>
		public int MaxConsecutiveWinningTrade { get; set; }

		/// <remarks/>
		public int MaxContractsHeld { get; set; }

		/// <remarks/>
		public DateTime MaxDrawdownDate { get; set; }

		/// <remarks/>
		public double MaxDrawdownPercent { get; set; }

		/// <remarks/>
		public double MaxDrawdownValue { get; set; }

		/// <remarks/>
		public double MaxNetLiq { get; set; }

		/// <remarks/>
		public double NetLiq { get; set; }

		/// <remarks/>
		public double ProfitFactor { get; set; }

		/// <remarks/>
		public double ReturnOnInitialCapital { get; set; }

		/// <remarks/>
		public double TotalCommission { get; set; }

		/// <remarks/>
		public double TotalNetProfit { get; set; }

		/// <remarks/>
		public int TradesCount { get; set; }

		/// <remarks/>
		public long TradingPeriodTicks { get; set; }

		/// <remarks/>
		public int WinningTrades { get; set; }
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class GetAnalyzeReportCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal GetAnalyzeReportCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public ReportResponse Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return (ReportResponse)results[0];
			}
		}
	}
}
