using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Filtering.FilterDescriptions
{
	/// <summary>
	/// A named list of conditions over the fields of T; the filter it makes passes the items that
	/// meet every condition. Saved as the field, operation and expression of each condition.
	/// </summary>
	public class FilterDescription<T> : IXmlSerializable
	{
		public FieldProvider<T> FieldProvider { get; set; }
		public string Name { get; set; }
		public bool Generated { get; set; }
		public List<ICondition<T>> Conditions { get; } = new List<ICondition<T>>();

		/// <summary>
		/// Adds a condition on the named field with the operation of that name or text (the operation
		/// combos show the text); a null operation keeps the condition's default one.
		/// </summary>
		public void Add(string field, string operation, string expression)
		{
			ICondition<T> condition = FieldProvider[field].CreateCondition(this);
			if (operation != null)
				foreach (var op in condition.Operations)
					if (op.Name == operation || op.Text == operation)
						condition.Operation = op;
			condition.RightExpression = expression;
			Conditions.Add(condition);
		}

		public Filter<T> CreateFilter()
		{
			if (Conditions.Count == 0)
				return NoFilter<T>.Instance;
			var filters = new List<Filter<T>>();
			foreach (var condition in Conditions)
				filters.Add(condition.GetFilter());
			return new AndFilter<T>(filters);
		}

		public virtual Condition<T> CreateCondition<TValue>(FieldWrapper<T, TValue> field)
		{
			Condition<T> res;
			if (typeof(TValue) == typeof(bool))
				res = new BoolCondition<T>(FieldProvider, field as FieldWrapper<T, bool>);
			else if (typeof(TValue) == typeof(DateTime))
				res = new DateTimeCondition<T>(FieldProvider, field as FieldWrapper<T, DateTime>);
			else if (typeof(TValue).IsPrimitive || typeof(TValue) == typeof(decimal))
				res = new NumericalCondition<T, TValue>(FieldProvider, field);
			else
				res = new StringCondition<T, TValue>(FieldProvider, field, typeof(TValue) == typeof(string));
			foreach (var op in res.Operations)
			{
				res.Operation = op;
				break;
			}
			return res;
		}

		/// <summary>
		/// The conditions as text, joined by AND, as TORLAFEN.UI.View.FilterDescription parses it
		/// (such as "Realized P/L < -20").
		/// </summary>
		public override string ToString()
		{
			return string.Join(" AND ", Conditions);
		}

		#region IXmlSerializable

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			Name = reader.GetAttribute("Name");
			Generated = reader.GetAttribute("Generated") == "true";
			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (empty)
				return;
			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				Add(reader.GetAttribute("Field"), reader.GetAttribute("Operation"), reader.GetAttribute("Expression"));
				reader.Skip();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("Name", Name);
			writer.WriteAttributeString("Generated", Generated ? "true" : "false");
			foreach (var condition in Conditions)
			{
				writer.WriteStartElement("Condition");
				writer.WriteAttributeString("Field", condition.Field);
				writer.WriteAttributeString("Operation", condition.Operation.Name);
				writer.WriteAttributeString("Expression", condition.RightExpression);
				writer.WriteEndElement();
			}
		}

		#endregion
	}
}
