/*
 * Builds an ordered list of display columns for items of type T. Columns may be added directly,
 * inserted, or imported from another view. Each path sends them through the lazy Filter, whose
 * Transform keeps titles distinct by appending spaces. Importing a view of a nested type SubT
 * first wraps each of its columns with GetComposite against a column that reads SubT from T.
 * AutoExtView fills a view by reflection over the public instance properties and fields of T.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.UI.View {
  public class ExtView<T> {
    /// <summary>
    /// Shared instance from Singleton, distinct from the DefaultColumn that the parameterless
    /// constructor creates for each view.
    /// </summary>
    protected static ThisColumn<T> ThisColumn = Singleton<ThisColumn<T>>.Instance;
    public ThisColumn<T> DefaultColumn; 
    public ExtView() : this(new ThisColumn<T>()) {      
    }
    
    public List<IColumn<T>> Columns = new List<IColumn<T>>();
    public ExtView(ThisColumn<T> defaultColumn, params IColumn<T>[] columns) {      
      DefaultColumn = defaultColumn;
      AddColumns(columns);
    }

    public void AddView(ExtView<T> view) {
      // SubT is T here, and the shared ThisColumn serves as the compositing column for every
      // column of the other view.
      AddView(Singleton<ThisColumn<T>>.Instance, view);
    }

    public void AddView<SubT>(Column<T, SubT> col, ExtView<SubT> view) {
      AddView(col, view, false);
    }

    public void AddView<SubT>(Column<T, SubT> col, ExtView<SubT> view, bool excludeThisField) {
      // With excludeThisField set, ThisColumn entries of the sub-view are dropped before
      // compositing.
      if (excludeThisField) {
        Columns.AddRange(Filter(Compositor(
          col, Tools.Filter(view.Columns, o => !(o is ThisColumn<SubT>)))));
      } else {
        Columns.AddRange(Filter(Compositor(col, view.Columns)));
      }
    }

    public void AddColumns(params IColumn<T>[] columns) {
      Columns.AddRange(Filter(columns));
    }

    /// <summary>
    /// Adds columns of one column class.
    /// </summary>
    public void AddColumns<ColumnT>(params ColumnT[] columns) where ColumnT : IColumn<T> {
      foreach (ColumnT column in columns)
        AddColumns((IColumn<T>)column);
    }

    public void AddColumns(IEnumerable<IColumn<T>> columns) {
      Columns.AddRange(Filter(columns));
    }

    public void InsertColumns(int index, params IColumn<T>[] columns) {
      // An index equal to or past Count appends instead; a negative index reaches InsertRange,
      // which throws ArgumentOutOfRangeException.
      if (index > Columns.Count - 1) {
        AddColumns(columns);
        return;
      }      
      Columns.InsertRange(index, Filter(columns));    
    }

    public void RemoveColumns(params string[] names) {
      foreach (string name in names) {
        // Titles must match exactly, so a duplicate renamed with trailing spaces by Transform
        // survives removal of the plain name.
        Columns.RemoveAll(c => c.Title == name);
      }
    }

    /// <summary>
    /// A column showing the named property (or field) of the items.
    /// </summary>
    public static IColumn<T> NewColumn(string title, string fieldName) {
      // The cast from string to Field<T, object> goes through a conversion operator that Field
      // declares, building the field from its name.
      return new TORLAFEN.UI.View.Column<T, object>(title, TORLAFEN.UI.View.Column<T, object>.DefaultStyle, (BRIRETO.Filtering.Fields.Field<T, object>)fieldName);
    }

    /// <summary>
    /// A column showing what the callback reads from each item.
    /// </summary>
    public static IColumn<T> NewColumn<ColT>(string title, Field<T, ColT>.ReadCallback read) {
      return new TORLAFEN.UI.View.Column<T, ColT>(title, TORLAFEN.UI.View.Column<T, ColT>.DefaultStyle, read);
    }

    public IColumn<T> this[string title] {
      // Leading spaces are ignored on both sides, trailing ones are not, so "Name " added as a
      // renamed duplicate is found only by that padded title. Returns null when no column matches.
      get { return Columns.Find(col => col.Title.TrimStart() == title.TrimStart()); }
    }

    /// <summary>
    /// Nested shorthand that fixes the item type to T; the (title, style) forms pass the title as
    /// the field argument as well.
    /// </summary>
    public class Column<ColT> : TORLAFEN.UI.View.Column<T, ColT> {
      public Column() {}
      public Column(string title) : base(title) { }
      public Column(string title, bool visibleByDefault) 
        : base(title, visibleByDefault) { }
      public Column(ColumnStyle<ColT> style) : base(style) { }
      public Column(string title, ColumnStyle<ColT> style) 
        : base(title, style, title) { }

      public Column(Field<T, ColT> field) : base(field) { }
      public Column(string title, Field<T, ColT> field) 
        : base(title, DefaultStyle, field ) { }
      public Column(string title, Field<T, ColT> field, bool visibleByDefault)
        : base(title, DefaultStyle, field, visibleByDefault) { }

      public Column(string title, Field<T, ColT>.ReadCallback field) 
        : base(title, DefaultStyle, field ) { }
      public Column(string title, Field<T, ColT>.ReadCallback field, bool visibleByDefault)
        : base(title, DefaultStyle, field, visibleByDefault) { }
      public Column(string title, ColumnStyle<ColT> style, Field<T, ColT> field) 
        : base(title, style, field) { }

      public Column(string title, Formatter<ColT> formatter, Field<T, ColT> field)
        : base(title, new ColumnStyle<ColT>(formatter), field) { }
      public Column(string title, Formatter<ColT> formatter, Field<T, ColT>.ReadCallback field)
        : base(title, new ColumnStyle<ColT>(formatter), field) { }

      public Column(string title, 
                    ColumnStyle<ColT> style, 
                    Field<T, ColT>.ReadCallback field) 
        : base(title, style, field) { }

      public Column(string title,
                    ColumnStyle<ColT> style,
                    Field<T, ColT> field,
                    bool visibleByDefault)
        : base(title, style, field, visibleByDefault) { }

      public Column(string title,
                    ColumnStyle<ColT> style,
                    Field<T, ColT>.ReadCallback field,
                    bool visibleByDefault)
        : base(title, style, field, visibleByDefault) { }

	    public Column(string title, ColumnStyle<ColT> style, int widthpercent)
		    : base(title, style, title, widthpercent) { }
	    public Column(string title, Field<T, ColT> field, int widthpercent)
		    : base(title, DefaultStyle, field, widthpercent) { }
	    public Column(string title, Field<T, ColT> field, bool visibleByDefault, int widthpercent)
		    : base(title, DefaultStyle, field, visibleByDefault, widthpercent) { }
	    public Column(string title, Field<T, ColT>.ReadCallback field, int widthpercent)
		    : base(title, DefaultStyle, field, widthpercent) { }
	    public Column(string title, Field<T, ColT>.ReadCallback field, bool visibleByDefault, int widthpercent)
		    : base(title, DefaultStyle, field, visibleByDefault, widthpercent) { }
	    public Column(string title, ColumnStyle<ColT> style, Field<T, ColT> field, int widthpercent)
		    : base(title, style, field, widthpercent) { }

	    public Column(string title,
					    ColumnStyle<ColT> style,
					    Field<T, ColT>.ReadCallback field,
					    int widthpercent)
		    : base(title, style, field, widthpercent) { }
    }

    /// <summary>
    /// Lazily yields each sub-view column wrapped by GetComposite with col, giving a column over T.
    /// </summary>
    private IEnumerable<IColumn<T>> Compositor<SubT>(Column<T, SubT> col, IEnumerable<IColumn<SubT>> list) {
      foreach (IColumn<SubT> item in list) {
        yield return item.GetComposite(col);                
      }
    }

    /// <summary>
    /// Lazy, so Transform runs while AddRange or InsertRange consumes the sequence, checking
    /// Columns as it is at that moment; a null from Transform drops the column.
    /// </summary>
    private IEnumerable<IColumn<T>> Filter(IEnumerable<IColumn<T>> list){
      foreach (IColumn<T> item in list) {
        IColumn<T> c = Transform(item);
        if (c != null) {
          yield return c;
        }
      }
    }

    protected virtual IColumn<T> Transform(IColumn<T> col) {
      // On a title clash the column is renamed with one more trailing space and checked again:
      // with "Price" and "Price " already present, a new "Price" becomes "Price  ".
      if (Columns.Find(c => c.Title == col.Title) != null) {
        return Transform(col.Rename(col.Title + " "));
      } else {
        return col;  
      }
    }

    public virtual void SortColumns() {
      // string.CompareTo compares with the current culture; SortColumnsFull orders by FullTitle
      // the same way.
      Columns.Sort((c1, c2) => c1.Title.CompareTo(c2.Title));
    }

    public virtual void SortColumnsFull() {
      Columns.Sort((c1, c2) => c1.FullTitle.CompareTo(c2.FullTitle));
    }
  }

  public class AutoExtView<T> : ExtView<T> {
    public AutoExtView()
      : base() {
      // Properties are added before fields, each titled by ExpandCamelCasing on its name, with the
      // member name itself passed as the field argument.
      foreach (PropertyInfo pi in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
        AddCol(pi.PropertyType, pi.Name);
      }
      foreach (FieldInfo pi in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
        AddCol(pi.FieldType, pi.Name);
      }
    }
    private void AddCol(Type type, string name) {
      // Matching is by the type's short name: int gets an Int32 column, DateTime gets a
      // UTCTodaysTimeFormatter, and anything else, including int? whose Name is Nullable`1,
      // becomes a string column.
      if (type.Name == "Int32") {
        AddColumns(new Column<Int32>(Tools.ExpandCamelCasing(name), name));
      } else if (type.Name == "DateTime") {
        AddColumns(
          new Column<DateTime>(Tools.ExpandCamelCasing(name), new UTCTodaysTimeFormatter(),
                               name));
      } else {
        AddColumns(new Column<string>(Tools.ExpandCamelCasing(name), name));
      }
    }
  }
}
