/*
 * Describes a strategy parameter as a name, a type tag and a value stored as a string, while
 * containers hold child parameters instead of a value. Create infers the type tag from T through
 * GetParamType and stores the value through FormatValue. UnformatValue reverses that conversion,
 * with doubles in the invariant culture and DateTime as a tick count. Parent and ID are untagged
 * local fields, and FullName walks Parent to build a dotted path. ServerStrategyParams groups a
 * strategy type name with a list of parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ServerStrategyParam
	{
		#region Fields
		[Tag(11)]
		public string Name;

		[Tag(12)]
		public ServerStrategyParamType Type;

		[Tag(13)]
		public string Value;

		[Tag(14)]
		public List<ServerStrategyParam> Children;
		#endregion

		#region Helpers
		/// <summary>
		/// Being a container depends only on Children being non-null, not on Type, so an empty list
		/// still counts.
		/// </summary>
		public bool IsContainer
		{
			get { return Children != null; }
		}

		/// <summary>
		/// Joins names up the Parent chain; for example, Period under Stop under a root named Exit
		/// gives Exit.Stop.Period.
		/// </summary>
		public string FullName
		{
			get
			{
				return Parent != null
						   ? string.Format("{0}.{1}", Parent.FullName, Name)
						   : Name;
			}
		}

		/// <summary>
		/// Example: Create("Period", 14) gives Type Integer and Value "14"; a class-typed value
		/// gives Container and a null Value.
		/// </summary>
		public static ServerStrategyParam Create<T>(string name, T value)
		{
			var type    = GetParamType(typeof(T));
			return new ServerStrategyParam
			{
				Name    = name,
				Type    = type,
				Value   = FormatValue(type, value)
			};
		}

		public override string ToString()
		{
			// With no enum type given, an Enum value comes back as its stored name string.
			object value = this.UnformatValue(null);
			return string.Format("{0}: {1}={2}", Type, FullName ?? "NULL", (value != null ? value.ToString() : null) ?? "NULL");
		}

		public object UnformatValue(Type enumType)
		{
			return UnformatValue(Type, Value, enumType);
		}
		#endregion

		#region Local Vars
		public int ID;
		public ServerStrategyParam Parent = null;
		#endregion

		#region Static
		#region Value formatting
		public static string FormatValue(ServerStrategyParamType type, object value)
		{
			// Containers and null values have no string form, and UnformatValue returns null for
			// them in the same way.
			if (type == ServerStrategyParamType.Container || value == null)
				return null;

			switch (type)
			{
				case ServerStrategyParamType.Integer:
				case ServerStrategyParamType.Long:
				case ServerStrategyParamType.Bool:
				case ServerStrategyParamType.String:
				case ServerStrategyParamType.Enum:
					// A bool is stored as True or False, which bool.Parse reads back.
					return value.ToString();
				case ServerStrategyParamType.Double:
					// Doubles are written with the invariant culture so they parse the same everywhere.
					return Convert.ToString(value, CultureInfo.InvariantCulture);
				case ServerStrategyParamType.DateTime:
					// Only Ticks are stored, so the DateTimeKind is dropped and the value read
					// back by UnformatValue has kind Unspecified.
					return ((DateTime)value).Ticks.ToString();
				default:
					throw new ArgumentOutOfRangeException("type", "Invalid param type.");
			}
		}

		/// <summary>
		/// Returns null before any parsing for a Container or a null string; otherwise a malformed
		/// string makes the matching Parse call throw to the caller.
		/// </summary>
		public static object UnformatValue(ServerStrategyParamType type, string value, Type enumType)
		{
			if (type == ServerStrategyParamType.Container || value == null)
				return null;

			switch (type)
			{
				case ServerStrategyParamType.Integer:
					return int.Parse(value);
				case ServerStrategyParamType.Long:
					return long.Parse(value);
				case ServerStrategyParamType.Double:
					return double.Parse(value, CultureInfo.InvariantCulture);
				case ServerStrategyParamType.Bool:
					return bool.Parse(value);
				case ServerStrategyParamType.String:
					return value;
				case ServerStrategyParamType.Enum:
					// Enum.Parse accepts either a member name or a numeric string.
					return enumType != null
							   ? Enum.Parse(enumType, value)
							   : (object)value;
				case ServerStrategyParamType.DateTime:
					return new DateTime(long.Parse(value));
				default:
					throw new ArgumentOutOfRangeException("type", "Invalid param type.");
			}
		}
		#endregion

		#region Types
		public static Type GetValueType(ServerStrategyParamType type)
		{
			switch (type)
			{
				case ServerStrategyParamType.Integer:
					return typeof(int);
				case ServerStrategyParamType.Long:
					return typeof(long);
				case ServerStrategyParamType.Double:
					return typeof(double);
				case ServerStrategyParamType.Bool:
					return typeof(bool);
				case ServerStrategyParamType.String:
				// Enum values travel as their names, so their value type is string; Container has
				// no value type and falls to the throw.
				case ServerStrategyParamType.Enum:
					return typeof(string);
				case ServerStrategyParamType.DateTime:
					return typeof(DateTime);
				default:
					throw new ArgumentOutOfRangeException("type", "Invalid param type.");
			}
		}

		public static ServerStrategyParamType GetParamType(Type type)
		{
			if (type.IsEnum)
				return ServerStrategyParamType.Enum;

			if (type == typeof(int))
				return ServerStrategyParamType.Integer;
			if (type == typeof(long))
				return ServerStrategyParamType.Long;
			if (type == typeof(double))
				return ServerStrategyParamType.Double;
			if (type == typeof(bool))
				return ServerStrategyParamType.Bool;
			if (type == typeof(string))
				return ServerStrategyParamType.String;
			if (type == typeof(DateTime))
				return ServerStrategyParamType.DateTime;
			// Any other class or interface, such as a list, maps to Container; value types like
			// float or decimal reach the ArgumentException.
			if (type.IsClass || type.IsInterface)
				return ServerStrategyParamType.Container;

			throw new ArgumentException("Invalid type.");
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// Strategy child carrying a strategy type name and its list of parameters.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ServerStrategyParams : ServerStrategyChild
	{
		[Tag(11)]
		public string StrategyType;

		[Tag(12)]
		public List<ServerStrategyParam> List;
	}
}
