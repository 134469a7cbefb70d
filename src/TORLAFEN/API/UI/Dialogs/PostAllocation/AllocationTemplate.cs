using System;
using System.Collections.Generic;

namespace TORLAFEN.API.UI.Dialogs.PostAllocation
{
  /// <summary>
  /// A named list of the accounts a fill was allocated to, offered again in the post-allocation
  /// dialog.
  /// </summary>
  [XmlSerializable]
  public class AllocationTemplate
  {
    public String Name { get; set; }
    [XmlSerializable]
    public List<AllocationTemplateItem> Items { get; set; } = new List<AllocationTemplateItem>();

    public override string ToString()
    {
      return Name;
    }
  }

  /// <summary>
  /// Every allocation template, kept in the user's storage.
  /// </summary>
  [XmlSerializable]
  public class AllocationTemplates
  {
    [XmlSerializable]
    public List<AllocationTemplate> Items { get; set; } = new List<AllocationTemplate>();
  }
}
