/*
 * Keeps named pairs of order strings for one-cancels-other setups in an XML-serializable list.
 * SetTemplate turns two drafts into strings by explicit conversion, and GetOrders or the
 * CreateDraft methods rebuild drafts from those strings through the global client.
 */
using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.UI;

namespace TORLAFEN.Trader
{
    [XmlSerializable]
    public class OCOOrderTemplate
    {
        public string Name;
        public string OrderString1;
        public string OrderString2;

        public NewOrderDraft CreateDraft1()
        {
            return TORLAFENClient.Global.CreateDraft(OrderString1);
        }

        public NewOrderDraft CreateDraft2()
        {
            return TORLAFENClient.Global.CreateDraft(OrderString2);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class OCOOrderTemplates
    {
        [XmlSerializable]
        public List<OCOOrderTemplate> List = new List<OCOOrderTemplate>();

        public NewOrderDraft[] GetOrders(string name)
        {
            OCOOrderTemplate template = GetTemplate(name);
            if (template != null)
            {
                return new NewOrderDraft[] { template.CreateDraft1(), template.CreateDraft2() };
            }
            return null;
        }

        /// <summary>
        /// Returns the first template whose name equals the argument exactly (case-sensitive), or
        /// null when none matches. GetOrders and SetTemplate both depend on this lookup.
        /// </summary>
        public OCOOrderTemplate GetTemplate(string Name)
        {
            return List.Find(ot => ot.Name == Name);
        }

        public void Add(object ot)
        {
            List.Add(ot as OCOOrderTemplate);
        }

        public void SetTemplate(string name, NewOrderDraft order1, NewOrderDraft order2)
        {
            OCOOrderTemplate template = GetTemplate(name);
            // An unknown name appends a new template and a known one is overwritten in place, so
            // resaving a name does not create a duplicate.
            if (template == null)
            {
                template = new OCOOrderTemplate();
                template.Name = name;
                List.Add(template);
            }
            template.OrderString1 = (string)order1;
            template.OrderString2 = (string)order2;
        }

        public void RemoveTemplate(string Name)
        {
            // Removes every entry with this name, not just the first.
            List.RemoveAll(ot => ot.Name == Name);
        }
    }
}
