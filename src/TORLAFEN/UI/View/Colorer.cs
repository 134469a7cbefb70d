/*
 * Maps item values to display colors for list cells. The base colorer gives Color.Empty for both
 * text and background. FieldColorer takes its text color from another field, and MoneyColorer
 * picks a color by the sign of the value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.UI.View
{
    public class Colorer<T> : Field<T, Color>
    {
        public override Color Get(T item)
        {
            return Color.Empty;
        }
        public virtual Color GetBackColor(T item)
        {
            return Color.Empty;
        }
    }
    public class FieldColorer<T> : Colorer<T>
    {
        protected Field<T, Color> Field;
        public FieldColorer(Field<T, Color>.ReadCallback callback)
            : this(new DelegateField<T, Color>(callback))
        {
        }
        public FieldColorer(Field<T, Color> field)
        {
            Field = field;
        }

        public override Color Get(T item)
        {
            return Field[item];
        }
    }

    public class MoneyColorer<T> : Colorer<T>
    {
        private readonly Color[] Colors;
        public MoneyColorer(Color Zero)
            : this(Color.Green, Color.Red, Zero)
        {
        }
        public MoneyColorer()
            : this(Color.Green, Color.Red, SystemColors.WindowText)
        {
        }
        public MoneyColorer(Color positive, Color negative, Color zero)
        {
            Colors = new Color[] { negative, zero, positive };
        }

        public override Color Get(T item)
        {
            // Compares the value with default(T) and shifts the sign into the range 0..2. For
            // example, -5 gives -1 and index 0, the negative color; 0 gives the zero color; 7
            // gives the positive color. The back color stays Empty.
            return Colors[Math.Sign(Comparer<T>.Default.Compare(item, default(T))) + 1];
        }
    }
}
