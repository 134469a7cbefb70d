using System.ComponentModel;

namespace TORLAFEN.UI.View
{
  /// <summary>
  /// State of one row of an inverse list: "Normal", "Bold" or "Hidden".
  /// </summary>
  [XmlSerializable]
  public class InverseColumnState : ColumnStateBase
  {
    [DefaultValue("Normal")]
    public string Visibility = "Normal";

    public override void SetVisibility(bool isVisible)
    {
      Visibility = isVisible ? "Normal" : "Hidden";
    }
  }
}
