/*
 * Defines list-view columns that read a value of type ColT from each row of type T, and turn it
 * into text, colors, font style, sort order and filters through a ColumnStyle. Column holds the
 * field and the style. IndirectColumn reuses another column under a new title and forwards text,
 * color, value and condition building to it. CompositeColumn shows an inner column's value for an
 * outer row by first mapping the row through an outer field. GetComposite and Rename are how
 * callers build these wrappers from an existing column.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.UI.View
{
    /// <summary>
    /// A column of a list view, whatever the type of its values.
    /// </summary>
    public interface IColumn<T> : IFieldWrapper<T>, IComparer<T>
    {
        string LocalizedTitle { get; }
        int WidthPercent { get; }
        bool VisibleByDefault { get; }
        bool Accessible { get; }
        bool IsSortable { get; }
        HorizontalAlignment Align { get; }
        ICondition<T> CreateCondition(FilterDescription<T> filterDescription);
        IColumn<T> CreateConditional(System.Predicate<T> predicate);
        string GetString(T item);
        void SetString(T item, string value);
        Color GetColor(T item);
        Color GetBackColor(T item);
        FontStyle GetFontSyle(T item);
        IEnumerable<string> GetStrings(IEnumerable<T> items);
        IEnumerable<Filter<T>> GetSampleFilters(T item, IEnumerable<T> items);
        IColumn<OuterT> GetComposite<OuterT>(Column<OuterT, T> outer);
        IColumn<T> Rename(string newTitle);
    }

    public class Column<T, ColT> : FieldWrapper<T, ColT>, IColumn<T>
    {
        public readonly ColumnStyle<ColT> Style;

        public static Field<T, ColT> NoField = Singleton<NoField<T, ColT>>.Instance;

        /// <summary>
        /// Statics are per closed generic type, so each pair of T and ColT has its own defaults;
        /// DefaultTitle is the value type's name, e.g. Double for double.
        /// </summary>
        public static string DefaultTitle = typeof(ColT).Name;
        public static ColumnStyle<ColT> DefaultStyle = Singleton<ColumnStyle<ColT>>.Instance;

        public string LocalizedTitle
        {
            // Surrounding spaces are trimmed from the title before the localization lookup.
            get { return Resources.Localize(Title.Trim()); }
        }

        protected readonly int m_WidthPercent;
        public int WidthPercent
        {
            get { return m_WidthPercent; }
        }

        public virtual ICondition<T> CreateCondition(FilterDescription<T> filterDescription)
        {
            return filterDescription.CreateCondition<ColT>(this);
        }

        public virtual IColumn<T> CreateConditional(System.Predicate<T> predicate)
        {
            return new ConditionalColumn<T, ColT>(this, predicate);
        }

        protected readonly bool m_VisibleByDefault;
        public bool VisibleByDefault
        {
            get { return m_VisibleByDefault; }
        }

        public virtual bool Accessible
        {
            get { return true; }
        }

        /// <summary>
        /// Copies the title, style, field, parent and width, but the copy is always visible by
        /// default, whatever the source says.
        /// </summary>
        public Column(Column<T, ColT> copy)
            : this(copy.Title, copy.Style, copy.Field, copy.Parent, copy.WidthPercent)
        {
        }
        public Column()
            : this(DefaultTitle) 
        {
        }

        public Column(string title)
            : this(title, DefaultStyle, title)
        {
        }
        public Column(string title, Field<T, ColT> field)
            : this(title, DefaultStyle, field)
        {
        }
        public Column(string title, bool visibleByDefault)
            : this(title, DefaultStyle, title, visibleByDefault) 
        {
        }
        public Column(ColumnStyle<ColT> style)
            : this(DefaultTitle, style, DefaultTitle) 
        {
        }

        public Column(Field<T, ColT> field)
            : this(DefaultTitle, DefaultStyle, field)
        {
        }
        public Column(string title, ColumnStyle<ColT> style, Field<T, ColT> field)
            : this(title, style, field, string.Empty) 
        {
        }
        public Column(string title, ColumnStyle<ColT> style, Field<T, ColT> field, int widthpercent)
            : this(title, style, field, string.Empty, widthpercent)
        {
        }
        public Column(string title, ColumnStyle<ColT> style, Field<T, ColT> field, bool visibleByDefault)
            : this(title, style, field, string.Empty, visibleByDefault) 
        {
        }
        public Column(string title, ColumnStyle<ColT> style, Field<T, ColT> field, bool visibleByDefault, int widthpercent)
            : this(title, style, field, string.Empty, visibleByDefault, widthpercent) 
        {
        }
        public Column(string title, ColumnStyle<ColT> style, Field<T, ColT> field, string parent)
            : this(title,style,field,parent, true) 
        {
        }
        public Column(string title, ColumnStyle<ColT> style, Field<T, ColT> field, string parent, int widthpercent)
            : this(title, style, field, parent, true, widthpercent)
        {
        }

        public Column(string title, ColumnStyle<ColT> style, Field<T, ColT> field, string parent, bool visibleByDefault)
            :this(title,style,field,parent,visibleByDefault, 0) {}
        /// <summary>
        /// Every other constructor ends here; unless given, the parent is empty, visibility is true
        /// and width is 0.
        /// </summary>
        public Column(string title, ColumnStyle<ColT> style, Field<T, ColT> field, string parent, bool visibleByDefault, int widthpercent)
            : base(title, field, parent)
        {
            m_VisibleByDefault = visibleByDefault;
            Style = style;
            m_WidthPercent = widthpercent;
        }

        public override ColT Get(T item)
        {
            return Field.Get(item);
        }
        public override void Set(T item, ColT value)
        {
            Field.Set(item, value);
        }

        /// <summary>
        /// Null rows sort before all others and two nulls are equal; otherwise the style's comparer
        /// orders the column values read by the indexer.
        /// </summary>
        public virtual int Compare(T x, T y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            return Style.Comparer.Compare(this[x], this[y]);
        }

        public bool IsSortable
        {
            // A column can sort if its style sets its own comparer, or if Tools reports the value
            // type as sortable.
            get { return Style.Comparer != Comparer<ColT>.Default || Tools.IsSortableType<ColT>(); }
        }

        public virtual string GetString(T item)
        {
            return Style.Formatter.Get(this[item]);
        }

        public virtual void SetString(T item, string value)
        {
            // Parses with the style's formatter and writes back through the indexer, so a
            // formatter that can't parse throws here, as NamedFormatter does for unknown text.
            this[item] = Style.Formatter.Parse(value);
        }

        public virtual Color GetColor(T item)
        {
            // The colorer sees the column's value, not the row, so a MoneyColorer, for example,
            // colors by the sign of this cell.
            return Style.Colorer.Get(this[item]);
        }

        public virtual Color GetBackColor(T item)
        {
            return Style.Colorer.GetBackColor(this[item]);
        }

        public virtual FontStyle GetFontSyle(T item)
        {
            return Style.FontStyler.Get(this[item]);
        }

        public HorizontalAlignment Align
        {
            get { return Style.Align; }
        }

        public IEnumerable<string> GetStrings(IEnumerable<T> items)
        {
            foreach (var item in items)
                yield return GetString(item);
        }

        public Filter<T> GetFieldFilter(Filter<ColT> filter)
        {
            return new FieldFilter<T, ColT>(this, filter);
        }

        public Filter<T> GetFilter(T item)
        {
            // The filter is built from this row's value, read directly from the field rather than
            // through Get overrides.
            return new FieldFilter<T, ColT>(this, Field.Get(item));
        }

        /// <summary>
        /// The base yields just the one filter from GetFilter; the item list isn't used here.
        /// </summary>
        public virtual IEnumerable<Filter<T>> GetSampleFilters(T item, IEnumerable<T> items)
        {
            yield return GetFilter(item);
        }

        public IColumn<OuterT> GetComposite<OuterT>(Column<OuterT, T> outer)
        {
            // A ThisField column shows the row itself, so its composite is a plain column over the
            // outer field, with the style cast to ColumnStyle<T>. Other columns get a
            // CompositeColumn whose parent path joins the outer title and this column's parent;
            // e.g. Customer and Address give Customer.Address.
            if (this.Field is ThisField<T>)
                return new Column<OuterT, T>(Title, this.Style as ColumnStyle<T>, outer.Field, outer.Parent);
            else
                return new CompositeColumn<OuterT, T, ColT>(Title, Style, outer.Field, this,
                    outer.Title + "." + this.Parent);
        }

        public IColumn<T> Rename(string newTitle)
        {
            // The renamed column keeps this column's style, field, parent and visibility, and
            // forwards text, colors and values here.
            return new IndirectColumn<T, ColT>(newTitle, Style, Field, this, Parent, VisibleByDefault);
        }
    }

    /// <summary>
    /// GetBackColor and GetFontSyle aren't forwarded: they apply this column's own style to the
    /// value that Get fetches from the template.
    /// </summary>
    public class IndirectColumn<T, ColT> : Column<T, ColT>
    {
        private Column<T, ColT> m_template;

        /// <summary>
        /// The width always comes from the template, while the title, style, field and visibility
        /// are passed in.
        /// </summary>
        public IndirectColumn(string title, ColumnStyle<ColT> style, Field<T, ColT> Field, Column<T, ColT> template, string parent, bool visibleByDefault)
            : base(title, style, Field, parent, visibleByDefault, template.WidthPercent)
        {
            m_template = template;
        }

        public override string GetString(T item)
        {
            return m_template.GetString(item);
        }
        public override Color GetColor(T item)
        {
            return m_template.GetColor(item);
        }
        public override void  SetString(T item, string value)
        {
 	        m_template.SetString(item, value);
        }

        public override ColT Get(T item)
        {
            return m_template.Get(item);
        }

        public override bool Accessible
        {
            get { return m_template.Accessible; }
        }

        /// <summary>
        /// Condition building is delegated to the template, called through its FieldWrapper type.
        /// </summary>
        public override BRIRETO.Filtering.Conditions.Condition<T> CreateCondition(BRIRETO.Filtering.FilterDescriptions.FilterDescription<T> filterDescription)
        {
            return ((FieldWrapper<T, ColT>)m_template).CreateCondition(filterDescription);
        }
    }

    /// <summary>
    /// Maps an outer row to the inner row through the outer field, then asks the inner column for
    /// text, color, value or editing.
    /// </summary>
    public class CompositeColumn<OuterT, T, ColT> : Column<OuterT, ColT>
    {
        private Column<T, ColT> m_template;
        private Field<OuterT, T> m_field;

        /// <summary>
        /// Visibility follows the template, the width is 0, and the base field comes from the
        /// template's Composite with the outer field.
        /// </summary>
        public CompositeColumn(string title, ColumnStyle<ColT> style, Field<OuterT, T> outer, Column<T, ColT> template, string parent)
            : base(title, style, template.Composite(outer), parent, template.VisibleByDefault)
        {
            m_template = template;
            m_field = outer;
        }

        public override string GetString(OuterT item)
        {
            return m_template.GetString(m_field[item]);
        }
        public override Color GetColor(OuterT item)
        {
            return m_template.GetColor(m_field[item]);
        }
        public override void SetString(OuterT item, string value)
        {
            m_template.SetString(m_field[item], value);
        }

        public override ColT Get(OuterT item)
        {
            return m_template.Get(m_field[item]);
        }

        public override bool Accessible
        {
            get { return m_template.Accessible; }
        }
    }
}
