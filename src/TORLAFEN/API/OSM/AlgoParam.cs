using System;
using System.Globalization;
using TORLAFEN.API.OSM.Info;

namespace TORLAFEN.API.OSM
{
	/// <summary>
	/// The value of one parameter of an algo order. It is kept as invariant text, as it goes to the
	/// server, and read back as the type the parameter's domain names.
	/// </summary>
	public class AlgoParam : IAlgoParam
	{
		static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		public AlgoParam(string name, string value)
		{
			Name = name;
			StringValue = value;
		}

		public AlgoParam(string name, bool value) : this(name, value.ToString(Invariant)) { }
		public AlgoParam(string name, int value) : this(name, value.ToString(Invariant)) { }
		public AlgoParam(string name, long value) : this(name, value.ToString(Invariant)) { }
		public AlgoParam(string name, double value) : this(name, value.ToString("R", Invariant)) { }
		public AlgoParam(string name, DateTime value) : this(name, value.ToString("o", Invariant)) { }

		public string Name { get; }
		public string StringValue { get; }
		public bool BoolValue => bool.Parse(StringValue);
		public int IntValue => int.Parse(StringValue, Invariant);
		public long LongValue => long.Parse(StringValue, Invariant);
		public double DoubleValue => double.Parse(StringValue, Invariant);
		public DateTime DateTimeValue => DateTime.Parse(StringValue, Invariant, DateTimeStyles.RoundtripKind);
	}
}
