using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>The fills of a position in the order they came.</summary>
	public class PositionFillList : List<PositionFill>
	{
	}
}
