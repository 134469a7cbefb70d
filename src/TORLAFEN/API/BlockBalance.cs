namespace TORLAFEN.API
{
	/// <summary>An allocation block's money: its accounts' balances in one currency, or all of them (the total), added up.</summary>
	class BlockBalance : Balance
	{
		readonly bool total;

		/// <summary>
		/// The base gets no account; the block stands in for its accounts.
		/// </summary>
		internal BlockBalance(AllocationBlock block, Currency currency, bool total)
			: base(null, currency)
		{
			AllocationBlock = block;
			this.total = total;
		}

		/// <summary>
		/// With total set, positions in every currency count; otherwise only positions whose
		/// contract is in this currency. Items without an account are skipped.
		/// </summary>
		protected override double Sum(System.Func<Position, double> figure)
		{
			double sum = 0;
			foreach (var item in AllocationBlock.Items)
				if (item.Account != null)
					foreach (var position in item.Account.AvgPositions)
						if (total || position.Contract.Currency == Currency)
							sum += figure(position);
			return sum;
		}

		internal void Add()
		{
			double cash = 0, realized = 0;
			foreach (var item in AllocationBlock.Items)
			{
				if (item.Account == null) continue;
				// An account with no balance in this currency gives null and is skipped.
				var balance = total ? item.Account.TotalBalance : item.Account.Balances[Currency];
				if (balance == null) continue;
				cash += balance.Cash;
				realized += balance.RealizedPnL;
			}
			// Only Cash and RealizedPnL are set, once the loop is done.
			Cash = cash;
			RealizedPnL = realized;
		}
	}
}
