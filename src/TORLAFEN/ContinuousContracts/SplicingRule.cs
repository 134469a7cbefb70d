/*
 * Turns a continuous contract's splicing rule into compact XML text and back. Serialize writes the
 * runtime subclass with no XML declaration and no namespace attributes. Deserialize picks the
 * subclass from the stored rule kind and reads the text with it. DeserializeOrDefault wraps that:
 * when the record is null or reading throws, it logs the failure and falls back to a spot-month
 * rule with delta 0. Each subclass reports its kind through Splicing, and that kind is what later
 * selects the type used to read the text back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace TORLAFEN.ContinuousContracts {
	public abstract class SplicingRule {
		public string Serialize() {
			// Built for GetType(), so the concrete subclass is written under its own root name,
			// such as SM or S, rather than as the abstract base.
			var serializer = new XmlSerializer(GetType());
			StringBuilder sb = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings() { OmitXmlDeclaration = true })) {
				XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
				// Mapping the empty prefix to the empty namespace stops XmlSerializer adding its
				// usual xsi and xsd declarations to the root element.
				ns.Add(String.Empty, String.Empty);
				serializer.Serialize(writer, this, ns);
			}
			return sb.ToString();
		}
		public static SplicingRule DeserializeOrDefault(Data.ContinuousContractRule rule) {
			if (rule == null)
				return CreateDefault();
			
			SplicingRule result;
			try {
				result = Deserialize(rule.Splicing, rule.Rule);
			} catch {
				Log.WriteLine(Severity.Err, "Can not serialize SplicingRule for continuous contract: " + ToString(rule));
				return CreateDefault();
			}
			return result;
		}
		public static SplicingRule Deserialize(Data.SplicingRuleType splicingRule, string source) {
			Type type = null;
			switch (splicingRule) {
				case Data.SplicingRuleType.SpotMonth:
					type = typeof(SpotMonthSplicingRule);
					break;
				case Data.SplicingRuleType.Schedule:
					type = typeof(ScheduleSplicingRule);
					break;
				case Data.SplicingRuleType.Volume:
					type = typeof(VolumeSplicingRule);
					break;
				default:
					throw new ArgumentException("Unknown rule splicing type");
			}

			var serializer = new XmlSerializer(type);
			using (StringReader reader = new StringReader(source))
				return serializer.Deserialize(reader) as SplicingRule;
		}
		public static SplicingRule CreateDefault() {
			return new SpotMonthSplicingRule(0);
		}
		public abstract Data.SplicingRuleType Splicing { get; }
		private static string ToString(Data.ContinuousContractRule rule) {
			return rule == null ? "null" : $"{rule.UserID}[{rule.Splicing}/{rule.Adjustment}]{rule.Rule}";
		}
	}

	[XmlRoot("SM")]
	public class SpotMonthSplicingRule : SplicingRule {
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to rebuild the object.
		/// </summary>
		public SpotMonthSplicingRule() : this(0) { }
		public SpotMonthSplicingRule(int delta) {
			Delta = delta;
		}
		[XmlAttribute("DLT")]
		public int Delta { get; set; }
		public override Data.SplicingRuleType Splicing {
			get { return Data.SplicingRuleType.SpotMonth; }
		}
	}

	[XmlRoot("S")]
	public class ScheduleSplicingRule : SplicingRule {
		public override Data.SplicingRuleType Splicing {
			get { return Data.SplicingRuleType.Schedule; }
		}
		[XmlArray("LST"),XmlArrayItem("I")]
		public List<ScheduleRuleItem> Items { get; set; }
	}

	public class ScheduleRuleItem {
		[XmlAttribute("ID")]
		public int ContractID { get; set; }
		[XmlAttribute("SW")]
		public DateTime SwitchDate { get; set; }
		[XmlAttribute("D")]
		public bool Disabled { get; set; }
		public static string GetMonthYear(int expirationMonth) {
			var result = Data.Contract.GetMonthYear(expirationMonth);
			return !String.IsNullOrEmpty(result) ? result : "??";
		}
	}

	[XmlRoot("V")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class VolumeSplicingRule : SplicingRule {
		public override Data.SplicingRuleType Splicing {
			get { return Data.SplicingRuleType.Volume; }
		}
	}
}
