/*
 * Wraps a column so that its text shows only for items that pass a predicate and is empty for all
 * others; values, colors and sorting still come from the original column through IndirectColumn.
 */
using System.Windows.Forms;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.UI.View
{
    public class ConditionalColumn<T, ColT> : IndirectColumn<T, ColT>
    {
        private readonly System.Predicate<T> Condition;

        public ConditionalColumn(Column<T, ColT> original, System.Predicate<T> condition)
            : base(original.Title, original.Style, original.GetField<ColT>(), original, original.Parent, original.VisibleByDefault)
        {
            Condition = condition;
        }

        public override string GetString(T item)
        {
            if (Condition(item))
                return base.GetString(item);
            return string.Empty;
        }
    }
}
