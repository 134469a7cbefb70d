namespace TORLAFEN.Strategies
{
	/// <summary>
	/// Outcome of a strategy check; a failure carries the reason text.
	/// </summary>
	public sealed class CheckResult
	{
		public static readonly CheckResult Success = new CheckResult(true, null);

		public bool IsOK { get; }
		public string Message { get; }

		private CheckResult(bool isOK, string message)
		{
			IsOK = isOK;
			Message = message;
		}

		public static CheckResult Fail(string message)
		{
			return new CheckResult(false, message);
		}

		public override string ToString() { return IsOK ? "OK" : Message; }
	}
}
