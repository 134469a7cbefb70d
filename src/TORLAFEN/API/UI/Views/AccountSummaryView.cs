/*
 * Builds an account summary layout from the base view (constructed with false): a blank spacer and
 * an "Options Values" heading, then the balance shown through OptionsView, then the same pattern
 * for "Portfolio Margining".
 */
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.View;
using TORLAFEN.API.Bases;
using TORLAFEN.API.UI;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Views {
  public class AccountSummaryView : AccountSummaryBaseView {
    public AccountSummaryView() : base(false) {
      AddColumns(new EmptyColumn(""));
      AddColumns(new EmptyColumn("Options Values"));
      AddView<Balance>(Singleton<ThisColumn<Balance>>.Instance, Singleton<OptionsView>.Instance);
      AddColumns(new EmptyColumn(""));
      AddColumns(new EmptyColumn("Portfolio Margining"));
      AddView<Balance>(Singleton<ThisColumn<Balance>>.Instance, Singleton<PortfolioMarginingView>.Instance);
    }
  }
}
