/*
 * Saves and restores named order templates, including algo settings, per asset type. The
 * constructor captures a draft as its string form and, when the draft's ExtData is a RootOrder,
 * also records the algo name and each parameter as a name/value string pair. CreateDraft reverses
 * this: it rebuilds the draft from the string and recreates the RootOrder when an algo name was
 * saved. OsmOrderTemplates keeps the templates in one list, and looks them up and removes them by
 * name together with asset type.
 */
using System.Collections.Generic;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI;
using TORLAFEN.API;
using TORLAFEN.API.OSM;
using TORLAFEN.API.UI;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
	[XmlSerializable]
    public class OsmOrderTemplate
    {
        [XmlSerializable]
        public class AlgoParam
        {
            public string Name;
            public string Value;
        }

        /// <summary>
        /// The fields are nullable so a saved template can hold no quantity settings; AssignTo
        /// changes the editor only when both values are present.
        /// </summary>
        [XmlSerializable]
        public class Parameters
        {
            public bool? IsAmount;
            public decimal? Quantity;

            public void SetFrom(QuantityExtEditor editor)
            {
                IsAmount = editor.IsAmount;
                Quantity = editor.Qty;
            }

            public void AssignTo(QuantityExtEditor editor)
            {
                if (IsAmount.HasValue && Quantity.HasValue)
                {
                    editor.IsAmount = IsAmount.Value;
                    editor.Qty = Quantity.Value;
                }
            }
        }

        public OsmOrderTemplate() { }

        public OsmOrderTemplate(string name, NewOrderDraft draft, Parameters pars, AssetPolicyType assetType)
        {            
			Name        = name;
			// Stored in string form; CreateDraft passes it back to
			// TORLAFENClient.Global.CreateDraft.
			OrderString = (string)draft;
            AssetType   = assetType;
            Params      = pars;

            // When ExtData is not a RootOrder, no algo data is saved and AlgoName stays null.
            var osmRoot = draft.ExtData as RootOrder;
			if (osmRoot != null)
            {
				AlgoName = osmRoot.AlgoName;
                foreach (var param in osmRoot.AlgoParams)
                {
                    var p = new AlgoParam
                        {
                            Name  = param.Name,
                            Value = param.StringValue
                        };
                    AlgoParams.Add(p);
                }
            }
        }

        public NewOrderDraft CreateDraft()
        {
            var draft = TORLAFENClient.Global.CreateDraft(OrderString);
            // Without an algo name, the draft's ExtData is left as CreateDraft made it.
            if (!string.IsNullOrEmpty(AlgoName))
            {
                var algoParams = new AlgoParams();
                foreach (var param in AlgoParams)
                {
                    // Fully qualified so it refers to the OSM AlgoParam type and not the nested
                    // one.
                    algoParams.AddParam(new TORLAFEN.API.OSM.AlgoParam(param.Name, param.Value));
                }
                draft.ExtData = new RootOrder(AlgoName, algoParams);
            }
            return draft;
        }

		public string AlgoName;
		public AssetPolicyType AssetType;
        public string Name;
        public string OrderString;
        [XmlSerializable]
        public Parameters Params;
        [XmlSerializable]
        public List<AlgoParam> AlgoParams = new List<AlgoParam>();

        public override string ToString()
        {
            return Name;
        }
    }

    public class OsmOrderTemplates
    {
        [XmlSerializable]
        public List<OsmOrderTemplate> List = new List<OsmOrderTemplate>();

        /// <summary>
        /// Duplicates are not checked: FindTemplate returns the first match, and RemoveTemplate
        /// removes every template with the same name and asset type. Names are compared
        /// case-sensitively.
        /// </summary>
        public void AddTemplate(OsmOrderTemplate template)
        {
            List.Add(template);
        }

        public OsmOrderTemplate FindTemplate(string name, AssetPolicyType assetType)
        {
            return List.Find(t => t.Name == name && t.AssetType == assetType);
        }

        public void RemoveTemplate(string name, AssetPolicyType assetType)
        {
            List.RemoveAll(t => t.Name == name && t.AssetType == assetType);
        }

        /// <summary>
        /// Yields lazily from the live list, so changing the list while the results are enumerated
        /// throws.
        /// </summary>
        public IEnumerable<OsmOrderTemplate> ForAssetType(AssetPolicyType assetType)
        {
            foreach (var template in List)
            {
                if (template.AssetType == assetType)
                {
                    yield return template;
                }
            }
        }
    }
}
