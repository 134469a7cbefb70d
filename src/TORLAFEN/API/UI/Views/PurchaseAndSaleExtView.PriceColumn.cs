/*
 * Adds to the purchase-and-sale view a price column that formats each value with the row's
 * base-contract price format, price multiplier and tick size. A NaN price leaves the cell blank.
 */
using System;
using TORLAFEN.API.UI.Classes.PerformanceAnalyze;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views 
{
	internal partial class PurchaseAndSaleExtView : ExtView<PurchaseAndSale>
	{
		private class PriceColumn: Column<double>
		{
			public PriceColumn( string title, BRIRETO.Filtering.Fields.Field<PurchaseAndSale, double> field ) 
				: base( title, DefaultStyle, field )
			{
			}

			public override string GetString( PurchaseAndSale item )
			{
				double price = this[ item ];
				var baseContract = item.BaseContract;
				return double.IsNaN( price ) ? String.Empty : API.Strings.PriceToString( baseContract.PriceFormat, baseContract.PriceMultiplier, item.TickSize, price );
			}
		}
	}
}
