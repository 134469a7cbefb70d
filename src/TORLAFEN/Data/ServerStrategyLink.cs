/*
 * Strategy child record holding an order ID and order name, plus flags for a root order and for
 * invisibility.
 */
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ServerStrategyLink : ServerStrategyChild
	{
		[Tag(11)]
		public int OrderID;
		
		[Tag(12)]
		public bool RootOrder;
		
		[Tag(13)]
		public string OrderName;

		[Tag(14)]
		public bool Invisible;
	}
}
