/*
 * Filter that passes only contracts whose base contract has kind FxFwd.
 */
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.API.UI {
    class FxFwdContractsFilter: Filter<TORLAFEN.API.Contract> {

        public override bool Test(TORLAFEN.API.Contract item) {
            return item.BaseContract.ContractKind == TORLAFEN.Data.ContractKind.FxFwd;
        }

    }
}
