using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Named compound order templates, kept in the global configuration; names are matched
    /// exactly, case-sensitive.
    /// </summary>
    public class CompoundOrderTemplates
    {
        [XmlSerializable]
        public List<CompoundOrderTemplate> List = new List<CompoundOrderTemplate>();

        public CompoundOrderTemplate GetTemplate(string name)
        {
            return List.Find(delegate(CompoundOrderTemplate ot) { return ot.Name == name; });
        }

        public void Add(CompoundOrderTemplate template)
        {
            List.Add(template);
        }

        public void RemoveTemplate(string name)
        {
            List.RemoveAll(delegate(CompoundOrderTemplate ot) { return ot.Name == name; });
        }
    }
}
