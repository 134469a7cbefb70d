/*
 * Holds named mappings from an order's side and type to a replacement side and type.
 * OrderMapConfig finds a mapping by name, and FindMap applies it to one order kind.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TORLAFEN.Data;
using TORLAFEN.UI;



namespace TORLAFEN.DalraTor
{
	/// <summary>
	/// stores a set of named order mapping pair lists
	/// </summary>
	[XmlSerializable()] public class OrderMapConfig
	{
		/// <summary>
		/// Returns the first mapping with exactly this name, or null when none matches.
		/// </summary>
		public NamedOrderMapping this[string Name] { get { return List.Find(delegate(NamedOrderMapping nom){return nom.Name == Name;}); } }

		
		public List<NamedOrderMapping> List = new List<NamedOrderMapping>();
	}

	[XmlSerializable()] public class NamedOrderMapping : IComparable<NamedOrderMapping>
	{
		internal const string Standard = "Standard";
		internal const string Ignore = "Ignore";
		/// <summary>
		/// Has no pairs, so FindMap on it returns every atom unchanged.
		/// </summary>
		internal static NamedOrderMapping StandardMapping = new NamedOrderMapping("Standard");
		public string Name;
		public List<Pair> Pairs = new List<Pair>();

		public NamedOrderMapping(){}
		public NamedOrderMapping(string Name) { this.Name = Name; }
		/// <summary>
		/// Pairs are searched in order and the first equal key wins. An atom with no pair maps to
		/// itself, which is how the views recognize unmapped entries.
		/// </summary>
		public NamedOrderMapping.Atom FindMap(NamedOrderMapping.Atom orig) { Pair p = Pairs.Find(delegate(Pair e){return e.Key.Equals(orig);}); return p == null ? orig : p.Value; }
		public override string ToString()
		{
			// Produces text such as "Name: Buy Stop => Buy Limit; ", with a trailing separator.
			string s = Name + ": ";
			foreach(Pair p in Pairs) s = s + p.ToString() + "; ";
			return s;
		}

		[XmlSerializable()] public class Atom
		{
			public OrderSide Side;
			public OrderType Type;

			public Atom(){}
			public Atom(OrderSide Side, OrderType Type) { this.Side = Side; this.Type = Type; }
			/// <summary>
			/// Two atoms are equal when both side and type match, whichever instances they are.
			/// </summary>
			public override bool Equals(object obj)
			{
				Atom o = obj as Atom;
				return o != null && o.Side == this.Side && o.Type == this.Type;
			}

			public override string ToString()
			{
				return Side.ToString() + " " + Type.ToString();
			}

			public override int GetHashCode()
			{
				return base.GetHashCode ();
			}
		}
		
		[XmlSerializable()] public class Pair
		{
			public Atom Key;
			public Atom Value;

			public Pair() : this(null, null) {}
			public Pair(Atom Key, Atom Value){ this.Key = Key; this.Value = Value; }
			public override string ToString()
			{
				return this.Key.ToString() + " => " + this.Value.ToString();
			}
		}
		public int CompareTo(NamedOrderMapping other)
		{
			return Name.CompareTo(other.Name);
		}
	}
}
