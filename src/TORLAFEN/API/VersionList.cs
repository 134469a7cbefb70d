namespace TORLAFEN.API
{
	public class VersionList : IDList<Version>
	{
		protected override int GetID(Version item)
		{
			return item.ID;
		}

		/// <summary>The version the order works with now: the last one the server took.</summary>
		public Version Current
		{
			get { return Last; }
		}
	}
}
