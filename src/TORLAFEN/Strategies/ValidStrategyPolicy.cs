/*
 * Base for strategy policies that by default accept any legs: Check succeeds, SortLegs returns its
 * input, and CheckRules defers to Check. Derived classes supply leg policies, leg counts and
 * details. Description is looked up from the strategy resources, first by compound type plus
 * strategy type, then by compound type alone.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Text;
using TORLAFEN.Data;
using TORLAFEN.Strategies.Properties;

namespace TORLAFEN.Strategies
{
	public abstract class ValidStrategyPolicy : IStrategyPolicy
	{
		protected static readonly ResourceManager ResourceManager = StrategyInfoResources.ResourceManager;
		/// <summary>
		/// Slot 0 takes the compound type and slot 1 the strategy type, joined after "Description_"
		/// with no separator.
		/// </summary>
		protected const string ResourceKeyFormat = "Description_{0}{1}";
		private readonly LazyValue<string> _description;

		public abstract List<LegDescription[]> LegDescriptions { get; }
		public abstract List<LegDetails[]> LegDetails { get; }

		public abstract int LegCount { get; }
		public CompoundType CompoundType { get; protected set; }
		public virtual StrategyType StrategyType { get { return StrategyType.Default; } }
		public string Name
		{
			// Type.Name has no namespace; with no dot, LastIndexOf gives -1 and Substring(0) keeps
			// the whole name.
			get { var res = GetType().Name; return res.Substring(res.LastIndexOf('.') + 1); }
		}
		public string Description { get { return _description?.Value; } }
		public virtual string StrategyName
		{
			get { return Name; }
		}
		public virtual string CQGStrategyName
		{
			// ToLower here uses the current culture's casing rules.
			get { return Name.ToLower(); }
		}

		protected ValidStrategyPolicy(CompoundType compoundType)
		{
			CompoundType = compoundType;
			// GetDescription is handed over, not called, because it reads StrategyType, which
			// StrategyPolicy assigns only after this base constructor returns.
			_description = new LazyValue<string>(GetDescription);
		}

		public abstract IFirstLegPolicy GetFirstLegPolicy();
		public abstract INthLegPolicy GetNthLegPolicy(int index);

		public virtual T[] SortLegs<T>(T[] source) where T : ICompoundLeg { return source; }

		public virtual CheckResult Check<T>(T[] compoundLegs) where T: ICompoundLeg { return CheckResult.Success; }
		public virtual CheckResult Check<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg
		{
			invalidLegs = new Dictionary<int, LegValidationResult>();
			return CheckResult.Success;
		}

		public virtual CheckResult CheckRules<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs)
			where T : ICompoundLeg { return Check(compoundLegs, out invalidLegs); }

		public override string ToString() { return $"{Name}: Everything is valid"; }

		public abstract string DetailsFor(OrderSide side);

		private string GetDescription()
		{
			var res = ResourceManager.GetString(string.Format(ResourceKeyFormat, CompoundType, StrategyType));
			if (string.IsNullOrEmpty(res))
				res = ResourceManager.GetString(string.Format(ResourceKeyFormat, CompoundType, null));
			return res;
		}
	}
}
