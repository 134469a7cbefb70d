// Stand-in for the trading server (it can't be had here): takes the clients' connections on
// 127.0.0.1, one session and thread per client.
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TradingServer
{
	public class Listener
	{
		readonly TcpListener m_listener;

		/// <summary>The port it listens on (the one asked for, or the one given for 0).</summary>
		public int Port { get; private set; }

		Listener(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			new Thread(Accept) { IsBackground = true, Name = "Listener" }.Start();
		}

		/// <summary>Starts listening on the port (0 for a free one) with the current data.</summary>
		public static Listener Start(int port)
		{
			return new Listener(port);
		}

		public void Stop()
		{
			m_listener.Stop();
		}

		void Accept()
		{
			while (true)
			{
				Socket socket;
				try
				{
					socket = m_listener.AcceptSocket();
				}
				catch (SocketException)
				{
					return;
				}
				var session = new Session(socket);
				new Thread(session.Run) { IsBackground = true, Name = "Session" }.Start();
			}
		}
	}
}
