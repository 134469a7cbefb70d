/*
 * Holds the Snapshot event. Raise copies the delegate first, so an unsubscribe between the null
 * check and the call cannot leave it null.
 */
using TORLAFEN.API;

namespace TORLAFEN.API.UI
{
	public class SnapshotEventStore : ISnapshotEvent, IRaiseSnapshotEvent
	{
		public event SnapshotEvent Snapshot;

		public void Raise(Contract contract)
		{
			SnapshotEvent anSnapshot = Snapshot;
			if (anSnapshot != null)
				anSnapshot(contract);
		}
	}
}
