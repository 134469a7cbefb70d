// Stand-in for the trading platform's AutoX extension (the outside client of the program's remote
// API): connects to the running Trader at ipc://TORLAFENTraderChannel/AutoX, prints the logged
// accounts and contracts and, when asked, sends one order:
//   AutoXClient [account symbol side quantity type [price]]
// e.g. "AutoXClient DEMO1 ESZ5 Buy 1 Limit 100" prints "SENT <draft>" once the order is sent.
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using TORLAFEN.API.Remoting;

namespace AutoXClient
{
	static class Program
	{
		const string Url = "ipc://TORLAFENTraderChannel/AutoX";

		static int Main(string[] args)
		{
			try
			{
				ChannelServices.RegisterChannel(new IpcClientChannel(), false);
				Functions trader = (Functions)Activator.GetObject(typeof(Functions), Url);

				trader.Freeze();
				try
				{
					for (int i = 0; i < trader.AccountsCount(); i++)
						if (trader.SelectAccountByIndex(i))
							Console.WriteLine("ACCOUNT {0}", trader.Account());
					for (int i = 0; i < trader.ContractsCount(); i++)
						if (trader.SelectContractByIndex(i))
							Console.WriteLine("CONTRACT {0}", trader.Contract());
				}
				finally
				{
					trader.Unfreeze();
				}

				if (args.Length >= 5)
				{
					if (!trader.SelectAccount(args[0]) || !trader.SelectContract(args[1]))
					{
						Console.WriteLine("UNKNOWN {0} {1}", args[0], args[1]);
						return 1;
					}
					double price = args.Length > 5 ? double.Parse(args[5], System.Globalization.CultureInfo.InvariantCulture) : 0;
					string draft = trader.CreateDraft(args[2], int.Parse(args[3]), args[4], price, 0, string.Empty, "AutoX client");
					if (!trader.SendOrder(draft))
					{
						Console.WriteLine("REFUSED {0}", draft);
						return 1;
					}
					Console.WriteLine("SENT {0}", draft);
				}
				return 0;
			}
			catch (Exception e)
			{
				Console.WriteLine("ERROR {0}", e.Message);
				return 2;
			}
		}
	}
}
