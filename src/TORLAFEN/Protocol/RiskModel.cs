/*
 * Defines risk-limit records, the owner key that says which provider, contract, account or other
 * scope a limit applies to, and a classifier over a set of limits. Each RiskLimit carries the same
 * key fields as RiskLimitOwner under the same tag numbers, and ParentKey rebuilds an owner from
 * them. Owners compare through their generated hash code, so two limits share a scope when their
 * rebuilt owners are Equal. RiskLimits.GetLimitType keeps only active, non-deleted limits and
 * tests them in a fixed order: Locked, then LiquidationOnly, then None, else Special.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using TORLAFEN.Data;
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Protocol
{
	public static class RiskLimits
	{
		/// <summary>
		/// A set is liquidation-only when both position limits are pinned to zero at the global
		/// level; locked means the order quantity limit is zero.
		/// </summary>
		public static readonly LimitType[] LiqOnlyLimitTypes = { LimitType.MaxLongPos, LimitType.MaxShortPos };
		public static readonly LimitType[] LockedLimitTypes = { LimitType.MaxOrderQty };

		public static RiskLimitsType GetLimitType(IEnumerable<RiskLimit> data, bool isAccountCheck)
		{
			// Deleted or inactive limits are dropped up front, so later checks only see live
			// entries.
			var list = new List<RiskLimit>(data.Where(d => d.Status == RiskLimitStatus.Active && !d.IsDeleted));

			// Locked is tested before LiquidationOnly, so a set with MaxOrderQty, MaxLongPos and
			// MaxShortPos all zero reports Locked.
			if (IsLimitTypesOf(list, LockedLimitTypes, 0, isAccountCheck))
				return RiskLimitsType.Locked;

			if (IsLimitTypesOf(list, LiqOnlyLimitTypes, 0, isAccountCheck))
				return RiskLimitsType.LiquidationOnly;

			// The list is already active-only, so this returns None when it is empty or every
			// remaining limit is empty.
			if (!list.Any(datum => datum.Status == RiskLimitStatus.Active && !datum.IsEmpty))
				return RiskLimitsType.None;

			return RiskLimitsType.Special;
		}

		/// <summary>
		/// True only when each type in types has at least one non-empty RiskLimitValue scoped
		/// purely to an account (or purely to a contract when isAccountCheck is false), and every
		/// non-empty value of those types equals val. Example: for the liquidation-only pair,
		/// MaxLongPos 0 at account scope with no MaxShortPos gives false.
		/// </summary>
		private static bool IsLimitTypesOf(IList<RiskLimit> data, LimitType[] types, int val, bool isAccountCheck)
		{
			bool hasExpecting = false;
			foreach (var type in types)
			{
				bool foundGlobalCheck = false;
				foreach (var datum in data)
				{
					if (datum.IsEmpty)
						continue;

					if (datum is RiskLimitValue && ((RiskLimitValue)datum).Type == type)
					{
						// Any non-empty value of the type that differs from val ends the check
						// with false, even one on a non-global scope; Value.Value is safe here
						// because non-empty means Value is set.
						if (Math.Abs(((RiskLimitValue)datum).Value.Value - val) > double.Epsilon)
							return false;

						hasExpecting = true;
						// ParentKey builds a fresh owner on each access; only a key with exactly
						// AccountId (or exactly ContractId) set counts as global.
						if ((isAccountCheck && datum.ParentKey.IsAccountLimit) || (!isAccountCheck && datum.ParentKey.IsContractLimit))
							foundGlobalCheck = true;
					}
				}
				if (!foundGlobalCheck)
					return false;
			}
			// With an empty types array the loop never runs and this returns false.
			return hasExpecting;
		}
	}

	/// <summary>
	/// Scope key for a risk limit; its tags 2 to 10 match the key fields of RiskLimit.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RiskLimitOwner: IDEntity
	{
		[Proto.Tag(2)]
		public int ProviderId;

		[Proto.Tag(3)]
		public int? ContractId;
		[Proto.Tag(4)]
		public ContractKind? ContractKind;
		[Proto.Tag(5)]
		public string Underlying;
		[Proto.Tag(6)]
		public int? ExchangeId;

		[Proto.Tag(7)]
		public int? AccountId;
		[Proto.Tag(8)]
		public AccountType? AccountType;
		[Proto.Tag(9)]
		public int? UserCategory;
		
		[Proto.Tag(10)]
		public bool Override;

		public RiskLimitOwner() { }
		/// <summary>
		/// A call with no arguments binds to the parameterless constructor above, not to this one.
		/// </summary>
		public RiskLimitOwner(int providerId = default(int), int? contractId = default(int?), ContractKind? contractKind = default(ContractKind?), string underlying = default(string), int? exchangeId = default(int?), int? accountId = default(int?), AccountType? accountType = default(AccountType?), int? userCategory = default(int?), bool _override = false)
		{
			ProviderId = providerId;
			ContractId = contractId;
			ContractKind = contractKind;
			Underlying = underlying;
			ExchangeId = exchangeId;
			AccountId = accountId;
			UserCategory = userCategory;
			AccountType = accountType;
			Override = _override;
		}
		public RiskLimitOwner(RiskLimit data) : this(data.ProviderId, data.ContractId, data.ContractKind, data.Underlying, data.ExchangeId, data.AccountId, data.AccountType, data.UserCategory, data.Override) { }

		//helpers
		public bool IsAccountLimit { get { return AccountId != null && ContractId == null && ContractKind == null && ExchangeId == null && string.IsNullOrEmpty(Underlying) && AccountType == null && UserCategory == null; } }
		/// <summary>
		/// Like IsAccountLimit above but for ContractId: true only when ContractId is the single
		/// scope field set; ProviderId and Override are ignored.
		/// </summary>
		public bool IsContractLimit { get { return ContractId != null && AccountId == null && ContractKind == null && ExchangeId == null && string.IsNullOrEmpty(Underlying) && AccountType == null && UserCategory == null; } }

		#region ovverrides
		/// <summary>
		/// Equality rests only on matching GetHashCode values; a null or non-owner argument
		/// compares its hash against a null int? and so returns false.
		/// </summary>
		public override bool Equals(System.Object obj)
		{
			var item = obj as RiskLimitOwner;
			if (GetHashCode() != (item == null ? default(int?) : item.GetHashCode()))
				return false;

			return (item != null);
		}

		public override int GetHashCode()
		{
			// Every key field, including ProviderId and Override, feeds the hash, so they all take
			// part in Equals.
			return HashCode.Generate(true, ProviderId, ContractId, ContractKind, Underlying, ExchangeId, AccountId, AccountType, UserCategory, Override);
		}

		/// <summary>
		/// ProviderId is always printed; other fields only when set, and Underlying appears under
		/// the label UnderlyingId.
		/// </summary>
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append(string.Format("ProviderId: {0}", ProviderId));
			if (ContractId != null)
				sb.Append(string.Format(", ContractId: {0}", ContractId.Value));
			if (ContractKind != null)
				sb.Append(string.Format(", ContractKind: {0}", ContractKind.Value));
			if (ExchangeId != null)
				sb.Append(string.Format(", ExchangeId: {0}", ExchangeId.Value));
			if (Underlying != null)
				sb.Append(string.Format(", UnderlyingId: {0}", Underlying));
			if (AccountId != null)
				sb.Append(string.Format(", AccountId: {0}", AccountId.Value));
			if (AccountType != null)
				sb.Append(string.Format(", AccountType: {0}", AccountType.Value));
			if (UserCategory != null)
				sb.Append(string.Format(", UserCategory: {0}", UserCategory.Value));
			if (Override)
				sb.Append(", GLOBAL OVERRIDE");
			return sb.ToString();
		}
		#endregion

		/// <summary>
		/// Compares a copy of this owner with ProviderId zeroed against global; e.g. {ProviderId 5,
		/// ContractId 7} matches {ProviderId 0, ContractId 7}.
		/// </summary>
		public bool IsProviderOf(RiskLimitOwner global)
		{
			RiskLimitOwner me = new RiskLimitOwner(0, ContractId, ContractKind, Underlying, ExchangeId, AccountId, AccountType, UserCategory, Override);
			return me.Equals(global);
		}

	}

	/// <summary>
	/// Base for all limit records; tags 11 to 14 hold state, and subclasses start their own fields
	/// at tag 15.
	/// </summary>
	public abstract class RiskLimit : ChildEntity<RiskLimitOwner>
	{
		[Proto.Tag(2)]
		public int ProviderId;

		[Proto.Tag(3)]
		public int? ContractId;
		[Proto.Tag(4)]
		public ContractKind? ContractKind;
		[Proto.Tag(5)]
		public string Underlying;
		[Proto.Tag(6)]
		public int? ExchangeId;
		
		[Proto.Tag(7)]
		public int? AccountId;
		[Proto.Tag(8)]
		public AccountType? AccountType;
		[Proto.Tag(9)]
		public int? UserCategory;

		[Proto.Tag(10)]
		public bool Override;

		[Proto.Tag(11)]
		public RiskLimitStatus Status;

		[Proto.Tag(12)]
		public string Submitter;
		[Proto.Tag(13)]
		public bool Compliance;

		[Proto.Tag(14)]
		public bool IsDeleted;

		#region ClientOnlyFields
		/// <summary>
		/// Tag 1024 is kept apart from the key fields and is not copied into the owner.
		/// </summary>
		[Proto.Tag(1024)]
		public string ContractSymbol;
		#endregion

		public abstract LimitType LimitType { get; }

		public abstract bool IsEmpty { get; }

		public override RiskLimitOwner ParentKey
		{
			get
			{
				return new RiskLimitOwner(this);
			}
		}

		protected RiskLimit() { }
		/// <summary>
		/// Copies only the scope fields; Status, Submitter, Compliance and IsDeleted keep their
		/// defaults.
		/// </summary>
		protected RiskLimit(RiskLimitOwner owner)
		{
			ProviderId = owner.ProviderId;

			AccountId = owner.AccountId;
			ContractId = owner.ContractId;
			ContractKind = owner.ContractKind;
			ExchangeId = owner.ExchangeId;
			Underlying = owner.Underlying;
			UserCategory = owner.UserCategory;
			AccountType = owner.AccountType;

			Override = owner.Override;
		}
	}

	/// <summary>
	/// Scalar limit of a given LimitType; empty when Value is null.
	/// </summary>
	public class RiskLimitValue: RiskLimit
	{
		[Proto.Tag(15)]
		public LimitType Type;
		[Proto.Tag(16)]
		public double? Value;

		public RiskLimitValue() { }
		public RiskLimitValue(RiskLimitOwner owner, LimitType type, double? value = null) : base(owner)
		{
			Type = type;
			Value = value;
		}

		public override bool IsEmpty
		{
			get
			{
				return Value == null;
			}
		}

		public override LimitType LimitType
		{
			get
			{
				return Type;
			}
		}
	}

	/// <summary>
	/// Margin tier limit; empty only when both Limit and Margin are null, and LimitType is always
	/// MarginLevels.
	/// </summary>
	public class RiskLimitMarginLevel : RiskLimit
	{
		[Proto.Tag(15)]
		public int Level;
		[Proto.Tag(16)]
		public int? Limit;
		[Proto.Tag(17)]
		public double? Margin;
		[Proto.Tag(18)]
		public MarginType MarginType;

		public RiskLimitMarginLevel() { }
		/// <summary>
		/// The constructor defaults MarginType to Percentage, while the parameterless one leaves
		/// the enum default.
		/// </summary>
		public RiskLimitMarginLevel(RiskLimitOwner owner, int level, int? limit = null, double? margin = null, MarginType margintype = MarginType.Percentage) : base(owner)
		{
			Level = level;
			Limit = limit;
			Margin = margin;
			MarginType = margintype;
		}

		public override bool IsEmpty
		{
			get
			{
				return Limit == null && Margin == null;
			}
		}

		public override LimitType LimitType
		{
			get
			{
				return LimitType.MarginLevels;
			}
		}
	}
}
