/*
 * Presents every fill of every global order as one list. It loads the fills at construction,
 * reloads them after each login, and reports a fill as changed when its order is filled. Dispose
 * removes both handlers.
 */
using TORLAFEN.API;
using TORLAFEN.UI.View;
using System.Collections.Generic;

namespace TORLAFEN.DDE.Tables
{
    internal class FillList : ExtList<Fill>
    {
        public FillList() {
            if (TORLAFENClient.Global != null) {
                TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
                TORLAFENClient.Global.OnOrderFilled += Global_OnOrderFilled;
                Load(Fills);
            }
        }
        private void Global_OnLoginComplete() {
            Reload();
        }
        /// <summary>
        /// Lazy iterator: Global.Orders is read each time this is enumerated, so Reload sees the
        /// orders present at that moment.
        /// </summary>
        private IEnumerable<Fill> Fills {
            get {
                foreach (Order order in TORLAFENClient.Global.Orders) {
                    foreach (Fill fill in order.Fills) {
                        yield return fill;
                    }
                }
            }
        }
        public override void Dispose() {
            if (TORLAFENClient.Global != null) {
                TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
                TORLAFENClient.Global.OnOrderFilled -= Global_OnOrderFilled;
            }
            base.Dispose();
        }
        private void Global_OnOrderFilled(Order Order, Fill Fill) {
            Changed(Fill);
        }
    }
}
