using System;

namespace BRIRETO.Filtering.Filters
{
	/// <summary>
	/// Accepts the values whose text equals the given text, ignoring case.
	/// </summary>
	public class StringEqualFilter<T> : Filter<T>
	{
		private readonly string _text;

		public StringEqualFilter(string text)
		{
			_text = text;
		}

		public override bool Test(T item)
		{
			return string.Equals(item == null ? string.Empty : item.ToString(), _text, StringComparison.InvariantCultureIgnoreCase);
		}

		public override string ToString()
		{
			return string.Format("= '{0}'", _text);
		}
	}
}
