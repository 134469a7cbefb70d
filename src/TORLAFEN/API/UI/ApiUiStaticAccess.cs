/*
 * One SnapshotEventStore instance backs both properties, so a contract raised through
 * RaiseSnapshotEvent reaches handlers subscribed through SnapshotEvent.
 */
namespace TORLAFEN.API.UI
{
	public class ApiUiStaticAccess
	{
		public static ISnapshotEvent SnapshotEvent { get; private set; }
		public static IRaiseSnapshotEvent RaiseSnapshotEvent { get; private set; }

		static ApiUiStaticAccess()
		{
			var storage = new SnapshotEventStore();
			SnapshotEvent = storage;
			RaiseSnapshotEvent = storage;
		}
	}
}
