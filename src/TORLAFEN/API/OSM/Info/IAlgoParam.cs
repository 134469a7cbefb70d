using System;

namespace TORLAFEN.API.OSM.Info
{
	/// <summary>A value of an algo parameter, read as the type its domain names.</summary>
	public interface IAlgoParam
	{
		string StringValue { get; }
		bool BoolValue { get; }
		int IntValue { get; }
		long LongValue { get; }
		double DoubleValue { get; }
		DateTime DateTimeValue { get; }
	}
}
