/*
 * Holds a font as three editable values, family name, size and style, and builds the
 * System.Drawing Font from them only when it is read. That Font is cached and dropped whenever a
 * setter changes a value. Implicit conversions let the type stand in for Font and back.
 * StoredFontConverter shows it in a property grid as "Family,Size,Style" text with expandable
 * parts and rebuilds it from those parts, correcting unknown family names and out-of-range sizes.
 * StoredFontEditor runs the standard font editor on the unwrapped Font, and FontFamilyConverter
 * limits Family to installed families.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Collections;

namespace TORLAFEN.UI
{
    /// <summary>
    /// Storable font class
    /// </summary>
    [TypeConverter(typeof(StoredFontConverter))]
    [Editor(typeof(StoredFontEditor), typeof(UITypeEditor))]
    public class StoredFont
    {
        /// <summary>
        /// Cached Font built lazily by the Font getter; null means it must be rebuilt from family,
        /// size and style.
        /// </summary>
        private Font _Font;
        private FontStyle _Style;

        /// <summary>
        /// ctor
        /// </summary>
        public StoredFont() : this(FontFamily.GenericSansSerif.Name, 7.0f) { }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="family"></param>
        /// <param name="emSize"></param>
        public StoredFont(string family, float emSize) : this(family, emSize, FontStyle.Regular) { }

        private string _Family = string.Empty;
        private float _Size = 7.0f;

        /// <summary>
        /// Full ctor
        /// </summary>
        /// <param name="family"></param>
        /// <param name="emSize"></param>
        /// <param name="style"></param>
        public StoredFont(string family, float emSize, FontStyle style)
        {
            _Family = family;
            // The constructor keeps the absolute size but, unlike the Size setter, does not reject
            // sizes of 1 or less: -9 becomes 9 and 0.5 stays 0.5.
            _Size = Math.Abs(emSize);
            _Style = style;
        }

        /// <summary>
        /// Font value
        /// </summary>
        [Browsable(false)]
        public Font Font
        {
            get
            {
                if (_Font == null)
                {
                    // If the first attempt throws, creation is retried once with the generic
                    // sans-serif family.
                    try
                    {
                        _Font = new Font(Family, Size, Style);
                    }
                    catch
                    {
                        // The fallback overwrites the stored family, so Family and ToString report
                        // the sans-serif name afterwards. The style is kept if that family
                        // supports it, otherwise Regular if supported, otherwise Italic.
                        _Family = FontFamily.GenericSansSerif.Name;
                        if (!FontFamily.GenericSansSerif.IsStyleAvailable(_Style))
                            if (FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Regular))
                                _Style = FontStyle.Regular;
                            else
                                _Style = FontStyle.Italic;
                        _Font = new Font(Family, Size, Style);
                    }
                }
                return _Font;
            }
            set
            {
                // Goes through the property setters, so only changed values clear the cache and a
                // size of 1 or less is ignored.
                Family = value.FontFamily.Name;
                Size = value.Size;
                Style = value.Style;
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="Font"></param>
        public StoredFont(Font Font)
        {
            // Fields start at an empty family, size 7 and Regular, so a Font of size 1 yields a
            // StoredFont of size 7.
            this.Font = Font;
        }

        /// <summary>
        /// Family name
        /// </summary>
        [XmlSerializable]
        [TypeConverter(typeof(FontFamilyConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor(typeof(System.Drawing.Design.FontNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Family of font")]
        [DefaultValue("Microsoft Sans Serif")]
        [DisplayName("Family")]
        public string Family
        {
            get
            {
                return _Family;
            }
            set
            {
                if (_Family != value)
                {
                    _Family = value;
                    _Font = null;
                }
            }
        }
        
        /// <summary>
        /// Em Size
        /// </summary>
        [XmlSerializable]
        [Description("Size of font")]
        [DefaultValue(7)]
        [DisplayName("Size")]
        public float Size
        {
            get
            {
                return _Size;
            }
            set
            {
                // Sizes of 1 or less are ignored and keep the previous value; for example, setting
                // 0.5 on a 9-point font leaves it at 9.
                if (_Size != value && value > 1f)
                {
                    _Size = value;
                    _Font = null;
                }
            }
        }

        /// <summary>
        /// Font style
        /// </summary>
        [XmlSerializable]
        [DefaultValue(typeof(FontStyle), "Regular")]
        [Description("Extended styles of font")]
        [DisplayName("Style")]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public FontStyle Style
        {
            get
            {
                return _Style;
            }
            set
            {
                if (_Style != value)
                {
                    _Style = value;
                    _Font = null;
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // This text is used for display, for equality and for hashing: family F at size 9,
            // Bold, gives "F,9,Bold". Size is formatted with the current culture, so 8.5 may
            // appear as "8,5".
            return string.Format("{0},{1},{2}", Family, Size, Style);
        }
        /// <summary>
        /// </summary>
        /// <param name="Font"></param>
        /// <returns></returns>
        public static implicit operator StoredFont(Font Font)
        {
            // Null maps to null, so null Font values convert without throwing.
            if (Font == null) return null;
            return new StoredFont(Font);
        }

        /// <summary>
        /// </summary>
        /// <param name="Font"></param>
        /// <returns></returns>
        public static implicit operator Font(StoredFont Font)
        {
            if ((object)Font == null) return null;
            // Returns the cached Font, so every conversion of the same unchanged StoredFont yields
            // the same Font instance.
            return Font.Font;
        }

        /// <summary>
        /// </summary>
        /// <param name="one"></param>
        /// <param name="two"></param>
        /// <returns></returns>
        public static bool operator !=(StoredFont one, Font two)
        {
            return !(one == two);
        }

        /// <summary>
        /// </summary>
        /// <param name="one"></param>
        /// <param name="two"></param>
        /// <returns></returns>
        public static bool operator ==(StoredFont one, Font two)
        {
            // The casts to object make these null checks compare references only, not call this
            // operator again. Two nulls are equal; otherwise family name, size and style are
            // compared field by field without building a Font.
            if ((object)one == null) return (object)two == null;
            if (two == null) return false;
            return one._Family == two.FontFamily.Name && one._Size == two.Size && one._Style == two.Style;
        }

        /// <summary>
        /// Clones font
        /// </summary>
        /// <returns></returns>
        public StoredFont Clone()
        {
            // Copies through the setters onto a default instance, so a source size of 1 or less
            // becomes the default 7 in the clone.
            return new StoredFont { Family = this.Family, Size = this.Size, Style = this.Style };
        }

        /// <summary>
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality is by ToString text, so an object of any type whose ToString matches the
            // "Family,Size,Style" text compares equal.
            return obj != null && ToString().Equals(obj.ToString());
        }
        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
    /// <summary>
    /// </summary>
    public class StoredFontConverter : LocalizedExpandableObjectConverter
    {
        /// <summary>
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // String conversion is always offered so the grid can show the collapsed value.
            if (destinationType == typeof(string)) return true;
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Produces the "Family,Size,Style" text of StoredFont.ToString.
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            var res = base.ConvertFrom(context, culture, value);
            // A Font produced by the base conversion is wrapped so the property keeps its
            // StoredFont type; any other result is passed through unchanged.
            if (res != null && res is Font) return new StoredFont((Font)res);
            return res;
        }

        /// <summary>
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(Font)) return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the property grid rebuild the value through CreateInstance
            // whenever an expanded sub-property is edited.
            return true;
        }

        /// <summary>
        /// </summary>
        /// <param name="context"></param>
        /// <param name="propertyValues"></param>
        /// <returns></returns>
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            float size = GetFontSize(context, propertyValues);

            // The dictionary holds the sub-property values under the names Family, Size and Style.
            // Family and size are corrected before a new StoredFont is built.
            return new StoredFont(GetFontFamily(propertyValues), size, (FontStyle)propertyValues["Style"]);
        }
        private static string GetFontFamily(IDictionary propertyValues)
        {
            var famname = (string)propertyValues["Family"];
            // An exact installed name is kept. Otherwise the first installed family whose name
            // starts with the typed text is used, and if none matches, the generic sans-serif
            // family is used.
            if (!FontFamily.Families.Any(f => f.Name == famname))
            {
                var fFamily = FontFamily.Families.FirstOrDefault(o => o.Name.StartsWith(famname)) ?? FontFamily.GenericSansSerif;
                famname = fFamily.Name;
            }
            return famname;
        }

        private float GetFontSize(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            var size = (float)propertyValues["Size"];
            // Reads the ValueRangeAttribute on the edited property; without one, a new default
            // ValueRangeAttribute stands in.
            var rng = (ValueRangeAttribute)context.PropertyDescriptor.Attributes[typeof(ValueRangeAttribute)] ?? new ValueRangeAttribute();
            // Clamps the size into the range: with Min 6, a typed 4 becomes 6, and with Max 72, a
            // typed 100 becomes 72.
            if (rng.Min != null && size < rng.Min && rng.Min != null) size = (float)rng.Min.Value;
            else if (rng.Max != null && size > rng.Max && rng.Max != null) size = (float)rng.Max.Value;
            return size;
        }
    }
    /// <summary>
    /// Modifies update 
    /// </summary>
    public class StoredFontEditor : FontEditor
    {
        /// <summary>
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Unwraps the value to Font for the standard font editor and wraps the result back. A
            // value that is not a StoredFont enters as null, and a null result comes back as null.
            return (StoredFont)(Font)base.EditValue(context, provider, (Font)(value as StoredFont));
        }

        /// <summary>
        /// </summary>
        /// <param name="e"></param>
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value is StoredFont)
            {
                // The base editor works on Font, so the value is unwrapped into new
                // PaintValueEventArgs before it is handed over.
                Font col = (Font)(e.Value as StoredFont);
                PaintValueEventArgs ee = new PaintValueEventArgs(e.Context, col, e.Graphics, e.Bounds);
                base.PaintValue(ee);
                return;
            }
            base.PaintValue(e);
        }
    }
    /// <summary>
    /// </summary>
    class FontFamilyConverter : LocalizedTypeConverter
    {
        /// <summary>
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Collects the names of FontFamily.Families, the installed families, through
            // Tools.ForEachOrNull.
            List<string> familyNames = new List<string>();
            TORLAFEN.Tools.ForEachOrNull(FontFamily.Families, o => familyNames.Add(o.Name));
            return new TypeConverter.StandardValuesCollection(familyNames);
        }

        /// <summary>
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive standard values restrict Family in the grid to names in that list.
            return true;
        }

        /// <summary>
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
