using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using TORLAFEN.API.UI.AutochartistService;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// A trade idea of the service: the chart pattern it rests on.
	/// </summary>
	public class TradeIdeasResult : PartialComparable<TradeIdeasResult>
	{
		[XmlElement("resultuid")]
		[PartialCompareRequired]
		public int ResultUID;

		[XmlElement("ChartPatternResult")]
		public ChartPatternResult ChartPatternResultDetails;

		public override string ToString()
		{
			return ChartPatternResultDetails != null ? ChartPatternResultDetails.ToString() : base.ToString();
		}
	}

	[XmlRoot("AutochartistAPI")]
	public class TradeIdeas : Autochartist<TradeIdeasResult>
	{
	}
}

namespace TORLAFEN.API.UI.Views
{
	/// <summary>
	/// A list of the service's results that keeps its column layout under its own name in the
	/// panel's state, so that several lists share one panel element.
	/// </summary>
	public class AutochartistListView<T, ListT, ViewT> : ExtListView<T, ListT, ViewT>, IAutochartistListView, IPatternsTypeDependent
		where T : class, IPartialComparable
		where ListT : ExtList<T>, new()
		where ViewT : ExtView<T>, new()
	{
		public AutochartistRequestType PatternsType { get; set; }

		IPartialComparable IAutochartistListView.SelectedObject
		{
			get { return SelectedObject; }
			set { SelectedObject = value as T; }
		}

		/// <summary>
		/// Shows these results in place of the former ones.
		/// </summary>
		public void LoadItems(IEnumerable<T> items)
		{
			List.Clear();
			foreach (T item in items)
				if (item != null)
					List.Add(item);
		}

		/// <summary>
		/// The panel makes its lists owner-drawn: their rows and headers are drawn as the system
		/// draws them (Mono ignores DrawDefault on a header, so the header is drawn here).
		/// </summary>
		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			e.DrawDefault = true;
			base.OnDrawItem(e);
		}

		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
		{
			if (DrawsOnlyInPaint)
			{
				e.DrawBackground();
				e.DrawText();
			}
			else
				e.DrawDefault = true;
			base.OnDrawColumnHeader(e);
		}

		public void ReadColumnStates(XmlElement state)
		{
			var own = state.SelectSingleNode(".//" + Name) as XmlElement;
			if (own == null)
				return;
			ColumnStates.ReadNextState(own);
			ResetView();
		}

		public void WriteColumnState(XmlWriter state)
		{
			state.WriteStartElement(Name);
			ColumnStates.WriteState(state);
			state.WriteEndElement();
		}
	}

	public class ChartPatternsList : ExtList<ChartPatternResult>
	{
	}

	public class ChartPatternsView : ExtView<ChartPatternResult>
	{
		public ChartPatternsView()
		{
			AddColumns(
				new Column<string>("Symbol", delegate(ChartPatternResult r) { return r.Symbol; }),
				new Column<string>("Pattern", delegate(ChartPatternResult r) { return r.Pattern; }),
				new Column<int>("Interval", delegate(ChartPatternResult r) { return r.Interval; }),
				new Column<string>("Direction", delegate(ChartPatternResult r) { return r.Direction > 0 ? "Up" : r.Direction < 0 ? "Down" : string.Empty; }),
				new Column<int>("Quality", delegate(ChartPatternResult r) { return r.Quality; }),
				new Column<string>("Exchange", delegate(ChartPatternResult r) { return r.Exchange; }, false),
				new Column<string>("Trend", delegate(ChartPatternResult r) { return r.Trend; }, false));
		}
	}

	public class ChartPatternsListView : AutochartistListView<ChartPatternResult, ChartPatternsList, ChartPatternsView>
	{
	}

	public class TradeIdeasList : ExtList<TradeIdeasResult>
	{
	}

	public class TradeIdeasView : ExtView<TradeIdeasResult>
	{
		public TradeIdeasView()
		{
			AddColumns(
				new Column<string>("Symbol", delegate(TradeIdeasResult r) { return r.ChartPatternResultDetails != null ? r.ChartPatternResultDetails.Symbol : string.Empty; }),
				new Column<string>("Pattern", delegate(TradeIdeasResult r) { return r.ChartPatternResultDetails != null ? r.ChartPatternResultDetails.Pattern : string.Empty; }),
				new Column<int>("Interval", delegate(TradeIdeasResult r) { return r.ChartPatternResultDetails != null ? r.ChartPatternResultDetails.Interval : 0; }));
		}
	}

	public class TradeIdeasListView : AutochartistListView<TradeIdeasResult, TradeIdeasList, TradeIdeasView>
	{
	}
}
