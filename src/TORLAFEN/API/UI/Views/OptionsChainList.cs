/*
 * Builds the grid parts for an options chain screen: a row list, a view that shows either strikes,
 * call prices or put prices, and the columns and colorer it uses. OptionsChainView keeps two
 * flags, and setting Call, Put or Strike rebuilds its columns through FillColumns. Transform swaps
 * in columns that format values with the contract's price rules, using
 * GlobalConfig.QuoteCustomPriceFormat when it is set. Price columns come from the shared
 * OptionChainPriceView instance, nested under CallPrice or PutPrice. Row colors depend on the mode
 * and on each item's IsLower flag.
 */
using TORLAFEN.API.UI.Classes;
using TORLAFEN.UI.View;


namespace TORLAFEN.API.UI.Views
{
	// The only requirement here is that ExtView is listening in changes to the misc cell
	public class OptionsChainList : BaseExtList<OptionsChainItem>
	{
		// we duplicate this function because we are using 2 separate instances of the list
		// for the same view depending on what state the screen is in.  We need the attached
		// views to get notified of updates.
		public override void Changed(OptionsChainItem item)
		{
			// Items not in this list are ignored, so only a found index raises the event.
			int iPos = IndexOf( item );
			if( iPos >= 0 )
				RaiseItemChanged( iPos, item );
		}
	}

	public class OptionChainPriceView : ExtView<Price>
	{
		public OptionChainPriceView()
			: base( ExtView<Price>.ThisColumn, new IColumn<Price>[]
				   { 
					   new Column<double>( "Last", "LastPrice" ),
					   new Column<int>( "LastVol", "LastVol" ),
				       new Column<double>( "Chg", "Change" ),
				       new Column<double>( "Bid", "BidPrice" ),
					   new Column<int>( "BidSize", "BidVol" ),
				       new Column<double>( "Ask", "AskPrice" ),
				       new Column<int>( "AskSize", "AskVol" ),
				   }
			)
		{
		}
	}

	public class OptionsChainView : ExtView<OptionsChainItem>
	{
		public bool Call
		{
			get
			{
				// Strike mode overrides the other two, so while m_strike is true both Call and Put
				// read false.
				return !m_strike && m_call;
			}
			set
			{
				// Turning Call on leaves strike mode. Turning it off only clears m_call, which
				// switches to put mode unless strike mode is on.
				if( value )
					m_strike = false;

				m_call = value;

				FillColumns();
			}
		}

		public bool Put
		{
			get
			{
				return !m_strike && !m_call;
			}
			set
			{
				if( value )
					m_strike = false;

				// Setting Put to false sets m_call to true, so a view outside strike mode flips to
				// calls.
				m_call = !value;
				
				FillColumns();
			}
		}

		public bool Strike
		{
			get
			{
				return m_strike;
			}
			set
			{
				m_strike = value;

				FillColumns();
			}
		}

		protected override IColumn<OptionsChainItem> Transform( IColumn<OptionsChainItem> col )
		{
			// The strike column is matched by title so that the parent contract formats it, not
			// the call or put contract.
			if( col.Title == "Strike" )
			{
				// render strikes using the exchanges rules
				return new CustomStrikeColumn( col as Column<OptionsChainItem,double> );
			}
			else if( col is Column<OptionsChainItem,double> )
			{
				// Every other double column is formatted by the call or put contract, chosen by
				// Call at the moment of the transform.
				return new CustomPutCallColumn( col as Column<OptionsChainItem,double>, Call );
			}

			return col;
		}

		private void FillColumns()
		{
			// Clearing first keeps repeated mode switches from stacking columns.
			this.Columns.Clear();

			if( Strike )
			{
				DefaultColumn = new ThisColumn<OptionsChainItem>( new ColumnStyle<OptionsChainItem>( new OptionsChainColorer( true, false ) ) );
				base.AddColumns( new IColumn<OptionsChainItem>[] {
					new Column<double>( "Strike", "Strike" )
					} );
				// Strike mode shows only the strike column and no price view.
				return;
			}
			
			if( Call )
			{
				DefaultColumn = new ThisColumn<OptionsChainItem>( new ColumnStyle<OptionsChainItem>( new OptionsChainColorer( false, true ) ) );

				base.AddView<Price>( new Column<Price>( "CallPrice", "CallPrice" ),
					                          TORLAFEN.UI.Singleton<OptionChainPriceView>.Instance );
			}
			else
			{
				DefaultColumn = new ThisColumn<OptionsChainItem>( new ColumnStyle<OptionsChainItem>( new OptionsChainColorer( false, false ) ) );

				base.AddView<Price>( new Column<Price>( "PutPrice", "PutPrice" ),
					                          TORLAFEN.UI.Singleton<OptionChainPriceView>.Instance );
			}
		}

		/// <summary>
		/// With both flags false, a new view reads as Put mode, yet it has no columns until a
		/// setter runs FillColumns.
		/// </summary>
		private bool m_strike = false;
		private bool m_call   = false;
	}

	public class CustomStrikeColumn : Column<OptionsChainItem,double>
	{
		public CustomStrikeColumn( Column<OptionsChainItem,double> copy ) : base( copy )
		{
		}

		public override string GetString( OptionsChainItem item )
		{
			// Without a parent contract there is no price format, so the cell stays empty.
			if( item == null || item.ParentContract == null )
				return "";

			if (GlobalConfig.QuoteCustomPriceFormat != null)
				return GlobalConfig.QuoteCustomPriceFormat.PriceToString(item.ParentContract, item.Strike);
			
			return item.ParentContract.PriceToString( item.Strike );
		}
	}

	public class CustomPutCallColumn : Column<OptionsChainItem,double>
	{
		public CustomPutCallColumn( Column<OptionsChainItem,double> copy, bool call ) : base( copy )
		{
			m_call = call;
		}

		public override string GetString( OptionsChainItem item )
		{
			if( item == null )
				return string.Empty;

			// this[item] reads the column's double from the item. The side fixed at construction
			// decides which contract formats it, and a missing contract for that side gives an
			// empty string.
			if( m_call && item.CallContract != null )
			{
				if (GlobalConfig.QuoteCustomPriceFormat != null)
					return GlobalConfig.QuoteCustomPriceFormat.PriceToString(item.CallContract, this[item]);

				return item.CallContract.PriceToString( this[ item ] );
			}

			if( !m_call && item.PutContract != null )
			{
				if (GlobalConfig.QuoteCustomPriceFormat != null)
					return GlobalConfig.QuoteCustomPriceFormat.PriceToString(item.PutContract, this[item]);

				return item.PutContract.PriceToString( this[ item ] );
			}

			return string.Empty;
		}

		private bool m_call;
	}

	public class OptionsChainColorer : Colorer<OptionsChainItem>
	{
		public OptionsChainColorer( bool strike, bool call )
		{
			m_strike = strike;
			m_call = call;
		}

		public override System.Drawing.Color Get( OptionsChainItem ci )
		{
			if( m_strike )
				return System.Drawing.SystemColors.Control;

			// The call side highlights rows with IsLower false, and the put side highlights rows
			// with IsLower true. For example, a row with IsLower false is highlighted in call view
			// and uses Window color in put view.
			if( (m_call && !ci.IsLower) || (!m_call && ci.IsLower ) )
				return clHighlight;

			return System.Drawing.SystemColors.Window;
		}

		private bool m_strike;
		private bool m_call;

		private static System.Drawing.Color clHighlight = System.Drawing.Color.FromArgb( 0xFCFDD0 );
	}
}
