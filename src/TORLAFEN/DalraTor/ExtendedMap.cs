/*
 * Looks up an ExtendedMapLine by workspace, symbol and interval. It first tries an exact binary
 * search, then, when Exact is false, scores each loosely matching line and keeps the best one. The
 * list must stay sorted in ExtendedMapLine's comparison order, or BinarySearch can miss entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using TORLAFEN.Data;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.API.UI.Controls;

namespace TORLAFEN.DalraTor
{
	[XmlSerializable()] public class ExtendedMap
	{
		public ExtendedMapLine Find(string Workspace, string TSSymbol, string Interval, bool Exact)
		{
			// Normalize the inputs so the probe compares like the stored lines; for example,
			// workspace "Main" becomes "main.tsw".
			TSSymbol = TSSymbol.ToUpper();
			Workspace = Workspace.ToLower() + ".tsw";
			Interval = Interval.ToLower();
			ExtendedMapLine line = new ExtendedMapLine(Workspace, TSSymbol, Interval);
			int index = this.List.BinarySearch(line);
			if(index > -1) return List[index];
			else if(!Exact) // look for a fuzzy match
			{
				ExtendedMapLine bestFit = null;
				int fit = 0;
				foreach(ExtendedMapLine l in FindLikeness(Workspace, TSSymbol, Interval))
				{
					int f = 0; // calculate fitness of found map
					if(TSSymbol == l.TSSymbol) f+= 4;
					if(Workspace.ToUpper() == l.Workspace.ToUpper()) f+=2;
					if(Interval.ToUpper() == l.Interval.ToUpper()) f+=1;
					// Weights 4/2/1 let a symbol match outrank workspace and interval combined.
					// The strict < keeps the earlier line on ties, and the null check takes the
					// first candidate even at score 0.
					if(fit < f || bestFit == null)
					{
						bestFit = l;
						fit = f;
					}
				}
				return bestFit;
			}
			return null; // nothing found
		}
		
		IEnumerable<ExtendedMapLine> FindLikeness(string Workspace, string TSSymbol, string Interval)
		{
			foreach(ExtendedMapLine line in List)
			{
				// An empty stored field acts as a wildcard. Otherwise the workspace must be equal,
				// the symbol must equal the request or the request minus its last three
				// characters, and the requested interval must start with the stored one.
				if(!string.IsNullOrEmpty(line.Workspace) && line.Workspace.ToLower() != Workspace
				|| !string.IsNullOrEmpty(line.TSSymbol) && line.TSSymbol.ToUpper() != TSSymbol
				&& (TSSymbol.Length <= 3 || line.TSSymbol.ToUpper() != TSSymbol.Substring(0, TSSymbol.Length - 3))//for the roll forward case
				|| !string.IsNullOrEmpty(line.Interval) && !Interval.StartsWith(line.Interval.ToLower()))	continue;
				yield return line;
			}
		}

		public List<ExtendedMapLine> List = new List<ExtendedMapLine>();
		public ExtendedMap(){}
	}
}
