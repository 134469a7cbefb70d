/*
 * Converts between StoredColor and text or plain Color values for designers and property grids.
 * Incoming StoredColor values pass through unchanged, Color values are wrapped, and text parsed by
 * the base ColorConverter is wrapped into a StoredColor. Outgoing conversion shows Color.Empty as
 * a localized default label and otherwise defers to the base converter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace TORLAFEN.UI
{
  public class StoredColorConverter : ColorConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context,
      CultureInfo culture,
      object value, Type destinationType)
    {
      try
      {
        if (destinationType == typeof(string) &&
          value is Color && (Color)value == Color.Empty)
        {
          // Color.Empty is shown as the localized "Default" label rather than the base converter's
          // text.
          return Resources.Localize("Default");
        }
        else
        {
          return base.ConvertTo(context, culture, value, destinationType);
        }
      }
      catch
      {
        // Any conversion failure yields a new black StoredColor object, not a string.
        return new StoredColor();
      }
    }

    public override object ConvertFrom(ITypeDescriptorContext context,
      CultureInfo culture, object value)
    {
      if (value is StoredColor)
        return value;
      if (value is Color)
        return new StoredColor((Color)value);

      try
      {
        object retVal = base.ConvertFrom(context, culture, value);
        // Base parsing yields a Color, which is wrapped so that callers receive a StoredColor.
        if (retVal != null && retVal is Color)
          return new StoredColor((Color)retVal);
        return retVal;
      }
      catch (Exception ex)
      {
        // The original exception is kept as the inner exception, and the message includes the
        // rejected value.
        throw new Exception("Invalid color: " + value, ex);
      }
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
    {
      if (sourceType == typeof(Color))
      {
        return true;
      }

      return base.CanConvertFrom(context, sourceType);
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      // Returning false hides the base converter's list of standard colors.
      return false;
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return true;
    }
  }
}
