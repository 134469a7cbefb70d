using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using TORLAFEN.API.Bases;
using TORLAFEN.CommLib;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
	public delegate void OnLoginCompleteEvent();
	public delegate void OnLoginFailedEvent(FailReason reason);
	public delegate void OnDisconnectedEvent(bool unexpected);
	public delegate void OnForciblyDisconnectedEvent(string message);
	public delegate void OnErrorEvent(Exception exception);

	/// <summary>
	/// The client's session with the trading server: TORLAFEN.Protocol's messages over its framed socket. The
	/// other partial files add the orders, the money and the market data of the session.
	/// </summary>
	public partial class TORLAFENClient
	{
		const int KeepAliveInterval = 5000;
		const int ReconnectInterval = 5000;
		const int ChunkSize = 1024;

		public static TORLAFENClient Global { get; private set; }

		readonly SynchronizationContext m_context;
		readonly object m_sendLock = new object();
		// Disconnect and a log-on under way (a reconnect) agree under it on whether the session goes on.
		readonly object m_connectLock = new object();
		ProtoSocket m_socket;
		Timer m_keepAlive;
		string m_host, m_user, m_password;
		int m_port;
		ClientInfo m_clientInfo = new ClientInfo();

		public event OnLoginCompleteEvent OnLoginComplete;
		public event OnLoginFailedEvent OnLoginFailed;
		public event OnDisconnectedEvent OnDisconnected;
		public event OnForciblyDisconnectedEvent OnForciblyDisconnected;
		public event OnErrorEvent OnError;

		public TORLAFENClient()
		{
			Global = this;
			m_context = SynchronizationContext.Current;
		}

		/// <summary>True from a completed log-on until the connection ends.</summary>
		public bool CompleteConnected { get; private set; }
		/// <summary>True when no connection is open or being opened.</summary>
		public bool ConnectionClosed { get; private set; } = true;
		/// <summary>True while the client tries to get back a connection that dropped.</summary>
		public bool InAutoReconnect { get; private set; }
		public DateTime PasswordExpirationDate { get; private set; }
		/// <summary>The user's properties (entitlements and settings) as the server sent them.</summary>
		public PropertyList Properties { get; private set; } = new PropertyList();
		public string PriceHost { get; set; }
		public int EventBatchInterval { get; set; }
		public bool IsGreekCalculationEnabled { get; set; }

		public void SetClientInfo(ClientInfo info)
		{
			m_clientInfo = info;
		}

		/// <summary>
		/// Opens the connection and logs on in the background; OnLoginComplete or OnLoginFailed tells
		/// the outcome.
		/// </summary>
		public void Connect(string host, int port, string userName, string password)
		{
			m_host = host;
			m_port = port;
			m_user = userName;
			m_password = password;
			InAutoReconnect = false;
			ConnectionClosed = false;
			new Thread(Run) { IsBackground = true, Name = "TORLAFENClient" }.Start();
		}

		public void Disconnect()
		{
			ProtoSocket socket;
			bool reconnecting;
			lock (m_connectLock)
			{
				socket = m_socket;
				m_socket = null;
				reconnecting = InAutoReconnect;
				InAutoReconnect = false;
				ConnectionClosed = true;
			}
			if (socket != null)
			{
				socket.Close();
				Closed(false);
			}
			// A reconnect given up: the session the drop left open is closed now.
			if (reconnecting && !CompleteConnected)
				Raise(() => OnDisconnected?.Invoke(false));
		}

		/// <summary>Sends one request to the server.</summary>
		internal void Send(ClientRequest request)
		{
			ProtoSocket socket = m_socket;
			if (socket == null)
				return;
			try
			{
				lock (m_sendLock)
					socket.Write(request);
			}
			catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
			{
				// The read loop sees the broken connection and reports it.
			}
		}

		/// <summary>Raises an event on the thread the callers expect.</summary>
		internal void Raise(Action raise)
		{
			if (m_context != null)
				m_context.Post(_ => raise(), null);
			else
				raise();
		}

		void Run()
		{
			while (true)
			{
				ProtoSocket socket;
				try
				{
					socket = LogOn();
				}
				catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
				{
					if (InAutoReconnect)
					{
						Thread.Sleep(ReconnectInterval);
						if (InAutoReconnect)
							continue;
						return;
					}
					// Disconnect ended the log-on (log off, or no reconnecting): nothing to tell.
					if (ConnectionClosed)
						return;
					ConnectionClosed = true;
					Raise(() => OnError?.Invoke(e));
					return;
				}
				if (socket == null)
					return;
				if (!ReadLoop(socket))
					return;
			}
		}

		/// <summary>The handshake: returns the socket of a completed log-on, or null after a refusal.</summary>
		ProtoSocket LogOn()
		{
			var tcp = new TcpClient(m_host, m_port);
			var socket = new ProtoSocket(new PacketSocket(tcp.Client));
			lock (m_connectLock)
			{
				// Disconnected while the connection was being opened: no log-on.
				if (ConnectionClosed)
				{
					socket.Close();
					return null;
				}
				m_socket = socket;
			}
			AuthChallenge challenge = socket.Read<ClientResponse>().Challenge;
			var logon = new LogonRequest
			{
				UserName = m_user,
				Password = m_password,
				ClientVersion = typeof(TORLAFENClient).Assembly.GetName().Version.ToString(),
				BrandId = m_clientInfo.BrandId,
				PluginsInfo = m_clientInfo.PluginsInfo,
				Timestamp = challenge.Timestamp,
				Token = challenge.Token,
			};
			Aes aes = Aes.Create();
			aes.KeySize = 256;
			aes.GenerateKey();
			aes.GenerateIV();
			var auth = new AuthResponse { IV = aes.IV, EncryptedChunks = new System.Collections.Generic.List<byte[]>() };
			using (var rsa = new RSACryptoServiceProvider())
			{
				rsa.ImportParameters(new RSAParameters { Modulus = challenge.PublicKeyM, Exponent = challenge.PublicKeyE });
				auth.EncryptedKey = rsa.Encrypt(aes.Key, false);
			}
			byte[] plain = Serializer.Serialize(logon);
			for (int pos = 0; pos < plain.Length; pos += ChunkSize)
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
					auth.EncryptedChunks.Add(encryptor.TransformFinalBlock(plain, pos, Math.Min(ChunkSize, plain.Length - pos)));
			lock (m_sendLock)
			{
				socket.Write(new ClientRequest { AuthResponse = auth });
				socket.SetCryptoProvider(aes);
			}

			ClientResponse reply = socket.Read<ClientResponse>();
			APIData data = reply.InitializationResponse;
			if (data == null || data.LoginStatus != FailReason.FR_None)
			{
				FailReason reason = data != null ? data.LoginStatus : FailReason.FR_WrongLoginPassword;
				m_socket = null;
				socket.Close();
				InAutoReconnect = false;
				ConnectionClosed = true;
				Raise(() => OnLoginFailed?.Invoke(reason));
				return null;
			}
			PasswordExpirationDate = data.ExpirationPasswordDate;
			Load(data);
			InitOrders(data);
			InitMoney(data);
			InitAlgo(data);
			InitAllocationBlocks(data);
			InitChat(data);
			InitAdmin(data);
			InitCompounds(data);
			lock (m_connectLock)
			{
				// Disconnected during the log-on: the socket is closed, the session ends here.
				if (m_socket != socket)
					return null;
				InAutoReconnect = false;
				CompleteConnected = true;
			}
			m_keepAlive = new Timer(_ => KeepAlive(socket), null, KeepAliveInterval, KeepAliveInterval);
			Raise(() => OnLoginComplete?.Invoke());
			return socket;
		}

		void KeepAlive(ProtoSocket socket)
		{
			try
			{
				lock (m_sendLock)
					socket.WriteKeepAliveSync();
			}
			catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
			{
			}
		}

		/// <summary>Reads the server's messages until the connection ends; true to connect again.</summary>
		bool ReadLoop(ProtoSocket socket)
		{
			string lastError = null;
			while (true)
			{
				ClientResponse response;
				try
				{
					response = socket.Read<ClientResponse>();
				}
				catch (Exception)
				{
					if (m_socket != socket)
						return false;
					m_socket = null;
					socket.Close();
					bool forced = lastError != null;
					InAutoReconnect = !forced;
					// Before the handlers run: one of them may end the session (Disconnect).
					ConnectionClosed = forced;
					if (forced)
						Raise(() => OnForciblyDisconnected?.Invoke(lastError));
					Closed(true);
					return !forced;
				}
				if (response == null)
					continue;
				// An error addressed to the user (the server ending this session) is told once, as
				// the reason of the disconnect that follows it.
				lastError = response.Error != null && response.Error.UserID != 0 ? response.Error.Message : null;
				try
				{
					Dispatch(response);
				}
				catch (Exception e)
				{
					Raise(() => OnError?.Invoke(e));
				}
			}
		}

		void Dispatch(ClientResponse response)
		{
			if (response.Error != null && response.Error.UserID == 0)
			{
				var error = new Exception(response.Error.Message);
				Raise(() => OnError?.Invoke(error));
			}
			if (response.Contracts != null)
				ProcessContracts(response.Contracts);
			if (response.Order != null)
				ProcessOrder(response.Order);
			if (response.Account != null)
				ProcessAccount(response.Account);
			if (response.Price != null)
				ProcessPrice(response.Price);
			if (response.OsmAlgoList != null)
				ProcessOsmAlgoList(response.OsmAlgoList);
			if (response.Account != null && response.Account.MarginCalculator != null)
				ProcessMarginCalculator(response.Account.MarginCalculator);
			if (response.Strategy != null)
				ProcessStrategy(response.Strategy);
			if (response.AllocationBlocks != null)
				ProcessAllocationBlocks(response.AllocationBlocks);
			if (response.Message != null)
				ProcessMessage(response.Message);
			if (response.UserStatus != null)
				ProcessUserStatus(response.UserStatus);
			if (response.Relations != null)
				ProcessRelations(response.Relations);
			if (response.Traders != null)
				ProcessTraders(response.Traders);
			if (response.LoggedUserClients != null)
				ProcessLoggedUserClients(response.LoggedUserClients);
			if (response.Risk != null)
				ProcessRisk(response.Risk);
			if (response.UpdateContinuousContractRule != null)
				ProcessContinuousContractRule(response.UpdateContinuousContractRule);
		}

		void Closed(bool unexpected)
		{
			if (m_keepAlive != null)
				m_keepAlive.Dispose();
			m_keepAlive = null;
			bool wasConnected = CompleteConnected;
			CompleteConnected = false;
			ResetOrders();
			ResetMoney();
			ResetAlgo();
			if (wasConnected)
				Raise(() => OnDisconnected?.Invoke(unexpected));
		}

		// Each response part goes to the partial file that keeps that part of the session.
		partial void InitOrders(APIData data);
		partial void InitMoney(APIData data);
		partial void InitAllocationBlocks(APIData data);
		partial void ProcessOrder(OrderRequest response);
		partial void ProcessAccount(AccountRequest response);
		partial void ProcessPrice(PriceResponse response);
		partial void ProcessAllocationBlocks(UserAllocationBlockList response);
		partial void InitChat(APIData data);
		partial void InitAdmin(APIData data);
		partial void InitCompounds(APIData data);
		partial void ProcessMessage(MessageRequest response);
		partial void ProcessUserStatus(UserStatus status);
		partial void ProcessRelations(System.Collections.Generic.List<UserStatus> relations);
		partial void ProcessTraders(System.Collections.Generic.List<Data.Trader> traders);
		partial void ProcessLoggedUserClients(System.Collections.Generic.List<LoggedUserSession> clients);
		partial void ProcessRisk(RiskRequest response);
		partial void ProcessContinuousContractRule(UpdateContinuousContractRuleResponse response);
		partial void ResetOrders();
		partial void ResetMoney();
		partial void InitAlgo(APIData data);
		partial void ProcessOsmAlgoList(OsmAlgoList response);
		partial void ProcessMarginCalculator(TORLAFEN.Data.MarginCalculator response);
		partial void ProcessStrategy(ServerStrategyMessage.StrategyResponse response);
		partial void ResetAlgo();
	}
}
