using Data = TORLAFEN.Data;

namespace TORLAFEN.API.Strategies.Info
{
	/// <summary>A strategy type the server offers, with the parameters it takes.</summary>
	public class ServerStrategy
	{
		internal ServerStrategy(Data.ServerStrategyInfo info)
		{
			Type = info.Type;
			if (info.Params != null)
				foreach (var param in info.Params)
					Params.Add(param.Name, new ServerStrategyParam(param));
		}

		public string Type { get; }
		public ServerStrategyParamList Params { get; } = new ServerStrategyParamList();

		/// <summary>A new list of the parameters to start a strategy of this type with, each at its default.</summary>
		public Strategies.ServerStrategyParamList CreateParamList()
		{
			var list = new Strategies.ServerStrategyParamList();
			foreach (var param in Params)
				list.Add(new Strategies.ServerStrategyParam(param.Name, param.Type, param.DefaultValue));
			return list;
		}

		public override string ToString()
		{
			return Type;
		}
	}
}
