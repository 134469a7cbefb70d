// Stand-in for the trading server's database (it can't be had here): the users, accounts and
// contracts read from the data file beside the program, held for every session.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace TradingServer
{
	public class ServerUser
	{
		public int ID;
		public string Name;
		public string Password;
		public List<int> AccountIDs;
	}

	public class ServerData
	{
		public static ServerData Current { get; private set; }

		public readonly List<Currency> Currencies = new List<Currency>();
		public readonly List<CurrencyRate> CurrencyRates = new List<CurrencyRate>();
		public readonly List<Exchange> Exchanges = new List<Exchange>();
		public readonly List<ContractGroup> ContractGroups = new List<ContractGroup>();
		public readonly List<ClearingHouse> ClearingHouses = new List<ClearingHouse>();
		public readonly List<Route> Routes = new List<Route>();
		public readonly List<PitGroup> PitGroups = new List<PitGroup>();
		public readonly List<PitRoute> PitRoutes = new List<PitRoute>();
		public readonly List<BaseContract> BaseContracts = new List<BaseContract>();
		public readonly List<Contract> Contracts = new List<Contract>();
		public readonly List<Account> Accounts = new List<Account>();
		/// <summary>Each account's starting cash.</summary>
		public readonly Dictionary<int, double> StartBalances = new Dictionary<int, double>();
		public readonly List<ServerUser> Users = new List<ServerUser>();
		public readonly List<UserProperty> Properties = new List<UserProperty>();
		public readonly List<Channel> Channels = new List<Channel>();
		/// <summary>The whole data file, for the server's files that read their own part of it.</summary>
		public XElement Root;
		readonly Dictionary<int, double> m_startPrices = new Dictionary<int, double>();
		/// <summary>Each contract's initial and maintenance margin of one lot.</summary>
		public readonly List<ContractMargin> ContractMargins = new List<ContractMargin>();
		/// <summary>The algorithms offered for algo (OSM) orders, as the list's text.</summary>
		public string OsmAlgoList;
		public readonly List<ServerStrategyInfo> StrategyInfos = new List<ServerStrategyInfo>();

		public static string DefaultPath
		{
			get { return Path.Combine(Path.GetDirectoryName(typeof(ServerData).Assembly.Location), "data.xml"); }
		}

		/// <summary>Reads the data file and makes it the current data.</summary>
		public static ServerData Load(string path)
		{
			XElement root = XDocument.Load(path).Root;
			var data = new ServerData();
			foreach (XElement e in root.Elements("currency"))
			{
				data.Currencies.Add(new Currency { ID = Int(e, "id"), Name = Str(e, "name") });
				data.CurrencyRates.Add(new CurrencyRate { CurrencyID = Int(e, "id"), Rate = Dbl(e, "rate"), Date = DateTime.UtcNow.Date });
			}
			foreach (XElement e in root.Elements("exchange"))
				data.Exchanges.Add(new Exchange { ID = Int(e, "id"), Name = Str(e, "name") });
			foreach (XElement e in root.Elements("group"))
				data.ContractGroups.Add(new ContractGroup { ID = Int(e, "id"), Name = Str(e, "name") });
			foreach (XElement e in root.Elements("clearingHouse"))
				data.ClearingHouses.Add(new ClearingHouse { ID = Int(e, "id"), Name = Str(e, "name") });
			foreach (XElement e in root.Elements("route"))
				data.Routes.Add(new Route { ID = Int(e, "id"), Name = Str(e, "name"), ContractKinds = (Str(e, "kinds") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(k => (ContractKind)Enum.Parse(typeof(ContractKind), k.Trim())).ToList() });
			foreach (XElement e in root.Elements("pitGroup"))
				data.PitGroups.Add(new PitGroup { ID = Int(e, "id"), Name = Str(e, "name") });
			foreach (XElement e in root.Elements("pitRoute"))
				data.PitRoutes.Add(new PitRoute { RouteID = Int(e, "route"), PitGroupID = Int(e, "pitGroup") });
			foreach (XElement e in root.Elements("baseContract"))
			{
				var b = new BaseContract
				{
					ID = Int(e, "id"), Symbol = Str(e, "symbol"), ProviderName = Str(e, "symbol"), Name = Str(e, "name"),
					Description = Str(e, "name"), ExchangeID = Int(e, "exchange"), CurrencyID = Int(e, "currency"),
					GroupID = Int(e, "group"), TickSize = Dbl(e, "tickSize"), ContractSize = Dbl(e, "contractSize"),
					PriceFormat = Int(e, "priceFormat"), PriceMultiplier = 1, Active = true, HasActiveContracts = true,
					StartTime = TimeSpan.Zero, StopTime = new TimeSpan(23, 59, 0), DayClose = new TimeSpan(16, 0, 0),
				};
				b.ExchangeName = data.Exchanges.First(x => x.ID == b.ExchangeID).Name;
				b.CurrencyName = data.Currencies.First(x => x.ID == b.CurrencyID).Name;
				b.ContractKind = (ContractKind)Enum.Parse(typeof(ContractKind), Str(e, "kind"));
				data.BaseContracts.Add(b);
			}
			foreach (XElement e in root.Elements("contract"))
			{
				BaseContract b = data.BaseContracts.First(x => x.ID == Int(e, "base"));
				var c = new Contract
				{
					ID = Int(e, "id"), Symbol = Str(e, "symbol"), BaseSymbol = b.Symbol, BaseContractID = b.ID,
					CurrencyID = b.CurrencyID, CurrencyName = b.CurrencyName, TickSize = b.TickSize,
					ContractSize = b.ContractSize, ContractKind = b.ContractKind, IsValid = true,
				};
				// An equity has no expiration.
				if (e.Attribute("expiration") != null)
				{
					c.ExpirationMonth = Int(e, "expirationMonth");
					c.ExpirationDate = DateTime.Parse(Str(e, "expiration"), CultureInfo.InvariantCulture);
				}
				// An option names the contract it is written on, its strike and whether it is a put.
				if (e.Attribute("parent") != null)
				{
					Contract parent = data.FindContract(Int(e, "parent"));
					c.ParentID = parent.ID;
					c.ParentSymbol = parent.Symbol;
					c.Strike = Dbl(e, "strike");
					c.Put = (bool)e.Attribute("put");
					if (parent.FirstChildOptionsID == 0)
						parent.FirstChildOptionsID = c.ID;
				}
				// An exchange-listed spread carries its legs (signed quantities); it is priced from them.
				if (e.Element("leg") != null)
					c.Compound = new Compound
					{
						ID = c.ID, CompoundType = (CompoundType)Enum.Parse(typeof(CompoundType), Str(e, "compoundType")), BaseContractID = b.ID, CQGSymbol = c.Symbol,
						Legs = e.Elements("leg").Select(l => new CompoundLeg { ContractID = Int(l, "contract"), Quantity = Int(l, "quantity"), ContractSymbol = data.FindContract(Int(l, "contract")).Symbol }).ToList(),
					};
				data.Contracts.Add(c);
				if (c.Compound == null)
					data.m_startPrices[c.ID] = Dbl(e, "startPrice");
				data.ContractMargins.Add(new ContractMargin { ContractID = c.ID, Initial = c.Initial = Dbl(e, "initialMargin"), Maintenance = c.Maintenance = Dbl(e, "maintenanceMargin") });
			}
			XElement algos = root.Element("osmAlgoList");
			data.OsmAlgoList = algos != null ? algos.Elements().First().ToString() : null;
			foreach (XElement e in root.Elements("strategy"))
				data.StrategyInfos.Add(new ServerStrategyInfo
				{
					Type = Str(e, "type"),
					Params = e.Elements("param").Select(p => new ServerStrategyParamInfo
					{
						Name = Str(p, "name"), Description = Str(p, "description"), DefaultValue = Str(p, "default"),
						Type = (ServerStrategyParamType)Enum.Parse(typeof(ServerStrategyParamType), Str(p, "type")),
					}).ToList(),
				});
			foreach (XElement e in root.Elements("account"))
			{
				data.Accounts.Add(new Account
				{
					ID = Int(e, "id"), Spec = Str(e, "spec"), UserID = Int(e, "user"), Active = true,
					Type = e.Attribute("type") != null ? (AccountType)Enum.Parse(typeof(AccountType), Str(e, "type")) : AccountType.Customer,
					BaseCurrencyID = Int(e, "currency"), InitialCurrencyID = Int(e, "currency"), ClearingID = Int(e, "clearingHouse"),
					InitialAmount = Dbl(e, "balance"),
				});
				data.StartBalances[Int(e, "id")] = Dbl(e, "balance");
			}
			foreach (XElement e in root.Elements("user"))
				data.Users.Add(new ServerUser
				{
					ID = Int(e, "id"), Name = Str(e, "name"), Password = Str(e, "password"),
					AccountIDs = Str(e, "accounts").Split(',').Select(int.Parse).ToList(),
				});
			foreach (XElement e in root.Elements("property"))
				data.Properties.Add(new UserProperty { Name = Str(e, "name"), Value = Str(e, "value") });
			foreach (XElement e in root.Elements("channel"))
				data.Channels.Add(new Channel { ID = Int(e, "id"), Name = Str(e, "name") });
			data.Root = root;
			Current = data;
			return data;
		}

		/// <summary>The price the contract's market starts from (a custom compound's from its legs').</summary>
		public double StartPrice(int contractId)
		{
			Contract compound = CustomCompounds.Find(contractId);
			if (compound != null)
				return CustomCompounds.StartPrice(compound);
			return m_startPrices[contractId];
		}

		public Contract FindContract(int contractId)
		{
			return Contracts.FirstOrDefault(c => c.ID == contractId);
		}

		public ServerUser FindUser(string name)
		{
			return Users.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>What the user sees at log-on; the session's partial files add their part to it.</summary>
		internal APIData Snapshot(ServerUser user)
		{
			return new APIData
			{
				Currencies = Currencies,
				CurrencyRates = CurrencyRates,
				Exchanges = Exchanges,
				ContractGroups = ContractGroups,
				ClearingHouses = ClearingHouses,
				Routes = Routes,
				PitGroups = PitGroups,
				PitRoutes = PitRoutes,
				// Options, equities, FX pairs and listed spreads come on request (a lookup, or their base contract's contracts), as from the real server.
				BaseContracts = BaseContracts.Where(b => !OnRequest(b.ContractKind)).ToList(),
				Contracts = Contracts.Where(c => !OnRequest(c.ContractKind)).ToList(),
				Accounts = Accounts.Where(a => user.AccountIDs.Contains(a.ID)).ToList(),
				Traders = new List<Trader> { new Trader { ID = user.ID, Name = user.Name, Accounts = Accounts.Where(a => user.AccountIDs.Contains(a.ID)).ToList() } },
				UserProperties = Properties.Select(p => new UserProperty { UserID = user.ID, Name = p.Name, Value = p.Value }).ToList(),
				LoginStatus = FailReason.FR_None,
			};
		}

		static bool OnRequest(ContractKind kind)
		{
			return kind == ContractKind.Option || kind == ContractKind.EquityOption || kind == ContractKind.FuturesOption || kind == ContractKind.Equity || kind == ContractKind.Forex || kind >= ContractKind.GenericCompound;
		}

		static string Str(XElement e, string name)
		{
			return (string)e.Attribute(name);
		}

		static int Int(XElement e, string name)
		{
			return int.Parse(Str(e, name), CultureInfo.InvariantCulture);
		}

		static double Dbl(XElement e, string name)
		{
			return double.Parse(Str(e, name), CultureInfo.InvariantCulture);
		}
	}
}
