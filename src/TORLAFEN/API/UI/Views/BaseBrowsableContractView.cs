/*
 * Lists a browsable contract with its initial and maintenance margin columns. Each margin column
 * passes through the contract's string property unchanged, and BaseQuotesView nests this view
 * under a browsable contract that it builds for each quote row.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views {
  public class BaseBrowsableContractView : ExtView<BrowsableContract> {
    public BaseBrowsableContractView()
      : base(ThisColumn, new InitialMarginColumn(), new MaintenanceMarginColumn()) {
    }

    public class InitialMarginColumn : Column<string> {
      public InitialMarginColumn()
        : base("Initial Margin", "InitialMargin") { }

      public override string GetString(BrowsableContract item) {
        return item.InitialMargin;
      }
    }

    public class MaintenanceMarginColumn : Column<string> {
      public MaintenanceMarginColumn()
        : base("Maintenance Margin", "MaintenanceMargin", false) { }

      public override string GetString(BrowsableContract item) {
        return item.MaintenanceMargin;
      }
    }
  }
}
