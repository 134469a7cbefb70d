/*
 * Keeps named order templates in XML-serializable lists for single orders, OCO pairs and OSO
 * groups of two or three. Each class looks templates up by exact name, returns the first match or
 * null, and turns a template into new drafts on request. SetTemplate updates the first template
 * with the same name or appends a new one, storing each draft through its explicit string
 * conversion. RemoveTemplate deletes every template with that name.
 */
using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
    public class OrderTemplates
    {
        [TORLAFEN.UI.XmlSerializable]
        public List<OrderTemplate> List = new List<OrderTemplate>();
        public List<OrderDraft> Orders
        {
            get
            {
                List<OrderDraft> list = new List<OrderDraft>();
                foreach (OrderTemplate ot in List)
                    list.Add((OrderDraft)ot.CreateDraft());
                return list;
            }
        }
        public NewOrderDraft GetOrder(string Name)
        {
            OrderTemplate ot = GetTemplate(Name);
            // Calls CreateDraft on each request; an unknown name gives null.
            if (ot != null)
                return ot.CreateDraft();
            return null;
        }
        public OrderTemplate GetTemplate(string Name)
        {
            return List.Find(delegate(OrderTemplate ot) { return ot.Name == Name; });
        }
        /// <summary>
        /// The as cast turns any object that is not an OrderTemplate into a null entry.
        /// </summary>
        public void Add(object ot)
        {
            List.Add(ot as OrderTemplate);
        }
        /// <summary>
        /// An existing template keeps its position in List and only its OrderString is replaced; a
        /// new name is appended at the end.
        /// </summary>
        public void SetTemplate(string Name, NewOrderDraft order)
        {
            OrderTemplate ot = GetTemplate(Name);
            if (ot == null)
            {
                ot = new OrderTemplate();
                ot.Name = Name;
                List.Add(ot);
            }
            ot.OrderString = (string)order;
        }
        public void RemoveTemplate(string Name)
        {
            // Removes duplicates too; an unknown name leaves List unchanged.
            List.RemoveAll(delegate(OrderTemplate ot) { return ot.Name == Name; });
        }
    }
    public class OCOOrderTemplates
    {
        [TORLAFEN.UI.XmlSerializable]
        public List<OCOOrderTemplate> List = new List<OCOOrderTemplate>();
        /// <summary>
        /// Returns the two drafts in stored order, or null when no template has that name.
        /// </summary>
        public NewOrderDraft[] GetOrders(string name)
        {
            OCOOrderTemplate ot = GetTemplate(name);
            if (ot != null)
                return new NewOrderDraft[] { ot.CreateDraft1(), ot.CreateDraft2() };
            return null;
        }
        public OCOOrderTemplate GetTemplate(string Name)
        {
            return List.Find(delegate(OCOOrderTemplate ot) { return ot.Name == Name; });
        }
        public void Add(object ot)
        {
            List.Add(ot as OCOOrderTemplate);
        }
        public void SetTemplate(string name, NewOrderDraft order1, NewOrderDraft order2)
        {
            OCOOrderTemplate ot = GetTemplate(name);
            if (ot == null)
            {
                ot = new OCOOrderTemplate();
                ot.Name = name;
                List.Add(ot);
            }
            // Both strings are overwritten, so updating a pair replaces both orders.
            ot.OrderString1 = (string)order1;
            ot.OrderString2 = (string)order2;
        }
        public void RemoveTemplate(string Name)
        {
            List.RemoveAll(delegate(OCOOrderTemplate ot) { return ot.Name == Name; });
        }
    }

    public class OSOOrderTemplates
    {
        [TORLAFEN.UI.XmlSerializable]
        public List<OSOOrderTemplate> List = new List<OSOOrderTemplate>();
        public NewOrderDraft[] GetOrders(string name)
        {
            OSOOrderTemplate ot = GetTemplate(name);
            // The array length follows OrderString3: null gives two drafts, any string gives
            // three.
            if (ot != null)
                return ot.OrderString3 != null
                    ? new NewOrderDraft[] { ot.CreateDraft1(), ot.CreateDraft2(), ot.CreateDraft3() }
                    : new NewOrderDraft[] { ot.CreateDraft1(), ot.CreateDraft2() };
            return null;
        }
        public OSOOrderTemplate GetTemplate(string Name)
        {
            return List.Find(delegate(OSOOrderTemplate ot) { return ot.Name == Name; });
        }
        public void Add(object ot)
        {
            List.Add(ot as OSOOrderTemplate);
        }
        public void SetTemplate(string name, NewOrderDraft order1, NewOrderDraft order2, NewOrderDraft order3, bool linked)
        {
            OSOOrderTemplate ot = GetTemplate(name);
            if (ot == null)
            {
                ot = new OSOOrderTemplate();
                ot.Name = name;
                List.Add(ot);
            }
            ot.OrderString1 = (string)order1;
            ot.OrderString2 = (string)order2;
            // A null third draft clears the third order string the template already had.
            ot.OrderString3 = order3 != null ? (string)order3 : null;
            // Linked is stored as given alongside the drafts; this class does not read it.
            ot.Linked = linked;
        }
        public void RemoveTemplate(string Name)
        {
            List.RemoveAll(delegate(OSOOrderTemplate ot) { return ot.Name == Name; });
        }
    }
}
