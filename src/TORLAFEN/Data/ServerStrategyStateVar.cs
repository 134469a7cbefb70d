using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	/// <summary>
	/// Named strategy state value kept as text; Type tells how to read Value.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ServerStrategyStateVar : ServerStrategyChild
	{
		[Tag(11)]
		public string Name;

		[Tag(12)]
		public ServerStrategyParamType Type;	// we don't really need more then realtime value type here because we don't expect full DataStorage support for StrategyStorage

		[Tag(13)]
		public string Value;
	}
}
