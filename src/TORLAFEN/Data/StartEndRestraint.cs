/*
 * Two built-in price restraints that only check Load requests whose Amount is zero. One rejects a
 * start date after the end date; the other rejects a start date that is not earlier than one day
 * past the current UTC time.
 */
using TORLAFEN.Protocol; using System;

namespace TORLAFEN.Data
{
	public class StartEndRestraint : PriceRestraint
	{
		public override string Key { get { return "StartEndRestraint"; } }

		public override bool Validate(PriceRequest item)
		{
			if (item.Subscribe == SubscribeType.Load && item.Amount == 0 && item.StartDate > item.EndDate)
				return false;
			return true;
		}
	}

	public class StartInFutureRestraint : PriceRestraint
	{
		public override string Key { get { return "StartInFuture"; } }

		public override bool Validate(PriceRequest item)
		{
			// Example: a start 30 hours ahead fails and one 20 hours ahead passes.
			if (item.Subscribe == SubscribeType.Load && item.Amount == 0)
				return item.StartDate < DateTime.UtcNow.AddDays(1);
			return true;
		}
	}
}
