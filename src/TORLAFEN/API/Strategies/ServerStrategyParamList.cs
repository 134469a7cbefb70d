using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API.Strategies
{
	/// <summary>The parameters of a strategy to start, in the order the strategy type lists them.</summary>
	public class ServerStrategyParamList : IEnumerable<ServerStrategyParam>
	{
		readonly List<ServerStrategyParam> m_params = new List<ServerStrategyParam>();

		internal void Add(ServerStrategyParam param)
		{
			m_params.Add(param);
		}

		/// <summary>The parameter that holds a value under the name; null when there is none.</summary>
		public ServerStrategyParam ValueParam(string name)
		{
			return m_params.Find(p => p.Name == name && p.Type != Data.ServerStrategyParamType.Container);
		}

		/// <summary>The parameters as the server takes them: each value as text.</summary>
		internal Data.ServerStrategyParams ToData(string strategyType)
		{
			return new Data.ServerStrategyParams
			{
				StrategyType = strategyType,
				List = m_params.Select(p => new Data.ServerStrategyParam
				{
					Name = p.Name, Type = p.Type, Value = Data.ServerStrategyParam.FormatValue(p.Type, p.Value)
				}).ToList(),
			};
		}

		public IEnumerator<ServerStrategyParam> GetEnumerator()
		{
			return m_params.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
