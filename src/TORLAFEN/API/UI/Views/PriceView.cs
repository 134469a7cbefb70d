/*
 * Defines the columns that list views use for a quote (Price), hiding each cell when the quote
 * lacks the field it shows. PriceFieldColumn wraps a plain column in a conditional one, and the
 * condition requires every flag in its PriceFields mask to be set on the quote. Its overloads
 * differ only in style, default visibility, and whether the value is read by field name or by
 * callback. The nested formatters print volumes with group separators. The kilo formatter shortens
 * exact multiples of ten thousand when the global configuration allows it.
 */
using System;
using BRIRETO.Filtering.Fields;
using TORLAFEN.Data;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
	public class PriceView : ExtView<Price>
	{
		/// <summary>
		/// The quote's values, each shown only once the server has given it. Titles are the ones
		/// the quote views look for (Last, Bid, Ask, Open, High, Low, Prior Settle, Close, Chg,
		/// Chg%, TotalVol, and sizes ending in "Size"); the quotes view formats the prices in the
		/// contract's price format.
		/// </summary>
		public PriceView()
			: base( ThisColumn, new IColumn< Price >[]
				{
					new PriceFieldColumn< double >( "Last", ( Field< Price, double > )"LastPrice", PriceFields.LastPrice ),
					new PriceFieldColumn< int >( "Last Size", new ColumnStyle< int >( Singleton< VolumeFormatter >.Instance ), ( Field< Price, int > )"LastVol", false, PriceFields.LastVol ),
					new PriceFieldColumn< DateTime >( "Time", new ColumnStyle< DateTime >( Singleton< UTCTodaysTimeFormatter >.Instance ), ( Field< Price, DateTime > )"LastDateTime", false, PriceFields.LastDateTime ),
					new PriceFieldColumn< double >( "Bid", ( Field< Price, double > )"BidPrice", PriceFields.BidPrice ),
					new PriceFieldColumn< int >( "Bid Size", new ColumnStyle< int >( Singleton< VolumeFormatter >.Instance ), ( Field< Price, int > )"BidVol", PriceFields.BidVol ),
					new PriceFieldColumn< double >( "Ask", ( Field< Price, double > )"AskPrice", PriceFields.AskPrice ),
					new PriceFieldColumn< int >( "Ask Size", new ColumnStyle< int >( Singleton< VolumeFormatter >.Instance ), ( Field< Price, int > )"AskVol", PriceFields.AskVol ),
					new PriceFieldColumn< double >( "Open", ( Field< Price, double > )"OpenPrice", PriceFields.OpenPrice ),
					new PriceFieldColumn< double >( "High", ( Field< Price, double > )"HighPrice", PriceFields.HighPrice ),
					new PriceFieldColumn< double >( "Low", ( Field< Price, double > )"LowPrice", PriceFields.LowPrice ),
					new PriceFieldColumn< double >( "Prior Settle", ( Field< Price, double > )"Settlement", PriceFields.Settlement ),
					// The previous session's close is its settlement.
					new PriceFieldColumn< double >( "Close", ( Field< Price, double > )"PrevPrice", false, PriceFields.Settlement ),
					new PriceFieldColumn< double >( "Chg", ( Field< Price, double > )"Change", PriceFields.Change ),
					// The server sends the change in percent; the style shows a fraction as percent.
					new PriceFieldColumn< double >( "Chg%", new PercentStyle(), p => p.ChangePercent / 100, PriceFields.ChangePercent ),
					new PriceFieldColumn< int >( "TotalVol", new ColumnStyle< int >( Singleton< KiloVolumeFormatter >.Instance ), ( Field< Price, int > )"TotalVol", PriceFields.TotalVol ),
					new PriceFieldColumn< int >( "Open Interest", new ColumnStyle< int >( Singleton< VolumeFormatter >.Instance ), ( Field< Price, int > )"OpenInterest", false, PriceFields.OpenInterest ),
					new PriceFieldColumn< double >( "Theo", ( Field< Price, double > )"TheoreticalPrice", false, PriceFields.TheoreticalPrice ),
					// An option's implied volatility and Greeks, and the time of its last trade (the options chain shows them).
					new PriceFieldColumn< double >( "MIV", ( Field< Price, double > )"ImpliedVolatility", false, PriceFields.ImpliedVolatility ),
					new PriceFieldColumn< double >( "Delta", ( Field< Price, double > )"Delta", false, PriceFields.Delta ),
					new PriceFieldColumn< double >( "Gamma", ( Field< Price, double > )"Gamma", false, PriceFields.Gamma ),
					new PriceFieldColumn< double >( "Vega", ( Field< Price, double > )"Vega", false, PriceFields.Vega ),
					new PriceFieldColumn< double >( "Theta", ( Field< Price, double > )"Theta", false, PriceFields.Theta ),
					new PriceFieldColumn< double >( "Rho", ( Field< Price, double > )"Rho", false, PriceFields.Delta ),
					new PriceFieldColumn< DateTime >( "Updated", new ColumnStyle< DateTime >( Singleton< UTCTodaysTimeFormatter >.Instance ), ( Field< Price, DateTime > )"LastDateTime", false, PriceFields.LastDateTime ),
				} )
		{
		}

		/// <summary>
		/// The generic ColT is the column's value type: double for prices, int for sizes and
		/// DateTime for times.
		/// </summary>
		public class PriceFieldColumn< ColT > : ConditionalColumn< Price, ColT >
		{
			/// <summary>
			/// Overloads without visibleByDefault pass true, so those columns show until the user
			/// hides them.
			/// </summary>
			public PriceFieldColumn( string title, BRIRETO.Filtering.Fields.Field< Price, ColT > field, PriceFields exists )
				: this( title, field, true, exists )
			{
			}

			/// <summary>
			/// A null quote hides the cell. Otherwise every bit of exists must be set in p.Fields:
			/// for exists = BidPrice, the cell shows only once that bit is present.
			/// </summary>
			public PriceFieldColumn( string title, BRIRETO.Filtering.Fields.Field< Price, ColT > field, bool visibleByDefault, PriceFields exists )
				: base( new ExtView< Price >.Column< ColT >( title, field, visibleByDefault ), p => ( p != null ) && ( p.Fields & exists ) == exists )
			{
			}

			public PriceFieldColumn( string title, ColumnStyle< ColT > style, BRIRETO.Filtering.Fields.Field< Price, ColT > field, PriceFields exists )
				: this( title, style, field, true, exists )
			{
			}

			public PriceFieldColumn( string title, ColumnStyle< ColT > style, BRIRETO.Filtering.Fields.Field< Price, ColT > field, bool visibleByDefault, PriceFields exists )
				: base( new ExtView< Price >.Column< ColT >( title, style, field, visibleByDefault ), p => ( p != null ) && ( p.Fields & exists ) == exists )
			{
			}

			/// <summary>
			/// Takes a read callback instead of a field name, for computed values such as Chg%, and
			/// passes no visibility flag to the column.
			/// </summary>
			public PriceFieldColumn( string title, ColumnStyle< ColT > style, BRIRETO.Filtering.Fields.Field< Price, ColT >.ReadCallback field, PriceFields exists )
				: base( new ExtView< Price >.Column< ColT >( title, style, field ), p => ( p != null ) && ( p.Fields & exists ) == exists )
			{
			}
		}

		public class PercentStyle: ColumnStyle< double >
		{
			/// <summary>
			/// The .NET "%" format multiplies by 100 and "0.##" keeps at most two decimals, so
			/// 0.0123 shows as 1.23%.
			/// </summary>
			public PercentStyle()
				: base( "0.##%", DefaultAlign, Singleton< MoneyColorer< double > >.Instance, DefaultComparer )
			{
			}
		}

		public class VolumeFormatter: Formatter< int >
		{
			public override string Format( int item )
			{
				// "N0" adds group separators and no decimals in the current culture: 1234567
				// becomes 1,234,567 under en-US.
				return item.ToString( "N0" );
			}
		}

		public class KiloVolumeFormatter: VolumeFormatter
		{
			private const int TriggerLevel = 10000;
			public override string Format( int item )
			{
				// Example: 30000 is positive and divisible by 10000, so with LastEntitledGTX set
				// it goes to the kilo formatter. 25000 or 0 fall back to N0.
				if( item > 0 && item % TriggerLevel == 0 && Global.GlobalConfig.LastEntitledGTX )
				{
					return API.Strings.KiloNumberFormatter.Format( item );
				}

				return base.Format( item );
			}
		}
	}
}
