/*
 * Defines the price-alert UI pieces: a panel accessibility attribute tied to the global policy's
 * OSO flag, and a view that shows alerts in three columns sorted by symbol. The view passes its
 * columns and comparer to its base class, and the list view combines the list and view types.
 */
namespace TORLAFEN.API.UI {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using BRIRETO;
    using BRIRETO.Filtering;
    using TORLAFEN.API;
    using TORLAFEN.Strategies;
    using TORLAFEN.UI;
    using TORLAFEN.UI.Layout;
    using TORLAFEN.UI.View;
    
    
    internal class OSOEnabledPanelAttribute : PanelAccessibilityAttribute {
        
        /// <summary>
        /// The policy is queried on every read, not stored.
        /// </summary>
        public override bool Accessible {
            get {
                return AssetClassConditions.GetGlobalPolicy().OSO;
            }
        }
    }
    
    internal class PriceAlertExtList : ExtList<PriceAlert> {
    }
    
    internal class PriceAlertsExtView : ExtView<PriceAlert> {
        
        public PriceAlertsExtView() : 
                base(new ColumnStyle<PriceAlert>(new PriceAlertsExtView.PriceAlertComparer()), new IColumn<PriceAlert>[] {
                        ExtView<PriceAlert>.NewColumn("Market", "Symbol"),
                        ExtView<PriceAlert>.NewColumn("Price", delegate (PriceAlert alert) {
                            // Sign 1 and Price 1.5 with no Contract gives ">= 1.5". A Sign of zero
                            // or below gives "<=".
                            return string.Format("{0} {1}", (alert.Sign > 0) ? ">=" : "<=", (alert.Contract != null) ? alert.Contract.PriceToString(alert.Price) : alert.Price.ToString());
                        }),
                        ExtView<PriceAlert>.NewColumn("User Message", "Text")}) {
        }
        
        private class PriceAlertComparer : IComparer<PriceAlert> {
            
            public int Compare(PriceAlert x, PriceAlert y) {
                // Orders by Symbol alone, so alerts with equal symbols compare as 0.
                return x.Symbol.CompareTo(y.Symbol);
            }
        }
    }
    
    internal class PriceAlertListView : ExtListView<PriceAlert, PriceAlertExtList, PriceAlertsExtView> {
    }
}
