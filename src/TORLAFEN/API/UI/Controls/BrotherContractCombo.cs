using System.Drawing.Design;
using System.Windows.Forms;
using TORLAFEN;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using BRIRETO.Filtering.Filters;
using TORLAFEN.UI.View;
using TORLAFEN.API;

namespace TORLAFEN.API.UI.Controls
{
	public class BrotherContractExtList : ExtList<Contract>
	{
		public BrotherContractExtList()
			: this(NoFilter)
		{
		}

        /// <summary>
        /// Sorted by each contract's sort key rather than by name.
        /// </summary>
        public BrotherContractExtList(Filter<Contract> filter) 
			: base( filter, Singleton<KeyComparer<Contract,ContractSortKey>>.Instance )
		{
		}
	}

    public class BrotherContractCombo : ExtListCombo<Contract, BrotherContractExtList>
	{
        private Contract _Contract;
        private bool _refreshing;

		public BrotherContractCombo()
		{
            // Starts empty; items only appear once a contract is assigned.
            m_List.Clear();
		}

        public override void Refresh()
        {
            // Recomputes from the current contract so a refresh reflects any change in its related
            // contracts. The combo box's constructor (under Mono) refreshes before the list
            // exists; there is nothing to fill then. Under Mono, clearing the items while filling
            // them refreshes the combo again: that refresh does not fill them again.
            if (m_List != null && !_refreshing)
            {
                _refreshing = true;
                try
                {
                    m_List.Load( APITools.GetBrotherContracts( _Contract ) );
                    FillItems();
                }
                finally
                {
                    _refreshing = false;
                }
            }
            base.Refresh();
        }

        public Contract Contract
        {
            get
            {
                return _Contract;
            }

            set
            {
                _Contract = value;

                // A null contract clears the list instead of querying for relatives.
                if( value != null )
                {
                    m_List.Load( APITools.GetBrotherContracts( _Contract ) );
                }
                else
                {
                    m_List.Clear();
                }

                FillItems();
            }
        }
	}
}
