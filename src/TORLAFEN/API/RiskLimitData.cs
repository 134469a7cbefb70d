namespace TORLAFEN.API
{
	/// <summary>A risk limit the server set: what it applies to and its value.</summary>
	public class RiskLimitData
	{
		internal RiskLimitData(Protocol.RiskLimit limit)
		{
			Key = new RiskLimitKey(limit);
			Limit = limit;
		}

		public RiskLimitKey Key { get; }
		public Protocol.RiskLimit Limit { get; }

		/// <summary>The value of a value limit, the position limit of a margin level.</summary>
		public double? Value
		{
			get
			{
				var value = Limit as Protocol.RiskLimitValue;
				if (value != null)
					return value.Value;
				var level = Limit as Protocol.RiskLimitMarginLevel;
				return level != null ? level.Limit : null;
			}
		}
	}
}
