using System;

namespace TORLAFEN.API.Bases
{
	/// <summary>An object of the session known by the server's ID.</summary>
	public abstract class IDObject<T> : MarshalByRefObject
	{
		public virtual T ID { get; internal set; }
	}
}
