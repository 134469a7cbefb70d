using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.Utils;
using TORLAFEN.CommLib;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.Controls;
using System.Xml;
using System.Xml.Serialization;
using System.Web.Services;
using System.IO.Compression;
using TORLAFEN.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Runtime.InteropServices;
using System.Resources;
using TORLAFEN.API.UI.Dialogs;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using BRIRETO.OrderStrategies;

namespace TORLAFEN.API.UI
{
	public delegate void TaskEventHandler(Task task);

	#region UI version of OrderType and OrderSide

	/// <summary>
	/// Enum item between OrderType and PriceType.
	/// </summary>
	/// <remarks>
	/// We can't use OrderType only because it does not contain flexible field.
	/// We cannot use PriceType only because it lost a lot of information.
	/// </remarks>
	[TypeConverter(typeof(LocalizedEnumConverter))]
	public enum UITicketType
	{
		Standard = 0,
		OSO = 1,
		OCO = 2,
		[Description("Spread")]
		Complex = 3,

		UDS = 4,
	}

	#endregion

	[Flags]
	public enum WatchListCopyMode
	{
		None = 0x00,
		Config = 0x01,
		Symbols = 0x02,
		// The names the watch list copy uses: the panel's settings and its markets.
		Settings = Config,
		Markets = Symbols
	}

	#region UpdaterConsts class
	public static class UpdaterConsts
	{
		public const string VerySilentArgument = "/verysilent";
	}
	#endregion
} // TORLAFEN.API.UI


namespace TORLAFEN.API.UI.Alerts
{
	[TypeConverter(typeof(LocalizedEnumConverter))]
	public enum EventType
	{
		None = 0,
		// No event: a keyword-based alert, or a row that stands for none.
		NoEvent = None,
		UnDef = None,
		OrderAccepted = 1,
		OrderRejected = 2,
		OrderCancelled = 3,
		OrderNotFilled = 4,
		OrderFilled = 5,
		OrderCompleted = 6,
		OrderModified = 7,
		OrderIssued = 8,
		OrderTimeout = 9,
		FillReceived = 10,
		DeskConnected = 11,
		DeskDisconnected = 12,
		DeskMessage = 13,
		ModifyFailed = 14,
		CancelFailed = 15,
		FilterBased = 16,
		OrderExceedQty = 17,
		OrderOverfilled = 18,
		PositionError = 19,
		PositionExceedLimit = 20,
		CommandTimeout = 21,
		ServerError = 22,
		ClientAlert = 23,
		InvalidPrice = 24,
		PriceLag = 25,
		ExtraActivity = 26,
		ServerOverloaded = 27,
		AutoLiquidationWarning = 28,
		LiquidationOnlyMode = 29,
		AutoLiquidationExecution = 30,
		BadFillPrice = 31,
		OrderActivated = 32,
		PriceAlert = 33,
		RiskViolation = 34,
	}

	public enum PresentationLevel
	{
		[XmlEnum("Sound")]
		SoundOnly = 0,
		EventList = 1,
		[XmlEnum("AlertBox")]
		PopupMessage = 2,
		StandaloneAlertBox = 3,
		// The event is not presented at all.
		NoPresentation = 4,
		None = NoPresentation
	}

}


namespace TORLAFEN.API.UI.AutochartistService
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/AutochartistService")]
	public enum AutochartistRequestStatus {
		
		/// <remarks/>
		UnknownError,
		
		/// <remarks/>
		Done,
		
		/// <remarks/>
		IncorrectRequest,
		
		/// <remarks/>
		NotAuthorized,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/AutochartistService")]
	public enum AutochartistRequestType {
		
		/// <remarks/>
		CompletedPatterns,
		
		/// <remarks/>
		EmergingPatterns,
		
		/// <remarks/>
		FibonacciPatterns,
		
		/// <remarks/>
		KeyLevelsPatterns,
		
		/// <remarks/>
		TradeIdeas,
		
		/// <remarks/>
		PowerStats,
		
		/// <remarks/>
		ChartPatternTypes,
		
		/// <remarks/>
		FibonacciPatternTypes,
		
		/// <remarks/>
		KeyLevelsPatternTypes,
		
		/// <remarks/>
		GetExchanges,
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	public delegate void GetAutochartistResponseCompletedEventHandler(object sender, GetAutochartistResponseCompletedEventArgs e);
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/AutochartistService")]
	public enum PatternsDirection {
		
		/// <remarks/>
		Up,
		
		/// <remarks/>
		Down,
		
		/// <remarks/>
		Both,
	}
}

namespace TORLAFEN.API.UI.Views
{
	#region DetailAction enumeration

	[TypeConverter(typeof(LocalizedEnumConverter))]
	public enum DetailAction
	{
		/// <summary>
		/// DetailAction type is unknown.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// An order was created.
		/// </summary>
		Create = 1,
		/// <summary>
		/// An order was filled or partially filled.
		/// </summary>
		Fill = 2,
		/// <summary>
		/// An order was modified.
		/// </summary>
		Modify = 3,
		/// <summary>
		/// An order was cancelled.
		/// </summary>
		Cancel = 4,
		/// <summary>
		/// The OrderDetail's State changed.
		/// </summary>
		State = 5
	}
	#endregion // DetailAction enumeration

	public interface IAutochartistListView
	{
		IPartialComparable SelectedObject {get; set;}
	}

	public interface IPatternsTypeDependent
	{
		TORLAFEN.API.UI.AutochartistService.AutochartistRequestType PatternsType {get; set;}
	}
}

namespace TORLAFEN.API.UI.Classes
{
	public interface ITrade
	{
		bool Closed { get; }
		DateTime CloseTimestamp { get; }
		double PnL { get; }
		double AdjustedPnL { get; }
	}
}

namespace TORLAFEN.API.UI.Classes.Report
{
	public enum PeriodItemType
	{
		LastTradeDate,
		Thisweek,
		Lastweek,
		Thismonth,
		Lastmonth,
		Last3months,
		Thisyear,
		Lastyear,
		Custom
	}

	public enum PeriodType
	{
		None,
		Daily,
		Monthly,
		Yearly
	}
}

namespace TORLAFEN.API.UI.Classes.TimeZone
{
	public interface ITimeZoneProvider
	{
		TimeZone TimeZone { get; set; }
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct REGTZI
	{
		public Int32 Bias;
		public Int32 StandardBias;
		public Int32 DaylightBias;
		public SystemTime StandardDate;
		public SystemTime DaylightDate;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SystemTime
	{
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 wYear;
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 wMonth;
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 wDayOfWeek;
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 wDay;
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 wHour;
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 wMinute;
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 wSecond;
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 wMilliseconds;
	}
}

namespace TORLAFEN.API.UI.Controls
{
	public delegate string Formater<T>(T item);
}

namespace TORLAFEN.API.UI.Controls.DealWidget
{
	public delegate void SymbolChangedEventHandler(object sender, string symbol);
	public delegate void RequireNewSizeHandler(Size newSize, Size newMinSize);
	public delegate void WidgetClosingEventHandler(object sender);
}	

namespace TORLAFEN.API.UI.Controls.OptionsChain
{
	public interface IOptionChainBuilder
	{
		void AddItem(Contract contact);
		void Clear();
		IEnumerable<ChainItem> Values { get; }
		IColumn<ChainItem> ItemColumn { get; }
	}

	public enum OptionChainColumnType
	{
		Put = 0,
		Call,
		Center
	}

	public enum OptionChainRange
	{
		[Description("In the money")]
		InMoney = 0,
		[Description("Out of the money")]
		OutMoney,
		Near,
		All
	}

	public enum OptionChainType
	{
		Calls = 0,
		Puts,
		[Description("Calls & Puts")]
		CallsPuts
	}
}

namespace TORLAFEN.API.UI.Controls.OrderTicket
{
	public interface IOCOTicket
	{
		OrderTypeCombo   OrderTypeCombo(int idx);
		OrderSideCombo   SideCombo(int idx);
		ContractLookup   ContractCombo(int idx);
		PriceEditBox     PedLimit(int idx);
		PriceEditBox     PedAux(int idx);
		PriceEditBox     GetFactor(int idx);
		System.Windows.Forms.Label GetFactorLabel(int idx);
		QuantityEditor   QeDripQty(int idx);
		System.Windows.Forms.Label ParamLabel(int idx);
		System.Windows.Forms.Label PriceLabel(int idx);
		ExtFlagsCombo    OrderFlagsCombo { get; }
		OrderTimeEditor  OrderTimeEditor { get; }
		QuantityEditor   QtyEditor { get; }

		void UpdateMaxQty(int idx);
		int	 GetQty(int idx);
		bool IsQtyEmpty(int idx);
		void SetQty(int idx, int qty);
		void SetMultiplier(int idx, int mult);
		int  MinWidth { get; }
		string Comments { get; set; }
	}

	public interface IOSOTicket : IOCOTicket
	{
		System.Windows.Forms.CheckBox OCOCheckBox { get; }
		void				UpdateQuotesLinkVisiblity();
		OrderGroupingMethodCombo OrderGroupingMethod { get; }
	}

	public enum TicketEditingMode
	{
		NewOrder,
		ModifyOrder
	}
}

namespace TORLAFEN.API.UI.DailyLossLimit
{
	public enum DailyLossAction
	{
		AlertOnly,
		// No action: the rule only alerts.
		None = AlertOnly,
		LiquidationOnly,
		Exit
	}

	public delegate void TriggerHandler(TestSuit Suit, AutoLiqResult ResultEntry);
}

namespace TORLAFEN.API.UI.Dialogs.PostAllocation
{
	#region InstructionStatus
	public enum InstructionStatus
	{
		New = 0,
		Posted,
		ReadOnly
	}
	#endregion // InstructionStatus
}


namespace TORLAFEN.API.UI.PerformanceAnalyzeService
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data")]
	public enum DatePeriod {
		
		/// <remarks/>
		TodayFIFO,
		
		/// <remarks/>
		Today,
		
		/// <remarks/>
		Yesterday,
		
		/// <remarks/>
		ThisWeek,
		
		/// <remarks/>
		LastWeek,
		
		/// <remarks/>
		ThisMonth,
		
		/// <remarks/>
		LastMonth,
		
		/// <remarks/>
		Last3Month,
		
		/// <remarks/>
		Last6Month,
		
		/// <remarks/>
		Last12Month,
		
		/// <remarks/>
		ThisYear,
		
		/// <remarks/>
		LastYear,
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	public delegate void GetAnalyzeReportCompletedEventHandler(object sender, GetAnalyzeReportCompletedEventArgs e);
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data")]
	public enum RequestStatus {
		
		/// <remarks/>
		Done,
		
		/// <remarks/>
		IncorrectRequest,
		
		/// <remarks/>
		NotAuthorized,
		
		/// <remarks/>
		NoInitialLiq,
		
		/// <remarks/>
		DataConsistencyError,
		
		/// <remarks/>
		PositionsConsistencyError,
		
		/// <remarks/>
		UnknownError,
	}
}

namespace TORLAFEN.API.UI.SIPServiceClient
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	public delegate void PostActivityDataCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	public delegate void PostErrorDataCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	public delegate void GetActivityMonitorParametersCompletedEventHandler(object sender, GetActivityMonitorParametersCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	public delegate void DailySummaryReportFormattedCompletedEventHandler(object sender, DailySummaryReportFormattedCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	public delegate void DailySummaryReportCompletedEventHandler(object sender, DailySummaryReportCompletedEventArgs e);
}

namespace TORLAFEN.API.UI.UpdateManager
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	public delegate void CheckRollbackCompletedEventHandler(object sender, CheckRollbackCompletedEventArgs e);
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	public delegate void CheckUpdateBranchedCompletedEventHandler(object sender, CheckUpdateBranchedCompletedEventArgs e);
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	public delegate void CheckUpdateCompletedEventHandler(object sender, CheckUpdateCompletedEventArgs e);
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	public delegate void GetInternationalDisclaimerCompletedEventHandler(object sender, GetInternationalDisclaimerCompletedEventArgs e);
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	public delegate void GetPluginListCompletedEventHandler(object sender, GetPluginListCompletedEventArgs e);
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	public delegate void GetPreviousVersionsCompletedEventHandler(object sender, GetPreviousVersionsCompletedEventArgs e);
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
	public delegate void GetReleaseNotesCompletedEventHandler(object sender, GetReleaseNotesCompletedEventArgs e);
}

namespace TORLAFEN.Security
{
	#region enum WinTrustDataRevocationChecks
	internal enum WinTrustDataRevocationChecks : uint
	{
		None        =  0x0000000,
		WholeChain  =  0x0000001
	}
	#endregion // enum WinTrustDataRevocationChecks

	/// <summary>Result codes of the trust verification.</summary>
	public enum WinVerifyTrustResult : uint
	{
		Success					                   =  0,
		ProviderUnknown			                   = 0x800B0001,
		ActionUnknown			                   = 0x800B0002,
		SubjectFormUnknown		                   = 0x800B0003,
		SubjectNotTrusted		                   = 0x800B0004,
		NotSigned				                   = 0x800B0100
	}

	#region enum WinTrustDataStateAction
	/// <summary>Specifies what action the function should take.</summary>
	internal enum WinTrustDataStateAction : uint
	{
		Ignore                                     =  0,
		Verify                                     =  1,
		Close                                      =  2,
		AutoCache                                  =  3,
		AutoCacheFlush                             =  4
	}
	#endregion // enum WinTrustDataStateAction

	#region enum WinTrustDataUIChoice
	// Window types to display - used for UI info
	internal enum WinTrustDataUIChoice : uint
	{
		All                        = 1,
		None                       = 2,
		NoBad                      = 3,
		NoGood                     = 4
	}
	#endregion // enum WinTrustDataUIChoice

	#region enum WinTrustDataUIContext
	// When the UI is being shown?
	internal enum WinTrustDataUIContext : uint
	{
		Execute                    = 0,
		Install                    = 1
	}
	#endregion // enum WinTrustDataUIContext

	#region enum WinTrustDataChoice
	// Check data to get a WINTRUST_DATA...
	internal enum WinTrustDataChoice : uint
	{
		File					  = 1,
		Catalog,
		Blob,
		Signer,
		Certificate
	}
	#endregion // enum WinTrustDataChoice

	#region  enum WinTrustDataProvFlags
	/// <summary>Provider flags of the trust verification.</summary>
	[Flags]
	internal enum WinTrustDataProvFlags : uint
	{
		/// <summary>
		/// Verify the signature using IE4 trust policy
		/// </summary>
		UseIe4TrustFlag                                      = 0x00000001,
		/// <summary>
		/// Do not use IE4 trust chain.
		/// </summary>
		NoIe4ChainFlag                                       = 0x00000002,
		/// <summary>
		/// Do not use policy.
		/// </summary>
		NoPolicyUsageFlag                                    = 0x00000004,
		/// <summary>
		/// Revocation check -- none.
		/// </summary>
		RevocationCheckNone                                  = 0x00000010,
		/// <summary>
		/// Revocation check end certificate.
		/// </summary>
		RevocationCheckEndCert                               = 0x00000020,
		/// <summary>
		/// Revocation check chain.
		/// </summary>
		RevocationCheckChain                                 = 0x00000040,
		/// <summary>
		/// Revocation check chain, excluding the root.
		/// </summary>
		RevocationCheckChainExcludeRoot                      = 0x00000080,
		/// <summary>
		/// SaferSetLevel was called. This flag tells any extensions like the
		/// SIG_TRUST_APP_CTL_CERT_PROV (which handles policies for catalogs
		/// like walking catalogs) to use safer code.
		/// </summary>
		SaferFlag                                            = 0x00000100,
		/// <summary>
		/// Hash was passed in -- only do catalog processing.
		/// </summary>
		HashOnlyFlag                                         = 0x00000200,
		/// <summary>
		/// Perform default OS version checking.
		/// </summary>
		UseDefaultOsverCheck                                 = 0x00000400,
		/// <summary>
		/// Do "lifetime" signing checks.
		/// </summary>
		LifetimeSigningFlag                                  = 0x00000800,
		/// <summary>
		/// URL retrieval that only retrieves from the cache.
		/// </summary>
		CacheOnlyUrlRetrieval                                = 0x00001000
	}
	#endregion // enum WinTrustDataProvFlags
}

namespace TORLAFEN.Strategy
{
	public interface IOrderStrategy
	{
		object SelectedItem { get; set; }

		int Quantity { get; }
		string Name { get; }

		void Init(Contract contract);
		IStrategyContext Execute(OrderDraft initialOrder);

		IEnumerable<object> GetItems();
		IEnumerable<OrderItem> GetOrders(int qty, double price);
	}

	public enum LimitType
	{
		LMT = 1,
		MIT = 4
	}

	public enum StopType
	{
		STP = 2,
		TRSTP = 10,
		TRSTPLMT = 11
	}

	public enum TrailingStopMode
	{
		EveryTick = 0,
		EveryFactor,
		Once
	}

	public enum TrailingStopPhase
	{
		ReachingTrigger = 0,
		TrailingMode
	}
} // TORLAFEN.Strategy

namespace TORLAFEN.UI
{
	public delegate void ValueChangedEvent(double oldvalue, double newvalue);

	#region ITrackHandler
	public interface ITrackHandler
	{
		void OnValueChanged(double oldvalue, double newvalue);
	}
	#endregion // ITrackHandler

	#region Tasks delegates and enums
	public delegate void CellMouseDelegate(CellMouseEventArgs e);
	public delegate bool CellHasAlertDelegate(double price);
	#endregion // Tasks delegates and enums

	#region DOMColumn enum
	public enum DOMColumn
	{
		BuyOrder = 0,
		Bid,
		Center,
		Ask,
		SellOrder,
		Histogram,
		None
	}
	#endregion // DOMColumn

	/// <summary>
	/// Specifies position of Histogram.
	/// </summary>
	public enum HistogramPosition
	{
		Left = 0,
		LeftCenter = 1,
		RightCenter = 2,
		Right = 3
	}
} // TORLAFEN.UI
