/*
 * Three serializable order template types that differ only in the OrdersCount they report: 1 for a
 * single order, 2 for OCO and 3 for OSO, and the OSO type also carries a Linked flag.
 */
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
	[XmlSerializable]
    public class OrderTemplate : MultiAssetTemplate
    {
        public override int OrdersCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Returns the first draft produced by CreateDrafts.
        /// </summary>
        public NewOrderDraft CreateDraft()
        {
            return CreateDrafts()[0];
        }
    }

	[XmlSerializable]
    public class OCOOrderTemplate : MultiAssetTemplate
    {
        public override int OrdersCount
        {
            get
            {
                return 2;
            }
        }
    }

	[XmlSerializable]
    public class OSOOrderTemplate : MultiAssetTemplate
    {
        public bool Linked;

        public override int OrdersCount
        {
            get
            {
                return 3;
            }
        }
    }
}
