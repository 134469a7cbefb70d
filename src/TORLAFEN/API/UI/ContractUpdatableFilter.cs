/*
 * Decides which contracts count as updatable: the base contract's kind must be declared before
 * Currencies, and the contract must have no type or trade on the exchange named CME.
 * CreateServerCriteria expresses the same two branches as a lookup criteria joined by Or.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Filters;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{

	public class ContractUpdatableFilter : Filter<Contract>
	{
		static private bool UpdatableContractKind(ContractKind contractKind) { return contractKind < ContractKind.Currencies; }

		public override bool Test(Contract item) { return UpdatableContractKind(item.BaseContract.ContractKind) && (item.Type == ContractType.None || item.Exchange != null && item.Exchange.Name == "CME"); }

		public static SymbolLookupCriteria CreateServerCriteria() { List<ContractKind> updatableContractKinds = new List<ContractKind>(Enum<ContractKind>.GetValues()).FindAll(UpdatableContractKind); return new SymbolLookupCriteria { ContractKinds = updatableContractKinds, ContractType = ContractType.None, Or = new SymbolLookupCriteria { ContractKinds = updatableContractKinds, Exchange = TORLAFENClient.Global.Exchanges["CME"] } }; }
	}

}
