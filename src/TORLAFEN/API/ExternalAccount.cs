namespace TORLAFEN.API
{
	/// <summary>An account outside the system (at another firm or clearing house) fills are given up to.</summary>
	public class ExternalAccount
	{
		public ExternalAccount(string spec, ClearingHouse clearingHouse, string firmID)
		{
			Spec = spec;
			ClearingHouse = clearingHouse;
			FirmID = firmID;
		}

		public string Spec { get; }
		public ClearingHouse ClearingHouse { get; }
		public string FirmID { get; }
	}
}
