/*
 * Gives a per-item font style, Default in the base class, and converts that style type's flags to
 * System.Drawing.FontStyle flags.
 */
using System.Drawing;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.UI.View
{
    public class FontStyler<T> : Field<T, FontStyle>
    {
        public override FontStyle Get(T item)
        {
            return FontStyle.Default;
        }

        public static System.Drawing.FontStyle Convert(FontStyle FontStyle)
        {
            // Starts from Regular and ORs in each System.Drawing flag whose counterpart is set, so
            // Bold plus Italic gives Bold | Italic and no flags gives Regular.
            System.Drawing.FontStyle s = System.Drawing.FontStyle.Regular;
            if ((FontStyle & FontStyle.Bold) != 0)
                s |= System.Drawing.FontStyle.Bold;
            if ((FontStyle & FontStyle.Italic) != 0)
                s |= System.Drawing.FontStyle.Italic;
            if ((FontStyle & FontStyle.Regular) != 0)
                s |= System.Drawing.FontStyle.Regular;
            if ((FontStyle & FontStyle.Strikeout) != 0)
                s |= System.Drawing.FontStyle.Strikeout;
            if ((FontStyle & FontStyle.Underline) != 0)
                s |= System.Drawing.FontStyle.Underline;

            return s;
        }
    }
}
