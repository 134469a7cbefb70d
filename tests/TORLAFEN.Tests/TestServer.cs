using System;
using System.Threading;
using TORLAFEN.API;
using TORLAFEN.Data;
using TradingServer;
using Xunit;

// The client API keeps one TORLAFENClient.Global, so the tests that log on run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORLAFEN.Tests
{
    /// <summary>
    /// Starts the trading server's stand-in in this process on a free loopback port (once) and logs
    /// clients on to it.
    /// </summary>
    public static class TestServer
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
        static readonly object s_lock = new object();
        static Listener s_listener;

        public static int Port
        {
            get
            {
                lock (s_lock)
                {
                    if (s_listener == null)
                    {
                        ServerData.Load(ServerData.DefaultPath);
                        s_listener = Listener.Start(0);
                    }
                    return s_listener.Port;
                }
            }
        }

        /// <summary>A new client whose events are called on the client's own thread.</summary>
        public static TORLAFENClient NewClient()
        {
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                return new TORLAFENClient();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        /// <summary>Logs a new client on and waits for OnLoginComplete; fails the test otherwise.</summary>
        public static TORLAFENClient LogOn(string user = "demo", string password = "demo")
        {
            TORLAFENClient client = NewClient();
            var done = new ManualResetEventSlim();
            FailReason? failed = null;
            client.OnLoginComplete += () => done.Set();
            client.OnLoginFailed += reason => { failed = reason; done.Set(); };
            client.Connect("127.0.0.1", Port, user, password);
            Assert.True(done.Wait(Timeout), "no answer to the log-on");
            Assert.Null(failed);
            return client;
        }

        /// <summary>
        /// Logs a client on whose events come on this (the UI) thread, as the program's client's do,
        /// so the panels change their controls on the thread that made them.
        /// </summary>
        public static TORLAFENClient LogOnForPanels(string user = "demo", string password = "demo")
        {
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
            TORLAFENClient client;
            try
            {
                client = new TORLAFENClient();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
            bool done = false, failed = false;
            client.OnLoginComplete += () => done = true;
            client.OnLoginFailed += reason => failed = done = true;
            client.Connect("127.0.0.1", Port, user, password);
            Assert.True(WaitFor(() => { System.Windows.Forms.Application.DoEvents(); return done; }), "no answer to the log-on");
            Assert.False(failed, "the log-on failed");
            return client;
        }

        /// <summary>Waits until the condition holds (checked every 20 ms); false after the timeout.</summary>
        public static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.UtcNow + Timeout;
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
