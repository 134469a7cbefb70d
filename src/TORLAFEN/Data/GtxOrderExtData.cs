/*
 * Holds extra order fields and converts them to and from "Name=Value" pairs joined by semicolons.
 * Parse fills fields by name through reflection. Serialize writes every public field in the same
 * form, with enums as integers.
 */
using System;
using ProtoSharp.Core;
using System.ComponentModel;
using System.Reflection;
using System.Data;
using TORLAFEN.Utils;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GtxOrderExtData : ExtendedData {
		[Tag(10)]
		public int MinQty;

		[Tag(11)]
		public int MaxFloor;

		[Tag(12)]
		public bool RightHand;

		[Tag(13)]
		public int MatchIncrement;

		[Tag(14)]
		public PegScope PegScope;

		[Tag(15)]
		public TriggerPriceType TriggerPriceType;

		[Tag(16)]
		public AvgPxLimitType AvgPxLimit;

		/// <summary>
		/// Example: "MinQty=100;RightHand=True" sets MinQty to 100 and RightHand to true. Unknown
		/// names are skipped, and a value that fails to convert is logged and leaves that field
		/// unchanged.
		/// </summary>
		public static GtxOrderExtData Parse(string stringParams) {
			var data = new GtxOrderExtData();
			if (string.IsNullOrEmpty(stringParams))
				return data;
			var fieldmap = typeof(GtxOrderExtData).GetFields().ToDictionary(x => x.Name);
			var list = stringParams.Split(';').Convert(x => x.Split('='));
			foreach (var kv in list) {
				string key = kv[0];
				object value = kv[1];
				FieldInfo fi;
				if (fieldmap.TryGetValue(key, out fi)) {
					try {
						if (fi.FieldType.IsEnum) {
							// Enum values arrive in their integer form, matching what Serialize
							// writes.
							fi.SetValue(data, int.Parse(value.ToString()));
						}
						else
							fi.SetValue(data, Convert.ChangeType(value, fi.FieldType));
					}
					catch (Exception x) {
						Log.WriteLine(Severity.Err, "Cannot parse GTX ext data: {0} {1}", stringParams, x);
					}
				}
			}
			return data;
		}

		public string Serialize() {
			var fields = typeof(GtxOrderExtData).GetFields();
			return string.Join(";", fields.Convert(f => {
				object value = f.GetValue(this);
				if (f.FieldType.IsEnum)
					value = (int)value;
				return f.Name + "=" + value;
			}).ToArray());
		}
	}
}
