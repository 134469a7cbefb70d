/*
 * A serializable list of layouts, plus the last-used name, with lookup by name.
 */
using System;
using System.Collections.Generic;

namespace TORLAFEN.UI.Layout
{
    public class LayoutCollection
    {
        [XmlSerializable]
        public string LastUsed = String.Empty;
        [XmlSerializable]
        public List<Layout> List = new List<Layout>();

        public int Count { get { return List.Count; } }

        public Layout Find(string name)
        {
            // A null or empty name yields the first layout, or null when the list is empty. Any
            // other name needs an exact, case-sensitive match, and yields null if none is found.
            if (String.IsNullOrEmpty(name))
                return Count > 0 ? List[0] : null;
            return List.Find(layout => layout.Name == name);
        }
    }
}
