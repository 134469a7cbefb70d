using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	public interface IOptionTypePolicy
	{
		/// <summary>
		/// Values are nullable, so null may appear; IsValid takes true for a put.
		/// </summary>
		IEnumerable<bool?> GetValues { get; }
		bool IsValid(bool isPut);
	}
}
