/*
 * Combo box listing the contracts of one BaseContract; it stays empty until one is assigned.
 */
using TORLAFEN.UI.View;
using TORLAFEN.UI.Controls;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Controls;
using Contract = TORLAFEN.API.Contract;
using BaseContract = TORLAFEN.API.BaseContract;

namespace TORLAFEN.DalraTor.UI
{
	public class ContractCombo : ExtListCombo<Contract, ContractExtList>
	{
		private BaseContract _BaseContract;
		public ContractCombo():base() { this.m_List.Clear(); }

		public BaseContract BaseContract
		{
			get{return _BaseContract; }
			set
			{
				_BaseContract = value;
				// Assigning null clears the choices. In either case FillItems runs so the shown
				// items follow the reloaded list.
				if(value != null)
					this.m_List.Load(value.Contracts);
				else
					this.m_List.Clear();
				FillItems();
			}
		}
	}
}
