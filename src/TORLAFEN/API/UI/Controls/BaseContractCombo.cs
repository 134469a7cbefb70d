/*
 * Combo box of base contracts labelled "Symbol - Name", backed by a list that takes a filter
 * (NoFilter from the parameterless constructor) and loads the global client's BaseContracts.
 */
using BRIRETO.Filtering.Filters;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls
{
    public class BaseContractCombo : ExtListCombo<BaseContract, BaseContractExtList>
    {
        public BaseContractCombo() : base(TORLAFEN.Singleton<ContractSelectorFormatter>.Instance) { }

        private class ContractSelectorFormatter : Formatter<BaseContract>
        {
            public override string Format(BaseContract value)
            {
                return string.Format("{0} - {1}", value.Symbol, value.Name);
            }
        }
    }

    public class BaseContractExtList : ExtList<BaseContract>
    {
        public BaseContractExtList()
            : this(NoFilter)
        {
        }

        public BaseContractExtList(Filter<BaseContract> filter)
            : base(filter){
                // Load is skipped when TORLAFENClient.Global is null.
                if (TORLAFENClient.Global != null)
                    Load(TORLAFENClient.Global.BaseContracts);
            }
    }
}
