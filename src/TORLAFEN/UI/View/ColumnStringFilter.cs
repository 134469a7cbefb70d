using BRIRETO.Filtering.Filters;

namespace TORLAFEN.UI.View
{
	/// <summary>
	/// Tests the text a column shows for an item against a filter of strings.
	/// </summary>
	public class ColumnStringFilter<T> : Filter<T>
	{
		IColumn<T> m_Column;
		Filter<string> m_Filter;
		public ColumnStringFilter(IColumn<T> column, Filter<string> filter)
		{
			m_Column = column;
			m_Filter = filter;
		}
		public override bool Test(T item)
		{
			return m_Filter.Test(m_Column.GetString(item));
		}
	}
}
