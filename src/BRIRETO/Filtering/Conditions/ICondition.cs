/*
 * Contract for one filter condition over items of T: field name, operator and right-hand text, the
 * settable ones marked for XML serialization, from which GetFilter builds a filter.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using BRIRETO.Filtering.Fields;
using TORLAFEN;

namespace BRIRETO.Filtering.Conditions
{
	public interface ICondition<T>
	{
		[XmlSerializable]
		string Field { get; }
		[XmlSerializable]
		string RightExpression { get; set; }

		IEnumerable<Operation> Operations { get; }
		string ReadableExpression { get; }
		[XmlSerializable]
		Operation Operation { get; set; }

		Filter<T> GetFilter();
		Field<T, TValue> GetField<TValue>(string fieldName);
		void SetDefaultValue(T prototype);
		IEnumerable<IFieldWrapper<T>> GetOneTypeFieldHolders(bool includeThis);
	}
}
