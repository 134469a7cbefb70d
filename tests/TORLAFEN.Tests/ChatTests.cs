using System.Threading;
using TORLAFEN.API;
using Xunit;

namespace TORLAFEN.Tests
{
    public class ChatTests
    {
        [Fact]
        public void ChatMessageReachesTheOtherUser()
        {
            var other = TestServer.LogOn("other", "secret");
            var demo = TestServer.LogOn("demo", "demo");
            try
            {
                var received = new ManualResetEventSlim();
                User from = null;
                string text = null;
                other.OnUserMessage += (user, message) => { from = user; text = message; received.Set(); };

                User to = demo.Users["other"];
                Assert.NotNull(to);
                Assert.True(to.Online);
                demo.SendMessage(to, "hello");

                Assert.True(received.Wait(TestServer.Timeout), "no message came");
                Assert.Equal("hello", text);
                Assert.Equal("demo", from.Name);
                Assert.True(TestServer.WaitFor(() => other.Chat.Count > 0 && other.Chat.Last.Incoming));
            }
            finally
            {
                demo.Disconnect();
                other.Disconnect();
            }
        }
    }
}
