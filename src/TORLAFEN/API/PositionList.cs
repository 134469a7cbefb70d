using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>The detailed positions (open lots) of an account in one contract, oldest first.</summary>
	public class PositionList : List<Position>
	{
	}
}
