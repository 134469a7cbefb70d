/*
 * Shows each row item itself as the column value, read through one shared identity field, while
 * the constructors only vary title, alignment, comparer or style. Compare moves default values to
 * the end before handing the rest to Column.Compare, and the implicit conversions let a colorer or
 * style be used wherever a ThisColumn is expected.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.UI.View
{
    public class ThisColumn<T> : Column<T,T>
    {
        /// <summary>
        /// Shared by every ThisColumn&lt;T&gt;, so all of them read the row item directly.
        /// </summary>
        public static Field<T, T> ThisField = Singleton<ThisField<T>>.Instance;

        public ThisColumn()
            : base(ThisField) { }

        public ThisColumn(System.Windows.Forms.HorizontalAlignment align)
            : base(DefaultTitle, new ColumnStyle<T>(align), ThisField) { }

        public ThisColumn(IComparer<T> comparer)
            : base(DefaultTitle, new ColumnStyle<T>(comparer), ThisField) { }
        public ThisColumn(ColumnStyle<T> style)
            : base(DefaultTitle, style, ThisField) { }
        public ThisColumn(string title, ColumnStyle<T> style)
            : base(title, style, ThisField) { }
                
        /// <summary>
        /// Unlike Column.Compare, empty values (default(T)) sort last. For value types zero counts
        /// as empty, so for int 0 sorts after 5.
        /// </summary>
        public override int Compare(T x, T y)
        {
            bool xempty = object.Equals(x, default(T)),
                yempty = object.Equals(y, default(T));
            if (xempty | yempty)
            {
                // For reference types null equals default(T), so nulls end up last here and the
                // base's null-first branches are never reached.
                if (xempty == yempty)
                    return 0;
                else
                    if (xempty)
                        return 1;
                    else
                        return -1;
            }
            else
                return base.Compare(x, y);
        }

        public static implicit operator ThisColumn<T>(Colorer<T> colorer)
        {
            // The colorer is first turned into a ColumnStyle, then wrapped just like the style
            // conversion below.
            return new ThisColumn<T>((ColumnStyle<T>)colorer);
        }

        public static implicit operator ThisColumn<T>(ColumnStyle<T> style) 
        {
            return new ThisColumn<T>(style);
        }
    }
}
