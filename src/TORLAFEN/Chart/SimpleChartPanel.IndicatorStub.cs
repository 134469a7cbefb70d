/*
 * Wraps an indicator's attribute with a display name and sorts the wrappers, first by how many '|'
 * separators the name has, then alphabetically.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;

using TORLAFEN.Chart.Controls;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart
{
	public partial class SimpleChartPanel : BasePanel
	{
		public delegate void CustomInitialRequestEvent(Timeframe timeframe, ref double Days);
		
		private class IndicatorStub : IComparable<IndicatorStub>, IComparable
		{
			private readonly string Name;
			public readonly TimeSeriesAttribute TimeSeriesAttribute;
			public IndicatorStub(TimeSeriesAttribute tsa, bool isCustomList)
			{
				// Custom indicators in a custom list show their bare Name. All others use the
				// attribute's ToString.
				if(isCustomList && tsa.Category == IndicatorCategories.CustomIndicators)
					Name = tsa.Name;
				else
					Name = tsa.ToString();
					
				this.TimeSeriesAttribute = tsa;
			}
			
			public override string ToString()
			{
				return Name;
			}

			/// <summary>
			/// Counts ch by searching again from just past each match.
			/// </summary>
			private static int countOfChar(string s, char ch)
			{
				int i = 0;
				int count = 0;
				while( (i = s.IndexOf(ch, i)) != -1 )
				{
					i++;
					count++;
				}
				return count;
			}
			
			public int CompareTo(IndicatorStub other)
			{
				// A name with fewer '|' sorts first, so "Z" comes before "A|B".
				int c = countOfChar(Name, '|').CompareTo(countOfChar(other.Name, '|'));
				if(c == 0)
					c = Name.CompareTo(other.Name);
				return c;
			}
			
			public int CompareTo(object obj)
			{
				return this.CompareTo(obj as IndicatorStub);
			}
		}
	}
}
