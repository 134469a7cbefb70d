/*
 * Holds a spec, a clearing-house id and a firm id as one serializable template entry.
 */
using System;

namespace TORLAFEN.API.UI.Dialogs.PostAllocation
{
  [XmlSerializable]
  public class AllocationTemplateItem
  {
    public String Spec { get; set; }
    public Int32 CHID { get; set; }
    public String FirmID { get; set; }
  }
}
