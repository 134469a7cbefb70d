namespace TORLAFEN.API
{
	public class FillList : IDList<Fill>
	{
		protected override int GetID(Fill item)
		{
			return item.ID;
		}

		public int TotalQuantity
		{
			get
			{
				int total = 0;
				foreach (var fill in this)
					if (fill.Active)
						total += fill.Quantity;
				return total;
			}
		}

		/// <summary>The quantity-weighted price of the active fills, 0 with none.</summary>
		public double AvgPrice
		{
			get
			{
				double sum = 0;
				int total = 0;
				foreach (var fill in this)
					if (fill.Active)
					{
						sum += fill.Price * fill.Quantity;
						total += fill.Quantity;
					}
				return total == 0 ? 0 : sum / total;
			}
		}

		/// <summary>The filled quantity as text, through format when one is given.</summary>
		public string ToString(MyFunc<int, string> format)
		{
			return format != null ? format(TotalQuantity) : TotalQuantity.ToString();
		}
	}
}
