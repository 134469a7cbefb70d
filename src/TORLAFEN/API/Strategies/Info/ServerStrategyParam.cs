using Data = TORLAFEN.Data;

namespace TORLAFEN.API.Strategies.Info
{
	/// <summary>A parameter a strategy type takes: its type, its default and what it is for.</summary>
	public class ServerStrategyParam
	{
		internal ServerStrategyParam(Data.ServerStrategyParamInfo info)
		{
			Name = info.Name;
			Type = info.Type;
			Description = info.Description;
			DefaultValue = Data.ServerStrategyParam.UnformatValue(info.Type, info.DefaultValue, null);
		}

		public string Name { get; }
		public Data.ServerStrategyParamType Type { get; }
		public string Description { get; }
		public object DefaultValue { get; }
	}
}
