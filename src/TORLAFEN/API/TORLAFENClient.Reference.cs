using System.Collections.Generic;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
	public delegate void OnContractsChangedEvent(BaseContract baseContract);

	/// <summary>The reference data of the session, turned from the server's IDs into objects.</summary>
	public partial class TORLAFENClient
	{
		public NamedList<Exchange> Exchanges { get; } = new NamedList<Exchange>();
		public NamedList<Currency> Currencies { get; } = new NamedList<Currency>();
		public NamedList<ContractGroup> ContractGroups { get; } = new NamedList<ContractGroup>();
		public NamedList<BaseContract> BaseContracts { get; } = new NamedList<BaseContract>();
		public ContractList Contracts { get; } = new ContractList();
		public NamedList<Account> Accounts { get; } = new NamedList<Account>();
		public NamedList<Trader> Traders { get; } = new NamedList<Trader>();
		public NamedList<User> Users { get; } = new NamedList<User>();
		public NamedList<ClearingHouse> ClearingHouses { get; } = new NamedList<ClearingHouse>();
		public NamedList<Route> Routes { get; } = new NamedList<Route>();
		public NamedList<PitGroup> PitGroups { get; } = new NamedList<PitGroup>();
		/// <summary>Which pit group each route leads to.</summary>
		internal List<Data.PitRoute> PitRoutes { get; private set; } = new List<Data.PitRoute>();

		public event OnContractsChangedEvent OnContractsChanged;

		internal Contract FindContract(int id)
		{
			return Contracts[id];
		}

		internal Account FindAccount(int id)
		{
			// Wash accounts are kept apart from Accounts, so both lists are searched.
			return Accounts[id] ?? WashAccounts[id];
		}

		/// <summary>Asks the server for the contracts of a base contract; OnContractsChanged tells when they came.</summary>
		public void RequestContracts(BaseContract baseContract)
		{
			Send(new ClientRequest { Contracts = new ContractRequest { BaseContractID = baseContract.ID } });
		}

		void Load(APIData data)
		{
			Fill(Exchanges, data.Exchanges, x => new Exchange(x));
			Fill(Currencies, data.Currencies, x => new Currency(x));
			// Rates for currencies not in the list are skipped, so Currencies must be filled
			// first.
			foreach (CurrencyRate rate in data.CurrencyRates ?? new List<CurrencyRate>())
				if (Currencies[rate.CurrencyID] != null)
					Currencies[rate.CurrencyID].CurrentPrice = rate.Rate;
			Fill(ContractGroups, data.ContractGroups, x => new ContractGroup(x));
			Fill(ClearingHouses, data.ClearingHouses, x => new ClearingHouse(x));
			Fill(Routes, data.Routes, x => new Route(x));
			Fill(PitGroups, data.PitGroups, x => new PitGroup(x));
			PitRoutes = data.PitRoutes ?? new List<Data.PitRoute>();
			// Must precede AddContracts, which drops every contract whose base contract is
			// unknown.
			Fill(BaseContracts, data.BaseContracts, x => new BaseContract(x));
			Contracts.Clear();
			AddContracts(data.Contracts);
			// Accounts never holds wash accounts. FindAccount falls back to WashAccounts.
			Fill(Accounts, data.Accounts?.FindAll(x => x.Type != AccountType.Wash), x => new Account(x));
			Fill(WashAccounts, data.Accounts?.FindAll(x => x.Type == AccountType.Wash), x => new Account(x));
			var categories = TraderCategories;
			// Categories are filled before Traders, which look theirs up by CategoryID.
			Fill(categories, data.UserCategories, x => new NamedObject { ID = x.ID, Name = x.Name });
			Fill(Traders, data.Traders, x => new Trader(x, categories[x.CategoryID]));
			foreach (Data.Trader trader in data.Traders ?? new List<Data.Trader>())
				foreach (Data.Account account in trader.Accounts ?? new List<Data.Account>())
					if (Accounts[account.ID] != null)
						Accounts[account.ID].Trader = Traders[trader.ID];
			Fill(Users, data.Relations, x => new User(x));
			Properties.Clear();
			foreach (UserProperty property in data.UserProperties ?? new List<UserProperty>())
				Properties.Add(property.Name, property.Value);
		}

		static void Fill<T, TData>(NamedList<T> list, List<TData> items, System.Func<TData, T> make)
			where T : IDObject<int>, INamed
		{
			// Clears first, so a null list from the server leaves the list empty.
			list.Clear();
			if (items != null)
				foreach (TData item in items)
					list.Add(make(item));
		}

		void AddContracts(List<Data.Contract> contracts)
		{
			if (contracts == null)
				return;
			foreach (Data.Contract item in contracts)
			{
				BaseContract baseContract = BaseContracts[item.BaseContractID];
				if (baseContract == null)
					continue;
				var contract = new Contract(item, baseContract);
				Contracts.Add(contract);
				baseContract.Contracts.Add(contract);
			}
		}

		void ProcessContracts(ContractResponse response)
		{
			if (response.SymbolLookup != null)
				ProcessSymbolLookup(response.SymbolLookup);
			// A base contract that is already known is kept as it is.
			if (response.BaseContract != null && BaseContracts[response.BaseContract.ID] == null)
				BaseContracts.Add(new BaseContract(response.BaseContract));
			if (response.CreateContract != null)
				ProcessCreatedContract(response.CreateContract, response.IsCompoundValid);
			if (response.Contracts != null)
			{
				AddContracts(response.Contracts);
				// The event is raised even when BaseContractID is not known, and then the handler
				// gets null.
				BaseContract baseContract = BaseContracts[response.BaseContractID];
				Raise(() => OnContractsChanged?.Invoke(baseContract));
			}
		}
	}
}
