/*
 * Describes one chart-pattern record from an AutochartistAPI response, mapping each XML element to
 * a field. ChartPatterns deserializes the record through the shared Autochartist helper. The
 * identifying and scoring fields carry PartialCompareRequired, and the scores also carry
 * ValueConstraints ranges. The timing, support and resistance, prediction and display fields carry
 * neither attribute.
 */
using System;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
	public class ChartPatternResult : PartialComparable<ChartPatternResult>
	{
		[XmlElement("resultuid")]
		[PartialCompareRequired]
		public int ResultUID;

		[XmlElement("pattern")]
		[PartialCompareRequired]
		public string Pattern;

		[XmlElement("symbol")]
		[PartialCompareRequired]
		public string Symbol;

		[XmlElement("symbolcode")]
		[PartialCompareRequired]
		public string SymbolCode;

		[XmlElement("exchange")]
		[PartialCompareRequired]
		public string Exchange;

		/// <summary>
		/// ValueConstraints only records the bounds, here -1 to 1. XmlSerializer ignores that
		/// attribute, so values outside the range still deserialize.
		/// </summary>
		[XmlElement("direction")]
		[ValueConstraints(-1, 1)]
		[PartialCompareRequired]
		public int Direction;

		/// <summary>
		/// InitialTrend, Quality, Uniformity, Breakout and Clarity share the recorded range 1 to
		/// 10.
		/// </summary>
		[XmlElement("initialtrend")]
		[ValueConstraints(1, 10)]
		[PartialCompareRequired]
		public int InitialTrend;

		[XmlElement("quality")]
		[ValueConstraints(1, 10)]
		[PartialCompareRequired]
		public int Quality;

		[XmlElement("uniformity")]
		[ValueConstraints(1, 10)]
		[PartialCompareRequired]
		public int Uniformity;

		[XmlElement("breakout")]
		[ValueConstraints(1, 10)]
		[PartialCompareRequired]
		public int Breakout;

		[XmlElement("clarity")]
		[ValueConstraints(1, 10)]
		[PartialCompareRequired]
		public int Clarity;

		[XmlElement("interval")]
		[PartialCompareRequired]
		public int Interval;

		/// <summary>
		/// Completed is a flag held as an int, with a recorded range of 0 to 1.
		/// </summary>
		[XmlElement("completed")]
		[ValueConstraints(0, 1)]
		[PartialCompareRequired]
		public int Completed;
		[XmlElement("patternendtime")]
		public Timestamp PatternEndTime;

		[XmlElement("resistancex0")]
		public Timestamp ResistanceX0;

		[XmlElement("resistancex1")]
		public Timestamp ResistanceX1;

		[XmlElement("resistancey0")]
		public double ResistanceY0;

		[XmlElement("resistancey1")]
		public double ResistanceY1;

		[XmlElement("supportx0")]
		public Timestamp SupportX0;

		[XmlElement("supportx1")]
		public Timestamp SupportX1;

		[XmlElement("supporty0")]
		public double SupportY0;

		[XmlElement("supporty1")]
		public double SupportY1;

		[XmlElement("predictionpricefrom")]
		public double PredictionPriceFrom;

		[XmlElement("predictionpriceto")]
		public double PredictionPriceTo;

		[XmlElement("predictiontimeto")]
		public Timestamp PredictionTimeTo;

		[XmlElement("predictiontimefrom")]
		public Timestamp PredictionTimeFrom;

		[XmlElement("trend")]
		[PartialCompareRequired]
		public string Trend;

		[XmlElement("length")]
		public int Length;

		[XmlElement("patternimageurl")]
		public string PatternImageUrl;

		/// <summary>
		/// XML element names match case-sensitively, and this one uses mixed case, unlike the other
		/// elements.
		/// </summary>
		[XmlElement("ClickThroughURL")]
		public string ClickThroughUrl;

		/// <summary>
		/// This offset is a double, while the mt4timezoneoffset fields in Authentication and Error
		/// are ints.
		/// </summary>
		[XmlElement("timezoneoffset")]
		public double TimezoneOffset;

		[XmlElement("sessionid")]
		public string SessionID;
		
		[XmlElement("democandledelay")]
		public int DemoCandleDelay;
		
        [XmlElement("demominutedelay")]
		public int DemoMinuteDelay;

		/// <summary>
		/// Falls back to the base text when Symbol is missing; otherwise Symbol "EURUSD" with
		/// Interval 60 gives "EURUSD - 60 Min".
		/// </summary>
		public override string ToString()
		{
			return Symbol == null
				? base.ToString()
				: String.Format("{0} - {1} Min", Symbol, Interval);
		}
	}

	[XmlRoot("AutochartistAPI")]
	public class ChartPatterns : Autochartist<ChartPatternResult>
	{

	}
}
