using Data = TORLAFEN.Data;

namespace TORLAFEN.API.Strategies
{
	/// <summary>A parameter of a strategy to start: its name, type and the value given to it.</summary>
	public class ServerStrategyParam
	{
		internal ServerStrategyParam(string name, Data.ServerStrategyParamType type, object value)
		{
			Name = name;
			Type = type;
			Value = value;
		}

		public string Name { get; }
		public Data.ServerStrategyParamType Type { get; }
		public object Value { get; set; }
	}
}
