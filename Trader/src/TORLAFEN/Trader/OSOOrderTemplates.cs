/*
 * Stores named templates of two or three order strings plus a Linked flag in an XML-serializable
 * list. SetTemplate converts drafts to strings and either updates an entry or appends one, matched
 * by exact name. GetOrders and the CreateDraft methods rebuild drafts from the stored strings
 * through the global client, and GetOrders returns null for an unknown name.
 */
using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.UI;

namespace TORLAFEN.Trader
{
    [XmlSerializable]
    public class OSOOrderTemplate
    {
        public string Name;
        public string OrderString1;
        public string OrderString2;
        public string OrderString3;
        /// <summary>
        /// Saved and restored with the template; nothing in these classes reads it.
        /// </summary>
        public bool Linked;

        public NewOrderDraft CreateDraft1()
        {
            return TORLAFENClient.Global.CreateDraft(OrderString1);
        }

        public NewOrderDraft CreateDraft2()
        {
            return TORLAFENClient.Global.CreateDraft(OrderString2);
        }

        public NewOrderDraft CreateDraft3()
        {
            return TORLAFENClient.Global.CreateDraft(OrderString3);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class OSOOrderTemplates
    {
        [XmlSerializable]
        public List<OSOOrderTemplate> List = new List<OSOOrderTemplate>();

        /// <summary>
        /// The third draft is returned only when one was saved; Linked is left to callers using
        /// the template directly.
        /// </summary>
        public NewOrderDraft[] GetOrders(string name)
        {
            OSOOrderTemplate template = GetTemplate(name);
            if (template != null)
            {
                // A template whose third string is null yields a two-element array, otherwise a
                // three-element one, in the same order as the stored strings.
                return template.OrderString3 != null
                    ? new NewOrderDraft[] { template.CreateDraft1(), template.CreateDraft2(), template.CreateDraft3() }
                    : new NewOrderDraft[] { template.CreateDraft1(), template.CreateDraft2() };
            }
            return null;
        }

        public OSOOrderTemplate GetTemplate(string Name)
        {
            return List.Find(ot => ot.Name == Name);
        }

        public void Add(object ot)
        {
            List.Add(ot as OSOOrderTemplate);
        }

        public void SetTemplate(string name, NewOrderDraft order1, NewOrderDraft order2, NewOrderDraft order3, bool linked)
        {
            // Reuses an existing entry of the same name, so resaving replaces its strings and flag
            // instead of adding a duplicate.
            OSOOrderTemplate template = GetTemplate(name);
            if (template == null)
            {
                template = new OSOOrderTemplate();
                template.Name = name;
                List.Add(template);
            }
            template.OrderString1 = (string)order1;
            template.OrderString2 = (string)order2;
            // A null third order clears any third string already stored.
            if (order3 != null)
            {
                template.OrderString3 = (string)order3;
            }
            else
            {
                template.OrderString3 = null;
            }
            template.Linked = linked;
        }

        public void RemoveTemplate(string Name)
        {
            // Removes all entries carrying the name, including duplicates added through Add.
            List.RemoveAll(ot => ot.Name == Name);
        }
    }
}
