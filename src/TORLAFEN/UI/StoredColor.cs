/*
 * Wraps a System.Drawing Color so it can be stored and edited as text of the form "Name" or "Name,
 * NN%", where the percentage is transparency derived from the alpha byte. A static table maps the
 * ARGB value of every non-system known color to its name. Name and FullName turn the color into
 * that text and parse it back, and Transparency, OpaqueColor and IsNamed all read the single
 * wrapped _Color. Implicit conversions to and from Color, int, uint and double let callers pass
 * raw values where a StoredColor is expected. The long run of instance properties and FromArgb
 * helpers returns framework colors and never reads or changes the wrapped value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace TORLAFEN.UI
{
  /// <summary>
  /// The TypeConverter and Editor attributes make designers and property grids use
  /// StoredColorConverter for text conversion and StoredColorEditor for editing, instead of the
  /// handlers for plain Color.
  /// </summary>
  [TypeConverter(typeof(StoredColorConverter))]
  [Editor(typeof(StoredColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
  public class StoredColor
  {
    /// <summary>
    /// The single wrapped color that every property and operator reads or replaces; its alpha byte
    /// carries the transparency.
    /// </summary>
    protected Color _Color;
    /// <summary>
    /// Maps an opaque ARGB value to a known color name, so a color built from raw numbers or with
    /// reduced alpha can still be shown by name.
    /// </summary>
    private static readonly Dictionary<int, string> _ColorsNames;

    /// <summary>
    /// Fills the name table once per process, before any instance uses it.
    /// </summary>
    static StoredColor()
    {
      _ColorsNames = new Dictionary<int, string>();
      // When two known colors share an ARGB value, the one later in the enumeration overwrites the
      // earlier entry, so only one name is ever produced for that value.
      foreach (KnownColor Kc in Enum.GetValues(typeof(KnownColor)))
      {
        try
        {
          Color C = Color.FromKnownColor(Kc);
          // System colors are skipped because their values depend on the current theme and would
          // shadow web color names.
          if (!C.IsSystemColor)
          {
            // Transparent is not a system color, so its value 0x00FFFFFF is also stored here under
            // its own name.
            _ColorsNames[C.ToArgb()] = C.Name;
          }
        }
        catch
        {
        }
      }
    }

    public StoredColor()
    {
      _Color = Color.Black;
    }

    public StoredColor(Color color)
    {
      _Color = color;
    }

    public StoredColor(int color)
    {
      // An alpha byte of zero is treated as "no alpha given" and forced to opaque. For example,
      // 0x00FF0000 becomes 0xFFFF0000, which is opaque red. A negative int already has its top
      // bits set and passes through unchanged.
      if ((color & 0xFF000000L) == 0)
        color = (int)(0xFF000000 | (uint)color);
      _Color = Color.FromArgb(color);
    }

    /// <summary>
    /// Name is marked for XML serialization and is hidden in property grids; FullName is the
    /// visible form of the same text.
    /// </summary>
    [XmlSerializable]
    [DefaultValue("Black")]
    [Browsable(false)]
    public string Name
    {
      get
      {
        // A framework-named color, such as Color.Red or Color.Transparent, keeps its own name.
        if (_Color.IsNamedColor)
        {
          return _Color.Name;
        }
        else
        {
          // The alpha is stripped before the lookup, so red at 50% transparency still reports
          // "Red". FullName then appends the percentage separately.
          int Argb = OpaqueColor.ToArgb();
          if (_ColorsNames.ContainsKey(Argb))
            return _ColorsNames[Argb];
          else
            return "0x" + _Color.Name;
        }
      }
      set
      {
        try
        {
          // The text is split on commas, and only the first two parts are used. For example, "Red,
          // 50%" sets red, then parses "50" and sets Transparency to 50, which gives an alpha of
          // 127.
          string[] Parts = value.Split(',');
          string ColorName = Parts[0];
          // If this conversion throws, _Color is left unchanged and control goes to the hex
          // fallback below.
          _Color = (Color)Singleton<ColorConverter>.Instance.ConvertFrom(ColorName);
          int NewTransparency;
          // A missing or unparsable percentage is ignored, so the color keeps whatever alpha the
          // converter produced.
          if (Parts.Length > 1 && int.TryParse(Parts[1].Replace("%", "").Trim(), out NewTransparency))
            Transparency = NewTransparency;
        }
        catch
        {
          try
          {
            // This retries the whole input as a hex number, which matches the "0x" form that the
            // getter writes. If this also fails, the old color stays and no error is raised.
            _Color = (Color)Singleton<ColorConverter>.Instance.ConvertFrom("0x" + value);
          }
          catch
          {
          }
        }
      }
    }

    [DefaultValue("Black")]
    [DisplayName("Name")]
    public string FullName
    {
      get
      {
        // The percentage is only added for named colors. Unnamed colors already carry their alpha
        // inside the hex name, so appending it would repeat the same information.
        if (ShouldSerializeTransparency() && IsNamed)
          return Name + ", " + Transparency.ToString() + "%";
        else
          return Name;
      }
      set
      {
        Name = value;
      }
    }

    [XmlSerializable]
    [DefaultValue(0)]
    public int Transparency
    {
      get
      {
        // Maps alpha 255 to 0% and alpha 0 to 100%. For example, alpha 127 gives 100 - 49.8 =
        // 50.2, which truncates to 50.
        return (int)(100d - ((double)_Color.A) / 2.55);
      }
      set
      {
        // Values outside 0 to 100 are ignored, and so are colors that are already transparent, so
        // Transparent keeps its special value.
        if (value < 0 || value > 100 || IsTransparent())
          return;

        // For example, 50 gives 50 * 2.55 = 127.5, which truncates to alpha 127. Reading the value
        // back gives 50 again. The RGB channels are kept from the current color.
        _Color = Color.FromArgb((int)((100 - value)*2.55), _Color);
      }
    }

    /// <summary>
    /// FullName uses this to decide whether to add the percentage, and designers or serializers
    /// that follow the ShouldSerialize naming pattern use it to skip writing Transparency.
    /// Transparent colors and fully opaque colors return false.
    /// </summary>
    public bool ShouldSerializeTransparency()
    {
      return !IsTransparent() && Transparency > 0;
    }

    private bool IsTransparent()
    {
      return IsTransparent(_Color);
    }

    private bool IsTransparent(Color color)
    {
      // Both checks are needed because Color equality also compares the name state. A raw
      // 0x00FFFFFF value and the named Color.Transparent are not equal with ==, but both count as
      // transparent here.
      return color.ToArgb() == 0x00FFFFFF || color == Color.Transparent;
    }

    public Color OpaqueColor
    {
      get
      {
        // This forces alpha to 255 while keeping RGB. The result is used as the lookup key for
        // names. Transparent is returned unchanged so that its key stays 0x00FFFFFF.
        if (!IsTransparent())
          return Color.FromArgb(0xFF, _Color);
        else
          return Color.Transparent;
      }
    }

    public bool IsNamed
    {
      get
      {
        // This is true for framework-named colors, and also for raw or partly transparent colors
        // whose opaque ARGB value matches a known name.
        return _Color.IsNamedColor || _ColorsNames.ContainsKey(OpaqueColor.ToArgb());
      }
    }

    public override string ToString()
    {
      return FullName;
    }

    /// <summary>
    /// Replaces the RGB channels with those of color but keeps this object's current alpha. The
    /// exceptions are a zero-alpha incoming color, which forces full transparency, and a fully
    /// transparent current color, which is first made opaque.
    /// </summary>
    public void UpdateRGB(Color color)
    {
      // Transparency reads 100 only when alpha is 0, so the else branch restores opacity only for
      // a fully transparent current color. Without it, new RGB would stay invisible.
      if (color.A == 0)
        Transparency = 100;
      else if (Transparency == 100)
        _Color = Color.FromArgb(0xFF, _Color);

      // For example, if the current color is red with alpha 127 and the incoming color is opaque
      // blue, the result is blue with alpha 127. An incoming Transparent color replaces the value
      // outright.
      _Color = IsTransparent(color) ? color : Color.FromArgb(_Color.A, color);
    }
    public readonly System.Drawing.Color Empty = System.Drawing.Color.Empty;
    #region Functions

    /// <summary>
    /// Comparison uses Color equality, which also checks the name state. So StoredColor(Color.Red)
    /// does not equal StoredColor(0xFFFF0000), even though their ARGB values match. A plain Color
    /// can be compared directly.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj is StoredColor)
        return _Color == (obj as StoredColor)._Color;
      else if (obj is Color)
        return _Color == (Color)obj;
      else return base.Equals(obj);
    }

    /// <summary>
    /// Hashes the wrapped Color, which keeps the hash consistent with Equals for StoredColor and
    /// Color operands.
    /// </summary>
    public override int GetHashCode()
    {
      return _Color.GetHashCode();
    }

    #endregion

    #region Operators

    public static implicit operator StoredColor(Color Color)
    {
      return new StoredColor(Color);
    }
    public static implicit operator Color(StoredColor Color)
    {
      return Color._Color;
    }
    /// <summary>
    /// Two null references are equal, and a null compared with a non-null value is not. Otherwise
    /// the comparison goes through Equals.
    /// </summary>
    public static bool operator ==(StoredColor one, StoredColor two)
    {
      if (ReferenceEquals(one, null))
        return ReferenceEquals(two, null);
      return one.Equals(two);
    }
    public static bool operator !=(StoredColor one, StoredColor two)
    {
      return !(one == two);
    }
    /// <summary>
    /// These overloads compare the wrapped Color directly with a plain Color, using the same
    /// name-aware Color equality as Equals.
    /// </summary>
    public static bool operator !=(StoredColor one, Color two)
    {
      return one._Color != two;
    }
    public static bool operator ==(StoredColor one, Color two)
    {
      return one._Color == two;
    }

    public static implicit operator StoredColor(int color)
    {
      return new StoredColor(color);
    }

    /// <summary>
    /// The cast to int is unchecked here, so the bits are kept. For example, 0x80FF0000u becomes a
    /// negative int, and its alpha of 0x80 survives the constructor's zero-alpha check.
    /// </summary>
    public static implicit operator StoredColor(uint color)
    {
      return new StoredColor((int)color);
    }

    /// <summary>
    /// The fractional part is dropped before the int constructor runs, so an alpha of zero is still
    /// forced to opaque.
    /// </summary>
    public static implicit operator StoredColor(double color)
    {
      return new StoredColor((int)color);
    }

    public static implicit operator double(StoredColor color)
    {
      // The alpha byte is discarded, so only 24-bit RGB is returned. For example, red gives
      // 0xFF0000, which is 16711680. Converting that back through the int constructor yields
      // opaque red, so any transparency is lost on the round trip.
      return color._Color.ToArgb() & 0x00FFFFFF;
    }

    /// <summary>
    /// Same RGB-only value as the double conversion. Alpha is masked off.
    /// </summary>
    public static implicit operator int(StoredColor color)
    {
      return color._Color.ToArgb() & 0x00FFFFFF;
    }

    #endregion

    #region Colors

    /// <summary>
    /// Each property in this region returns the framework's known color with that name. They ignore
    /// the wrapped value, so any instance gives the same result, and the Color they return converts
    /// implicitly to a new StoredColor.
    /// </summary>
    public Color Transparent
    {
      get { return Color.FromKnownColor(KnownColor.Transparent); }
    }

    public Color AliceBlue
    {
      get { return Color.FromKnownColor(KnownColor.AliceBlue); }
    }

    public Color AntiqueWhite
    {
      get { return Color.FromKnownColor(KnownColor.AntiqueWhite); }
    }

    public Color Aqua
    {
      get { return Color.FromKnownColor(KnownColor.Aqua); }
    }

    public Color Aquamarine
    {
      get { return Color.FromKnownColor(KnownColor.Aquamarine); }
    }

    public Color Azure
    {
      get { return Color.FromKnownColor(KnownColor.Azure); }
    }

    public Color Beige
    {
      get { return Color.FromKnownColor(KnownColor.Beige); }
    }

    public Color Bisque
    {
      get { return Color.FromKnownColor(KnownColor.Bisque); }
    }

    public Color Black
    {
      get { return Color.FromKnownColor(KnownColor.Black); }
    }

    public Color BlanchedAlmond
    {
      get { return Color.FromKnownColor(KnownColor.BlanchedAlmond); }
    }

    public Color Blue
    {
      get { return Color.FromKnownColor(KnownColor.Blue); }
    }

    public Color BlueViolet
    {
      get { return Color.FromKnownColor(KnownColor.BlueViolet); }
    }

    public Color Brown
    {
      get { return Color.FromKnownColor(KnownColor.Brown); }
    }

    public Color BurlyWood
    {
      get { return Color.FromKnownColor(KnownColor.BurlyWood); }
    }

    public Color CadetBlue
    {
      get { return Color.FromKnownColor(KnownColor.CadetBlue); }
    }

    public Color Chartreuse
    {
      get { return Color.FromKnownColor(KnownColor.Chartreuse); }
    }

    public Color Chocolate
    {
      get { return Color.FromKnownColor(KnownColor.Chocolate); }
    }

    public Color Coral
    {
      get { return Color.FromKnownColor(KnownColor.Coral); }
    }

    public Color CornflowerBlue
    {
      get { return Color.FromKnownColor(KnownColor.CornflowerBlue); }
    }

    public Color Cornsilk
    {
      get { return Color.FromKnownColor(KnownColor.Cornsilk); }
    }

    public Color Crimson
    {
      get { return Color.FromKnownColor(KnownColor.Crimson); }
    }

    public Color Cyan
    {
      get { return Color.FromKnownColor(KnownColor.Cyan); }
    }

    public Color DarkBlue
    {
      get { return Color.FromKnownColor(KnownColor.DarkBlue); }
    }

    public Color DarkCyan
    {
      get { return Color.FromKnownColor(KnownColor.DarkCyan); }
    }

    public Color DarkGoldenrod
    {
      get { return Color.FromKnownColor(KnownColor.DarkGoldenrod); }
    }

    public Color DarkGray
    {
      get { return Color.FromKnownColor(KnownColor.DarkGray); }
    }

    public Color DarkGreen
    {
      get { return Color.FromKnownColor(KnownColor.DarkGreen); }
    }

    public Color DarkKhaki
    {
      get { return Color.FromKnownColor(KnownColor.DarkKhaki); }
    }

    public Color DarkMagenta
    {
      get { return Color.FromKnownColor(KnownColor.DarkMagenta); }
    }

    public Color DarkOliveGreen
    {
      get { return Color.FromKnownColor(KnownColor.DarkOliveGreen); }
    }

    public Color DarkOrange
    {
      get { return Color.FromKnownColor(KnownColor.DarkOrange); }
    }

    public Color DarkOrchid
    {
      get { return Color.FromKnownColor(KnownColor.DarkOrchid); }
    }

    public Color DarkRed
    {
      get { return Color.FromKnownColor(KnownColor.DarkRed); }
    }

    public Color DarkSalmon
    {
      get { return Color.FromKnownColor(KnownColor.DarkSalmon); }
    }

    public Color DarkSeaGreen
    {
      get { return Color.FromKnownColor(KnownColor.DarkSeaGreen); }
    }

    public Color DarkSlateBlue
    {
      get { return Color.FromKnownColor(KnownColor.DarkSlateBlue); }
    }

    public Color DarkSlateGray
    {
      get { return Color.FromKnownColor(KnownColor.DarkSlateGray); }
    }

    public Color DarkTurquoise
    {
      get { return Color.FromKnownColor(KnownColor.DarkTurquoise); }
    }

    public Color DarkViolet
    {
      get { return Color.FromKnownColor(KnownColor.DarkViolet); }
    }

    public Color DeepPink
    {
      get { return Color.FromKnownColor(KnownColor.DeepPink); }
    }

    public Color DeepSkyBlue
    {
      get { return Color.FromKnownColor(KnownColor.DeepSkyBlue); }
    }

    public Color DimGray
    {
      get { return Color.FromKnownColor(KnownColor.DimGray); }
    }

    public Color DodgerBlue
    {
      get { return Color.FromKnownColor(KnownColor.DodgerBlue); }
    }

    public Color Firebrick
    {
      get { return Color.FromKnownColor(KnownColor.Firebrick); }
    }

    public Color FloralWhite
    {
      get { return Color.FromKnownColor(KnownColor.FloralWhite); }
    }

    public Color ForestGreen
    {
      get { return Color.FromKnownColor(KnownColor.ForestGreen); }
    }

    public Color Fuchsia
    {
      get { return Color.FromKnownColor(KnownColor.Fuchsia); }
    }

    public Color Gainsboro
    {
      get { return Color.FromKnownColor(KnownColor.Gainsboro); }
    }

    public Color GhostWhite
    {
      get { return Color.FromKnownColor(KnownColor.GhostWhite); }
    }

    public Color Gold
    {
      get { return Color.FromKnownColor(KnownColor.Gold); }
    }

    public Color Goldenrod
    {
      get { return Color.FromKnownColor(KnownColor.Goldenrod); }
    }

    public Color Gray
    {
      get { return Color.FromKnownColor(KnownColor.Gray); }
    }

    public Color Green
    {
      get { return Color.FromKnownColor(KnownColor.Green); }
    }

    public Color GreenYellow
    {
      get { return Color.FromKnownColor(KnownColor.GreenYellow); }
    }

    public Color Honeydew
    {
      get { return Color.FromKnownColor(KnownColor.Honeydew); }
    }

    public Color HotPink
    {
      get { return Color.FromKnownColor(KnownColor.HotPink); }
    }

    public Color IndianRed
    {
      get { return Color.FromKnownColor(KnownColor.IndianRed); }
    }

    public Color Indigo
    {
      get { return Color.FromKnownColor(KnownColor.Indigo); }
    }

    public Color Ivory
    {
      get { return Color.FromKnownColor(KnownColor.Ivory); }
    }

    public Color Khaki
    {
      get { return Color.FromKnownColor(KnownColor.Khaki); }
    }

    public Color Lavender
    {
      get { return Color.FromKnownColor(KnownColor.Lavender); }
    }

    public Color LavenderBlush
    {
      get { return Color.FromKnownColor(KnownColor.LavenderBlush); }
    }

    public Color LawnGreen
    {
      get { return Color.FromKnownColor(KnownColor.LawnGreen); }
    }

    public Color LemonChiffon
    {
      get { return Color.FromKnownColor(KnownColor.LemonChiffon); }
    }

    public Color LightBlue
    {
      get { return Color.FromKnownColor(KnownColor.LightBlue); }
    }

    public Color LightCoral
    {
      get { return Color.FromKnownColor(KnownColor.LightCoral); }
    }

    public Color LightCyan
    {
      get { return Color.FromKnownColor(KnownColor.LightCyan); }
    }

    public Color LightGoldenrodYellow
    {
      get { return Color.FromKnownColor(KnownColor.LightGoldenrodYellow); }
    }

    public Color LightGreen
    {
      get { return Color.FromKnownColor(KnownColor.LightGreen); }
    }

    public Color LightGray
    {
      get { return Color.FromKnownColor(KnownColor.LightGray); }
    }

    public Color LightPink
    {
      get { return Color.FromKnownColor(KnownColor.LightPink); }
    }

    public Color LightSalmon
    {
      get { return Color.FromKnownColor(KnownColor.LightSalmon); }
    }

    public Color LightSeaGreen
    {
      get { return Color.FromKnownColor(KnownColor.LightSeaGreen); }
    }

    public Color LightSkyBlue
    {
      get { return Color.FromKnownColor(KnownColor.LightSkyBlue); }
    }

    public Color LightSlateGray
    {
      get { return Color.FromKnownColor(KnownColor.LightSlateGray); }
    }

    public Color LightSteelBlue
    {
      get { return Color.FromKnownColor(KnownColor.LightSteelBlue); }
    }

    public Color LightYellow
    {
      get { return Color.FromKnownColor(KnownColor.LightYellow); }
    }

    public Color Lime
    {
      get { return Color.FromKnownColor(KnownColor.Lime); }
    }

    public Color LimeGreen
    {
      get { return Color.FromKnownColor(KnownColor.LimeGreen); }
    }

    public Color Linen
    {
      get { return Color.FromKnownColor(KnownColor.Linen); }
    }

    public Color Magenta
    {
      get { return Color.FromKnownColor(KnownColor.Magenta); }
    }

    public Color Maroon
    {
      get { return Color.FromKnownColor(KnownColor.Maroon); }
    }

    public Color MediumAquamarine
    {
      get { return Color.FromKnownColor(KnownColor.MediumAquamarine); }
    }

    public Color MediumBlue
    {
      get { return Color.FromKnownColor(KnownColor.MediumBlue); }
    }

    public Color MediumOrchid
    {
      get { return Color.FromKnownColor(KnownColor.MediumOrchid); }
    }

    public Color MediumPurple
    {
      get { return Color.FromKnownColor(KnownColor.MediumPurple); }
    }

    public Color MediumSeaGreen
    {
      get { return Color.FromKnownColor(KnownColor.MediumSeaGreen); }
    }

    public Color MediumSlateBlue
    {
      get { return Color.FromKnownColor(KnownColor.MediumSlateBlue); }
    }

    public Color MediumSpringGreen
    {
      get { return Color.FromKnownColor(KnownColor.MediumSpringGreen); }
    }

    public Color MediumTurquoise
    {
      get { return Color.FromKnownColor(KnownColor.MediumTurquoise); }
    }

    public Color MediumVioletRed
    {
      get { return Color.FromKnownColor(KnownColor.MediumVioletRed); }
    }

    public Color MidnightBlue
    {
      get { return Color.FromKnownColor(KnownColor.MidnightBlue); }
    }

    public Color MintCream
    {
      get { return Color.FromKnownColor(KnownColor.MintCream); }
    }

    public Color MistyRose
    {
      get { return Color.FromKnownColor(KnownColor.MistyRose); }
    }

    public Color Moccasin
    {
      get { return Color.FromKnownColor(KnownColor.Moccasin); }
    }

    public Color NavajoWhite
    {
      get { return Color.FromKnownColor(KnownColor.NavajoWhite); }
    }

    public Color Navy
    {
      get { return Color.FromKnownColor(KnownColor.Navy); }
    }

    public Color OldLace
    {
      get { return Color.FromKnownColor(KnownColor.OldLace); }
    }

    public Color Olive
    {
      get { return Color.FromKnownColor(KnownColor.Olive); }
    }

    public Color OliveDrab
    {
      get { return Color.FromKnownColor(KnownColor.OliveDrab); }
    }

    public Color Orange
    {
      get { return Color.FromKnownColor(KnownColor.Orange); }
    }

    public Color OrangeRed
    {
      get { return Color.FromKnownColor(KnownColor.OrangeRed); }
    }

    public Color Orchid
    {
      get { return Color.FromKnownColor(KnownColor.Orchid); }
    }

    public Color PaleGoldenrod
    {
      get { return Color.FromKnownColor(KnownColor.PaleGoldenrod); }
    }

    public Color PaleGreen
    {
      get { return Color.FromKnownColor(KnownColor.PaleGreen); }
    }

    public Color PaleTurquoise
    {
      get { return Color.FromKnownColor(KnownColor.PaleTurquoise); }
    }

    public Color PaleVioletRed
    {
      get { return Color.FromKnownColor(KnownColor.PaleVioletRed); }
    }

    public Color PapayaWhip
    {
      get { return Color.FromKnownColor(KnownColor.PapayaWhip); }
    }

    public Color PeachPuff
    {
      get { return Color.FromKnownColor(KnownColor.PeachPuff); }
    }

    public Color Peru
    {
      get { return Color.FromKnownColor(KnownColor.Peru); }
    }

    public Color Pink
    {
      get { return Color.FromKnownColor(KnownColor.Pink); }
    }

    public Color Plum
    {
      get { return Color.FromKnownColor(KnownColor.Plum); }
    }

    public Color PowderBlue
    {
      get { return Color.FromKnownColor(KnownColor.PowderBlue); }
    }

    public Color Purple
    {
      get { return Color.FromKnownColor(KnownColor.Purple); }
    }

    public Color Red
    {
      get { return Color.FromKnownColor(KnownColor.Red); }
    }

    public Color RosyBrown
    {
      get { return Color.FromKnownColor(KnownColor.RosyBrown); }
    }

    public Color RoyalBlue
    {
      get { return Color.FromKnownColor(KnownColor.RoyalBlue); }
    }

    public Color SaddleBrown
    {
      get { return Color.FromKnownColor(KnownColor.SaddleBrown); }
    }

    public Color Salmon
    {
      get { return Color.FromKnownColor(KnownColor.Salmon); }
    }

    public Color SandyBrown
    {
      get { return Color.FromKnownColor(KnownColor.SandyBrown); }
    }

    public Color SeaGreen
    {
      get { return Color.FromKnownColor(KnownColor.SeaGreen); }
    }

    public Color SeaShell
    {
      get { return Color.FromKnownColor(KnownColor.SeaShell); }
    }

    public Color Sienna
    {
      get { return Color.FromKnownColor(KnownColor.Sienna); }
    }

    public Color Silver
    {
      get { return Color.FromKnownColor(KnownColor.Silver); }
    }

    public Color SkyBlue
    {
      get { return Color.FromKnownColor(KnownColor.SkyBlue); }
    }

    public Color SlateBlue
    {
      get { return Color.FromKnownColor(KnownColor.SlateBlue); }
    }

    public Color SlateGray
    {
      get { return Color.FromKnownColor(KnownColor.SlateGray); }
    }

    public Color Snow
    {
      get { return Color.FromKnownColor(KnownColor.Snow); }
    }

    public Color SpringGreen
    {
      get { return Color.FromKnownColor(KnownColor.SpringGreen); }
    }

    public Color SteelBlue
    {
      get { return Color.FromKnownColor(KnownColor.SteelBlue); }
    }

    public Color Tan
    {
      get { return Color.FromKnownColor(KnownColor.Tan); }
    }

    public Color Teal
    {
      get { return Color.FromKnownColor(KnownColor.Teal); }
    }

    public Color Thistle
    {
      get { return Color.FromKnownColor(KnownColor.Thistle); }
    }

    public Color Tomato
    {
      get { return Color.FromKnownColor(KnownColor.Tomato); }
    }

    public Color Turquoise
    {
      get { return Color.FromKnownColor(KnownColor.Turquoise); }
    }

    public Color Violet
    {
      get { return Color.FromKnownColor(KnownColor.Violet); }
    }

    public Color Wheat
    {
      get { return Color.FromKnownColor(KnownColor.Wheat); }
    }

    public Color White
    {
      get { return Color.FromKnownColor(KnownColor.White); }
    }

    public Color WhiteSmoke
    {
      get { return Color.FromKnownColor(KnownColor.WhiteSmoke); }
    }

    public Color Yellow
    {
      get { return Color.FromKnownColor(KnownColor.Yellow); }
    }

    public Color YellowGreen
    {
      get { return Color.FromKnownColor(KnownColor.YellowGreen); }
    }


    /// <summary>
    /// These helpers forward straight to the static Color factory methods with the same arguments.
    /// They produce new Color values and leave this instance unchanged.
    /// </summary>
    public Color FromArgb(int argb) { return Color.FromArgb(argb); }

    public Color FromArgb(int alpha, int red, int green, int blue) { return Color.FromArgb(alpha, red, green, blue); }

    public Color FromArgb(int alpha, Color baseColor) { return Color.FromArgb(alpha, baseColor); }

    public Color FromArgb(int red, int green, int blue) { return Color.FromArgb(red, green, blue); }

    public Color FromKnownColor(KnownColor color) { return Color.FromKnownColor(color); }

    public Color FromName(string name) { return Color.FromName(name); }
    #endregion
  }
}
