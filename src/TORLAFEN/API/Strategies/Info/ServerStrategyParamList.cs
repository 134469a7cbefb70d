using TORLAFEN.API.Bases;

namespace TORLAFEN.API.Strategies.Info
{
	/// <summary>The parameters a strategy type takes, found by name.</summary>
	public class ServerStrategyParamList : KeyedList<string, ServerStrategyParam>
	{
	}
}
