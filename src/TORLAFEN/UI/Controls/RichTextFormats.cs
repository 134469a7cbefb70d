namespace TORLAFEN.UI.Controls
{
  /// <summary>
  /// Paragraph alignment of a rich text box (PFA_*).
  /// </summary>
  public enum TextAlign
  {
    Left = 1,
    Right = 2,
    Center = 3,
    Justify = 4,
  }

  /// <summary>
  /// Line spacing rule of a rich text box paragraph (bLineSpacingRule).
  /// </summary>
  public enum LineSpacing
  {
    Single,
    OneAndHalf,
    Double,
    AtLeast,
    Exactly,
    Multiple,
  }
}
