// Stand-in for the trading server the program logs on to (the real one can't be had here): listens
// on 127.0.0.1 and speaks the program's protocol (TORLAFEN.Protocol) to each client.
using System;
using System.Threading;

namespace TradingServer
{
	static class Program
	{
		/// <summary>Arguments: the port (default 9200, as in the program's log-on settings) and the data file.</summary>
		static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 9200;
			ServerData.Load(args.Length > 1 ? args[1] : ServerData.DefaultPath);
			Listener listener = Listener.Start(port);
			Console.WriteLine("Trading server stand-in listening on 127.0.0.1:{0}", listener.Port);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
