/*
 * Column states carry a title plus, for ColumnState, a width and a visibility flag. ColumnStates
 * copies its state into another instance through XML. WriteState writes inside a temporary root
 * element, and the text is parsed back. The target's ReadState then gets the first element under
 * that root, after which the target's UpdateFlag is set.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;

namespace TORLAFEN.UI.View {
  [XmlSerializable]
  public  abstract class ColumnStateBase {
    public string Title;

    [Browsable(false)]
    public string LocalizedTitle {
      get {
        // Leading and trailing spaces are dropped before lookup, so padded titles localize like
        // their plain forms.
        return Resources.Localize(Title.Trim());
      }
    }

    public abstract void SetVisibility(bool isVisible);

    public override string ToString() {
      return Title;
    }
  }

  [XmlSerializable]
  public class ColumnState : ColumnStateBase {
    [DefaultValue(-1)]
    public int Width = -1;

    [DefaultValue(true)]
    public bool Visible = true;

    public override void SetVisibility(bool isVisible) {      
      Visible = isVisible;
    }

    public override string ToString() {
      return base.ToString() + ": " + (Visible ? "Visible" : "Hidden");
    }
  }
  
  public class ColumnStates {
    public bool UpdateFlag = false;

    public virtual void ReadNextState(XmlElement state) {
    }

    public virtual void ReadState(XmlElement state) {
    }

    public virtual void WriteState(XmlWriter writer) {
    }

    public virtual void SetDefaultTemplate() {
    }
    public void CopyTo(ColumnStates another) {
      StringBuilder temp = new StringBuilder();

      XmlWriter writer = XmlWriter.Create(temp);
      writer.WriteStartElement("root");
      WriteState(writer);
      writer.WriteEndElement();
      writer.Flush();

      XmlDocument doc = new XmlDocument();
      if (!string.IsNullOrEmpty(temp.ToString())) {
        doc.LoadXml(temp.ToString());
        // FirstChild is the first node WriteState wrote; when it wrote none, as the empty base
        // method does, ReadState receives null.
        another.ReadState(doc.DocumentElement.FirstChild as XmlElement);
        another.UpdateFlag = true;
      }

    }
  }
}
