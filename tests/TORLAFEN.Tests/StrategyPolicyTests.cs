using System;
using System.Collections.Generic;
using System.Linq;
using TORLAFEN.Data;
using TORLAFEN.Strategies;
using Xunit;

namespace TORLAFEN.Tests
{
	/// <summary>
	/// A strategy policy looked up as the strategy ticket does (StrategyPolicyHolder.GetPolicy by
	/// compound type), then asked to check a set of legs.
	/// </summary>
	public class StrategyPolicyTests
	{
		private sealed class TestContract : IContract
		{
			public int ID { get; set; }
			public string BaseSymbol { get; set; }
			public string UnderlyingBaseSymbol { get; set; }
			public ContractKind Kind { get; set; }
			public DateTime ExpirationDate { get; set; }
			public int ExpirationMonth { get; set; }
			public bool Put { get; set; }
			public double Strike { get; set; }
			public double TickSize { get; set; }
		}

		private sealed class TestLeg : ICompoundLeg
		{
			public IContract Contract { get; set; }
			public OrderSide Side { get; set; }
			public int Weight { get; set; }
		}

		private static TestLeg Call(OrderSide side, double strike)
		{
			var contract = new TestContract { ID = (int)strike, BaseSymbol = "EP", UnderlyingBaseSymbol = "EP", Kind = ContractKind.Option,
				ExpirationDate = new DateTime(2026, 12, 18), ExpirationMonth = 12, Put = false, Strike = strike, TickSize = 0.25 };
			return new TestLeg { Contract = contract, Side = side, Weight = 1 };
		}

		private static IStrategyPolicy BullCallSpread
		{
			get { return StrategyPolicyHolder.GetPolicy(CompoundType.BullCallSpread).Single(); }
		}

		[Fact]
		public void AcceptsBuyLowerCallSellHigherCall()
		{
			// Given sold leg first: the policy sorts the legs (bought leg first) before checking.
			var legs = new[] { Call(OrderSide.Sell, 110), Call(OrderSide.Buy, 100) };

			Dictionary<int, LegValidationResult> invalidLegs;
			var result = BullCallSpread.Check(legs, out invalidLegs);

			Assert.True(result.IsOK, result.Message);
			Assert.Empty(invalidLegs);
			Assert.Equal(2, BullCallSpread.LegCount);
		}
	}
}
