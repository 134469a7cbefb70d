/*
 * Specializes BarView for Contract rows laid out by TodaysActivityView.
 */
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.API.UI.Controls {
    public class PriceBarView : BarView<Contract, TodaysActivityView> {
    }
}
