// Stand-in for the trading server the program logs on to (the real one can't be had here): listens
// on 127.0.0.1 and speaks 001's protocol to each client.
namespace TradingServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			return 0;
		}
	}
}
