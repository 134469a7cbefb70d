/*
 * Declares the risk wire messages as nested subtypes of RiskMessage, each with a subtype tag, plus
 * the RiskRequest envelope and RiskResponse. Several messages carry limits as two separate lists,
 * RiskLimitValue and RiskLimitMarginLevel, and expose a Limits helper that joins them into one
 * RiskLimit sequence.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TORLAFEN.Data;
using Proto = ProtoSharp.Core;
using Monitoring = TORLAFEN.Data.Monitoring;

namespace TORLAFEN.Protocol
{
	// Subtypes
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RiskMessage
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Proto.SubtypeTag(1)]
		public class ProviderRequest : RiskMessage
		{
			[Proto.Tag(4)]
			public List<RiskLimitValue> Values;
			[Proto.Tag(5)]
			public List<RiskLimitMarginLevel> MarginLevels;

			/// <summary>
			/// ProviderId has no Proto.Tag, unlike the surrounding fields.
			/// </summary>
			public int ProviderId;

			//helpers
			public IEnumerable<RiskLimit> Limits
			{
				// Joins Values then MarginLevels as RiskLimit, passing each list through
				// Tools.NotNull first.
				get { return Tools.Concat(Tools.OfType<RiskLimit>(Tools.NotNull(Values)), Tools.OfType<RiskLimit>(Tools.NotNull(MarginLevels))); }
			}
		}

		/// <summary>
		/// Applies lock or liquidation flags to the scopes listed in RiskOwners, with submitter and
		/// compliance data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Proto.SubtypeTag(2)]
		public class AdminRequest : RiskMessage
		{
			[Proto.Tag(1)]
			public bool IsLock;
			[Proto.Tag(2)]
			public bool IsLiq;
			[Proto.Tag(4)]
			public string Comment;
			[Proto.Tag(5)]
			public bool IsFinal;
			[Proto.Tag(6)]
			public List<RiskLimitOwner> RiskOwners;
			[Proto.Tag(7)]
			public string Submitter;
			[Proto.Tag(8)]
			public bool Compliance;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Proto.SubtypeTag(3)]
		public class DetailRequest : RiskMessage
		{
			[Proto.Tag(1)]
			public RiskDetailRequestType Type;
			[Proto.Tag(3)]
			public string Comment;
			[Proto.Tag(4)]
			public List<RiskLimitValue> Values;
			[Proto.Tag(5)]
			public List<RiskLimitMarginLevel> MarginLevels;

			//helpers
			public IEnumerable<RiskLimit> Limits
			{
				get { return Tools.Concat(Tools.OfType<RiskLimit>(Tools.NotNull(Values)), Tools.OfType<RiskLimit>(Tools.NotNull(MarginLevels))); }
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Proto.SubtypeTag(4)]
		public class MonitoringData : RiskMessage
		{
			[Proto.Tag(1)]
			public List<Monitoring.Rule> Rules;
			[Proto.Tag(2)]
			public List<Monitoring.Signal> Signals;
			[Proto.Tag(4)]
			public int RemoveRuleID;
			[Proto.Tag(5)]
			public Monitoring.SignalStatusChange SignalStatusChange;
			[Proto.Tag(6)]
			public Monitoring.FailedOperation FailedOperation;

			/// <summary>
			/// Separator character for balance groups in monitoring data.
			/// </summary>
			public const char BalanceGroupSplitChar = '+';
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Proto.SubtypeTag(5)]
		public class FrozenRiskAccountList : RiskMessage
		{
			[Proto.Tag(1)]
			public List<int> Items;
		}

		/// <summary>
		/// Combined snapshot of monitoring data and current limits.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Proto.SubtypeTag(6)]
		public class DataSnapshot : RiskMessage
		{
			[Proto.Tag(2)]
			public RiskMessage.MonitoringData MonitoringData;

			[Proto.Tag(4)]
			public List<RiskLimitValue> Values;
			[Proto.Tag(5)]
			public List<RiskLimitMarginLevel> MarginLevels;

			//helpers
			public IEnumerable<RiskLimit> Limits
			{
				get { return Tools.Concat(Tools.OfType<RiskLimit>(Tools.NotNull(Values)), Tools.OfType<RiskLimit>(Tools.NotNull(MarginLevels))); }
			}
		}
	}

	/// <summary>
	/// Envelope with one field per request kind plus a response slot.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RiskRequest
	{
		[Proto.Tag(1)]
		public RiskMessage.DetailRequest DetailsRequest;
		[Proto.Tag(2)]
		public RiskMessage.AdminRequest AdminRequest;
		[Proto.Tag(3)]
		public RiskMessage.ProviderRequest ProviderRequest;
		[Proto.Tag(4)]
		public RiskResponse Response;
		[Proto.Tag(10)]
		public RiskMessage.MonitoringData MonitoringData;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RiskResponse
	{
		/// <summary>
		/// List of frozen risk account ids wrapped in its own message.
		/// </summary>
		[Proto.Tag(4)]
		public RiskMessage.FrozenRiskAccountList FrozenRiskAccounts;

		[Proto.Tag(6)]
		public List<RiskLimitValue> Values;
		[Proto.Tag(7)]
		public List<RiskLimitMarginLevel> MarginLevels;

		//helpers
		public IEnumerable<RiskLimit> Limits
		{
			get { return Tools.Concat(Tools.OfType<RiskLimit>(Tools.NotNull(Values)), Tools.OfType<RiskLimit>(Tools.NotNull(MarginLevels))); }
		}
	}
}
