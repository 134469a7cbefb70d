/*
 * Serves one depth-of-market level for a DDE value: a parameter such as "2_ASK" picks the level
 * and side, and Size and Price read it from the contract's lists, returning zero past their end.
 */
using System;
using TORLAFEN.API.Bases;

namespace TORLAFEN.DDE
{
	[Constant(false)]
	public class MktDepthHandler : DdeHandler
	{
		int Index;
		bool Ask;
		internal MktDepthHandler(AdvisedValue value, Definition def)
			: base(value, def)
		{
			// For a "REQ" request the index stays 0 and Ask stays false, so bid level 0 is served.
			if (value.Params[0] != "REQ")
			{
				string str = value.Params[1];
				int pos = str.IndexOf("_");
				Index = Int32.Parse(str.Substring(0, pos));
				Ask = str.Substring(pos + 1) == "ASK";
			}
		}

		public override bool Valid { get { return true; } }

		TORLAFEN.API.Contract Contract { get { return Core as TORLAFEN.API.Contract; } }

		public string MktMaker { get { return String.Empty; } }
		public int Size { get { UintList list = Ask ? Contract.DOM.AskSizes : Contract.DOM.BidSizes; if (Index < list.Length) return (int)list[Index]; else return 0; } }
		public double Price { get { FloatList list = Ask ? Contract.DOM.AskLevels : Contract.DOM.BidLevels; if (Index < list.Length) return list[Index]; else return 0.0; } }
	}
}
