using System;
using System.Collections.Generic;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Looks up objects matching a typed text and hands the results to the callback, possibly
	/// later and on another thread.
	/// </summary>
	public interface ILookupProvider<T>
	{
		void SetLookupCallback(Action<IEnumerable<T>> lookupResultAvailableCallback);
		void RequireLookup(string searchText);
		void StopRequireLookup();
	}
}
