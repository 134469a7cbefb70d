/*
 * Converts LineProperties for a property grid in three ways. It writes a one-line text summary,
 * parses a three-part text, and rebuilds the object from its Color, Style and Width
 * sub-properties. Because CreateInstance and GetProperties are both supported, the grid can show
 * the object as expandable. It then builds a new instance whenever one of the sub-properties is
 * edited.
 */
namespace TORLAFEN.Chart.Controls
{
  using System;
  using System.ComponentModel;
  using System.Drawing.Drawing2D;
  using System.Globalization;
  using System.Drawing;
  
  using TORLAFEN.UI;
  using TORLAFEN.Chart.Details;
  using System.Collections;

  class LinePropertiesConverter : TypeConverter
  {

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      // String is reported as not convertible. Callers that check CanConvertFrom first therefore
      // do not reach the string parsing in ConvertFrom.
      if (sourceType == typeof(string))
        return false;
      return base.CanConvertFrom(context, sourceType);
    }
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      return base.CanConvertTo(context, destinationType);
    }
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      // overridden to parse the output of a convertTo to a line properties
      string text = value as string;
      if (text != null)
      {
        text = text.Trim();
        // Blank or whitespace-only text yields null, not a default LineProperties.
        if (text.Length == 0)
          return null;
        else
        {
          if (culture == null)
            culture = CultureInfo.CurrentCulture;
          // Only the first character of the culture's list separator is used. For en-US this is a
          // comma, so "Red,2,Solid" splits into "Red", "2" and "Solid".
          char sep = culture.TextInfo.ListSeparator[0];
          string[] strArray = text.Split(sep);
          // Exactly three parts are required: a colour name, an integer width and a DashStyle
          // member name. A bad width or style makes int.Parse or Enum.Parse throw.
          if (strArray.Length != 3)
            throw new ArgumentException("Text Parse Failed Format");

          Color c = Color.FromName(strArray[0]);
          int w = int.Parse(strArray[1]);
          DashStyle s = (DashStyle)Enum.Parse(typeof(DashStyle), strArray[2]);
          return new LineProperties(c, w, s);
        }
      }
      else
        return base.ConvertFrom(context, culture, value);
    }
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == null)
        throw new ArgumentNullException("destinationType");
      if ((value is LineProperties) && (destinationType == typeof(string)))
      {
        LineProperties properties = (LineProperties)value;
        if (culture == null)
          culture = CultureInfo.CurrentCulture;
        // The separator is followed by a space, such as ", " for en-US. The output lists Color,
        // Width and Style in that order.
        string separator = culture.TextInfo.ListSeparator + " ";
        return string.Format("{1}{0}{2}{0}{3}", separator, properties.Color, properties.Width, properties.Style);
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

    public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
    {
      if (propertyValues == null)
        throw new ArgumentNullException("propertyValues");

      object width = propertyValues["Width"];
      object color = propertyValues["Color"];
      object style = propertyValues["Style"];
      // All three entries must be present, with Color boxed as a StoredColor and Style as a
      // DashStyle. Width may be any object whose text form parses as an integer.
      if (width == null || color == null || style == null || !(color is StoredColor) || !(style is DashStyle))
        throw new ArgumentException("PropertyValueInvalidEntry");
      return new LineProperties((Color)(StoredColor)color, int.Parse(width.ToString()), (DashStyle)style);

    }
    public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
    {
      return true;
    }
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      // Fixes the order of the sub-properties in the grid as Color, Style, Width.
      return TypeDescriptor.GetProperties(typeof(LineProperties), attributes).Sort(new string[] { "Color", "Style", "Width" });
    }
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
      return true;
    }
  }
}
