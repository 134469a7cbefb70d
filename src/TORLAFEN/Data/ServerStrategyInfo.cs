using System.Collections.Generic;
using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// A strategy type the server offers, with the parameters it takes.
	/// </summary>
	public class ServerStrategyInfo {
		[Tag(1)]
		public string Type;
		[Tag(2)]
		public List<ServerStrategyParamInfo> Params;
	}
}
