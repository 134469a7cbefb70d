namespace TORLAFEN.API.Bases
{
	/// <summary>A reference object with an ID and a name (users, traders, exchanges, …).</summary>
	public class NamedObject : IDObject<int>, INamed
	{
		public string Name { get; internal set; }

		public virtual string Key
		{
			get { return Name; }
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
