// Stand-in for the trading server (it can't be had here): one client connection, the other end of
// the client API's socket. The other partial files answer the orders and the market data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using TORLAFEN.CommLib;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace TradingServer
{
	partial class Session
	{
		readonly PacketSocket m_packets;
		readonly ProtoSocket m_socket;
		readonly object m_sendLock = new object();

		/// <summary>The user logged on in this session.</summary>
		internal ServerUser User { get; private set; }
		internal ServerData Data { get { return ServerData.Current; } }

		internal Session(Socket socket)
		{
			m_packets = new PacketSocket(socket);
			m_socket = new ProtoSocket(m_packets);
		}

		/// <summary>Sends one response to this client; none once it has gone (its user gets what it missed at the next log-on).</summary>
		internal void Send(ClientResponse response)
		{
			lock (m_sendLock)
				try
				{
					m_socket.Write(response);
				}
				catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
				{
				}
		}

		/// <summary>Serves the client until it goes: the handshake, then its requests.</summary>
		internal void Run()
		{
			try
			{
				if (LogOn())
					ReadLoop();
			}
			catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
			{
			}
			finally
			{
				m_socket.Close();
				Closed();
				ClosedChat();
			}
		}

		bool LogOn()
		{
			using (var rsa = new RSACryptoServiceProvider(1024))
			{
				RSAParameters key = rsa.ExportParameters(false);
				var challenge = new AuthChallenge
				{
					ServerVersion = "TradingServer stand-in",
					PublicKeyM = key.Modulus,
					PublicKeyE = key.Exponent,
					Timestamp = DateTime.UtcNow,
					Token = new Random().Next(),
				};
				Send(new ClientResponse { Challenge = challenge });

				AuthResponse auth = m_socket.Read<ClientRequest>().AuthResponse;
				Aes aes = Aes.Create();
				aes.Key = rsa.Decrypt(auth.EncryptedKey, false);
				aes.IV = auth.IV;
				var plain = new MemoryStream();
				foreach (byte[] chunk in auth.EncryptedChunks)
					using (ICryptoTransform decryptor = aes.CreateDecryptor())
					{
						byte[] part = decryptor.TransformFinalBlock(chunk, 0, chunk.Length);
						plain.Write(part, 0, part.Length);
					}
				LogonRequest logon = Serializer.Deserialize<LogonRequest>(plain.ToArray());
				if (logon.Token != challenge.Token || logon.Timestamp != challenge.Timestamp)
					return false;
				lock (m_sendLock)
					m_socket.SetCryptoProvider(aes);

				ServerUser user = Data.FindUser(logon.UserName);
				if (user == null || user.Password != logon.Password)
				{
					Send(new ClientResponse
					{
						InitializationResponse = new APIData { LoginStatus = FailReason.FR_WrongLoginPassword },
						Error = new Error { Message = "Wrong user name or password" },
					});
					return false;
				}
				User = user;
				APIData snapshot = Data.Snapshot(user);
				Snapshot(snapshot);
				SnapshotMoney(snapshot);
				SnapshotAlgo(snapshot);
				SnapshotAllocationBlocks(snapshot);
				SnapshotAdmin(snapshot);
				SnapshotPostAllocation(snapshot);
				SnapshotCompounds(snapshot);
				// On line and answered at once: what other sessions tell this one (a user come on line)
				// comes after its log-on reply, which the client reads first.
				lock (Presence.Sync)
				{
					SnapshotChat(snapshot);
					Send(new ClientResponse { InitializationResponse = snapshot });
				}
				return true;
			}
		}

		void ReadLoop()
		{
			while (true)
			{
				ClientRequest request = m_socket.Read<ClientRequest>();
				if (request == null)
				{
					lock (m_sendLock)
						m_packets.Write(new byte[0]);
					continue;
				}
				if (request.Contracts != null)
					HandleContracts(request.Contracts);
				if (request.Order != null)
					HandleAdminOrder(request.Order);
				if (request.Order != null)
					HandleOrder(request.Order);
				if (request.Order != null && request.Order.PostAllocation != null)
					HandlePostAllocation(request.Order.PostAllocation);
				if (request.Price != null)
					HandlePrice(request.Price);
				if (request.Account != null)
					HandleAccount(request.Account);
				if (request.LoadOsmAlgo != null)
					HandleOsmAlgoList(request.LoadOsmAlgo);
				if (request.Account != null && request.Account.MarginCalculator != null)
					HandleMarginCalculator(request.Account.MarginCalculator);
				if (request.Strategy != null)
					HandleStrategy(request.Strategy);
				if (request.AllocationBlocks != null)
					HandleAllocationBlocks(request.AllocationBlocks);
				if (request.Message != null)
					HandleMessage(request.Message);
				if (request.LoggedUserSessionCommand != null)
					HandleLoggedUserSessionCommand(request.LoggedUserSessionCommand);
			}
		}

		/// <summary>Contract requests: a compound to make, a rule, the contracts of a base contract, or a symbol lookup.</summary>
		void HandleContracts(ContractRequest request)
		{
			if (request.CreateContract != null)
				HandleCreateContract(request.CreateContract);
			else
			if (request.ContinuousContractRuleRequest != null)
				HandleContractChange(request);
			else
			if (request.SymbolLookup != null)
			{
				SymbolLookupCriteria criteria = request.SymbolLookup;
				List<Contract> found = Data.Contracts.Where(c =>
					Matches(criteria, c.Symbol, Data.BaseContracts.First(b => b.ID == c.BaseContractID).Name) &&
					(criteria.BaseContractID == 0 || c.BaseContractID == criteria.BaseContractID) &&
					(criteria.ParentContractID == 0 || c.ParentID == criteria.ParentContractID) &&
					(criteria.ContractKinds == null || criteria.ContractKinds.Count == 0 || criteria.ContractKinds.Contains(c.ContractKind) ||
						// Options asked for are options of either kind (ES options are futures options).
						c.ContractKind == ContractKind.FuturesOption && criteria.ContractKinds.Contains(ContractKind.Option))).ToList();
				if (criteria.ByBaseContractsOnly)
					found = found.GroupBy(c => c.BaseContractID).Select(g => g.First()).ToList();
				if (criteria.MaxRecords > 0)
					found = found.Take(criteria.MaxRecords).ToList();
				List<int> bases = found.Select(c => c.BaseContractID).Distinct().ToList();
				Send(new ClientResponse
				{
					Contracts = new ContractResponse
					{
						SymbolLookup = new ContractMessage.SymbolLookupResponse
						{
							Request = criteria,
							Contracts = found,
							BaseContracts = Data.BaseContracts.Where(b => bases.Contains(b.ID)).ToList(),
						},
					},
				});
			}
			else
			{
				Send(new ClientResponse
				{
					Contracts = new ContractResponse
					{
						BaseContractID = request.BaseContractID,
						BaseContract = Data.BaseContracts.FirstOrDefault(b => b.ID == request.BaseContractID),
						Contracts = Data.Contracts.Where(c => c.BaseContractID == request.BaseContractID).ToList(),
					},
				});
			}
		}

		/// <summary>Whether the symbol or the description matches the text the way the lookup's mode says.</summary>
		static bool Matches(SymbolLookupCriteria criteria, string symbol, string description)
		{
			string text = criteria.SearchText ?? string.Empty;
			if (text.Length == 0 || text == "*")
				return true;
			var ic = StringComparison.OrdinalIgnoreCase;
			switch (criteria.Mode)
			{
				case SymbolLookupMode.ExactMatch:
					return string.Equals(symbol, text, ic);
				case SymbolLookupMode.SymbolStartsWith:
					return symbol.StartsWith(text, ic);
				case SymbolLookupMode.DescriptionStartsWith:
					return description.StartsWith(text, ic);
				case SymbolLookupMode.AnyStartsWith:
					return symbol.StartsWith(text, ic) || description.StartsWith(text, ic);
				default:
					return symbol.IndexOf(text, ic) >= 0 || description.IndexOf(text, ic) >= 0;
			}
		}

		// The other partial files add their part of the log-on snapshot and clean up after the session.
		partial void Snapshot(APIData snapshot);
		partial void SnapshotMoney(APIData snapshot);
		partial void SnapshotAlgo(APIData snapshot);
		partial void SnapshotAllocationBlocks(APIData snapshot);
		partial void Closed();
		partial void SnapshotChat(APIData snapshot);
		partial void SnapshotAdmin(APIData snapshot);
		partial void ClosedChat();

		// Each request part goes to the partial file that answers it.
		partial void HandleOrder(OrderRequest request);
		partial void HandlePrice(PriceRequest request);
		partial void HandleAccount(AccountRequest request);
		partial void HandleOsmAlgoList(OsmAlgoListRequest request);
		partial void HandleMarginCalculator(MarginCalculator request);
		partial void HandleStrategy(ServerStrategyMessage.StrategyRequest request);
		partial void HandleAllocationBlocks(UserAllocationBlockList request);
		partial void HandleMessage(MessageRequest request);
		partial void HandleLoggedUserSessionCommand(LoggedUserSessionCommand command);
		partial void HandleAdminOrder(OrderRequest request);
		partial void HandleContractChange(ContractRequest request);
		partial void HandlePostAllocation(PostAllocationRequest request);
		partial void SnapshotPostAllocation(APIData snapshot);
		partial void SnapshotCompounds(APIData snapshot);
	}
}
