/*
 * Defines the Day/Time, Price and Volume columns of the time-and-sales list and colours rows by
 * the tick's trend. The price column formats values through a delegate that reads the public
 * Contract field at format time, so a contract set after construction still takes effect.
 * TickColorer uses green or red text for continuing moves and a light background for turns. Any
 * other trend falls back to the base colours.
 */
using System;
using System.Drawing;
using BRIRETO.Filtering;
using TORLAFEN.UI.View;
using TORLAFEN.UI;
using TORLAFEN.API.UI.Views;

namespace TORLAFEN.API.UI
{
	public class TimeAndSalesView : ExtView<TrendTick>
	{
		#region Methods

		public Contract Contract;

		bool showExchange = false;
		public bool ShowExchange
		{
			get
			{
				return showExchange;
			}
			set
			{
			}
		}

		#endregion

		#region Constructors

		public TimeAndSalesView()
		{
			FillColumns();
		}

		void FillColumns()
		{
			// Clearing first keeps a repeated call from adding duplicate columns.
			Columns.Clear();

			// The delegate reads Contract lazily, not the null value it holds at construction.
			PriceFormatter priceFormatter = new PriceFormatter(delegate { return Contract; });

			AddColumns(
				new ExtView<TrendTick>.Column<DateTime>("Day/Time", delegate(TrendTick t) { return t.Tick.Timestamp; }),
				new ExtView<TrendTick>.Column<double>("Price", priceFormatter, delegate(TrendTick t) { return t.Tick.Price; }),
				new ExtView<TrendTick>.Column<int>("Volume", new PriceView.VolumeFormatter(), delegate(TrendTick t) { return t.Tick.Volume; })
				);

			// The default column carries the TickColorer style.
			DefaultColumn = new ThisColumn<TrendTick>(new TORLAFEN.UI.View.ColumnStyle<TrendTick>(new TickColorer()));
        }

		class TickColorer : TORLAFEN.UI.View.Colorer<TrendTick>
		{
			public static System.Drawing.Color ColorUpFore = Color.Green;
			public static System.Drawing.Color ColorDownFore = Color.Red;

			public static System.Drawing.Color ColorTurnUpBack = Color.FromArgb(144, 238, 144);
			public static System.Drawing.Color ColorTurnDownBack = Color.FromArgb(255, 128, 128);

			public override Color Get(TrendTick item)
			{
				// TurnUp, TurnDown and Flat keep the base text colour; turns are marked by
				// background instead.
				switch (item.Trend)
				{
					case TrendTick.TrendType.Up:
						return ColorUpFore;
					case TrendTick.TrendType.Down:
						return ColorDownFore;
				}

				return base.Get(item);
			}

			public override Color GetBackColor(TrendTick item)
			{
				// Only turns get a background; Up, Down and Flat use the base background.
				switch (item.Trend)
				{
					case TrendTick.TrendType.TurnUp:
						return ColorTurnUpBack;
					case TrendTick.TrendType.TurnDown:
						return ColorTurnDownBack;
				}

				return base.GetBackColor(item);
			}
		}
		#endregion
	}
}
