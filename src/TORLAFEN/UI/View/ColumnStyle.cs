using System.Collections.Generic;
using System.Windows.Forms;

namespace TORLAFEN.UI.View
{
    /// <summary>
    /// How a column shows its values: text, colours, font, alignment and sort order.
    /// </summary>
    public class ColumnStyle<T>
    {
        public static readonly Formatter<T> DefaultFormatter = new Formatter<T>();
        public static readonly Colorer<T> DefaultColorer = new Colorer<T>();
        public static readonly IComparer<T> DefaultComparer = Comparer<T>.Default;

        public Formatter<T> Formatter;
        public Colorer<T> Colorer;
        /// <summary>
        /// No constructor sets the font styler; each style gets its own default one.
        /// </summary>
        public FontStyler<T> FontStyler = new FontStyler<T>();
        public IComparer<T> Comparer;
        public HorizontalAlignment Align;

        /// <summary>
        /// The shorter constructors fill in the shared static defaults, so every column built that
        /// way uses the same formatter, colorer and comparer instances.
        /// </summary>
        public ColumnStyle() : this(DefaultFormatter, HorizontalAlignment.Left, DefaultColorer, DefaultComparer) { }
        public ColumnStyle(HorizontalAlignment align) : this(DefaultFormatter, align, DefaultColorer, DefaultComparer) { }
        public ColumnStyle(IComparer<T> comparer) : this(DefaultFormatter, HorizontalAlignment.Left, DefaultColorer, comparer) { }
        public ColumnStyle(Formatter<T> formatter) : this(formatter, HorizontalAlignment.Left, DefaultColorer, DefaultComparer) { }
        public ColumnStyle(Formatter<T> formatter, IComparer<T> comparer) : this(formatter, HorizontalAlignment.Left, DefaultColorer, comparer) { }
        public ColumnStyle(Colorer<T> colorer) : this(DefaultFormatter, HorizontalAlignment.Left, colorer, DefaultComparer) { }
        public ColumnStyle(Colorer<T> colorer, IComparer<T> comparer) : this(DefaultFormatter, HorizontalAlignment.Left, colorer, comparer) { }

        public ColumnStyle(Formatter<T> formatter, HorizontalAlignment align, Colorer<T> colorer, IComparer<T> comparer)
        {
            Formatter = formatter;
            Align = align;
            Colorer = colorer;
            Comparer = comparer;
        }

        /// <summary>The alignment a column has unless it asks for another.</summary>
        public const HorizontalAlignment DefaultAlign = HorizontalAlignment.Left;

        /// <summary>Values shown through a .NET format string, e.g. "0.##%".</summary>
        public ColumnStyle(string format, HorizontalAlignment align, Colorer<T> colorer, IComparer<T> comparer)
            : this(new StringFormatter<T>(format), align, colorer, comparer)
        {
        }

        /// <summary>
        /// Lets a formatter or colorer be passed where a style is expected, with the other parts
        /// defaulted.
        /// </summary>
        public static implicit operator ColumnStyle<T>(Formatter<T> formatter)
        {
            return new ColumnStyle<T>(formatter);
        }

        public static implicit operator ColumnStyle<T>(Colorer<T> colorer)
        {
            return new ColumnStyle<T>(colorer);
        }
    }
}
