/*
 * Checks the framing and serialization layers over a real loopback TCP pair: PacketSocket sends
 * and reads frames, ProtoSocket reads and writes typed messages on top of it, and Serializer
 * round-trips server data. Connected builds the socket pair that each socket test uses and keeps
 * no reference to it afterwards. The tests dispose both sockets themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TORLAFEN.CommLib;
using TORLAFEN.Data;
using TORLAFEN.Protocol;
using Xunit;

namespace TORLAFEN.Tests
{
    public class ProtocolTests
    {
        static void Connected(out Socket client, out Socket server)
        {
            // Port 0 lets the system pick a free port. The listener is stopped once its one
            // connection is accepted, and the accepted socket stays open.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            client.Connect((IPEndPoint)listener.LocalEndpoint);
            server = listener.AcceptSocket();
            listener.Stop();
        }

        [Fact]
        public void FramesArriveWholeAndKeepAliveReadsAsNothing()
        {
            Connected(out var clientSock, out var serverSock);
            using (clientSock)
            using (serverSock)
            {
                var client = new ProtoSocket(new PacketSocket(clientSock));
                var server = new ProtoSocket(new PacketSocket(serverSock));
                // 200000 characters, so the request comes back equal only if the frame is gathered
                // whole across receives.
                var big = new string('x', 200000);

                // An empty frame goes out ahead of the request, and the server's first Read must
                // turn it into null rather than a request.
                new PacketSocket(clientSock).Write(new byte[0]);
                client.Write(new ClientRequest { UUID = big });

                Assert.Null(server.Read<ClientRequest>());
                Assert.Equal(big, server.Read<ClientRequest>().UUID);
            }
        }

        [Fact]
        public void NegativeFrameLengthIsRejected()
        {
            Connected(out var clientSock, out var serverSock);
            using (clientSock)
            using (serverSock)
            {
                // The four bytes of -5 arrive where the reader expects a frame length. Read must
                // fail with IOException instead of using it as a length.
                clientSock.Send(BitConverter.GetBytes(-5));

                Assert.Throws<System.IO.IOException>(() => new PacketSocket(serverSock).Read());
            }
        }

        [Fact]
        public void StrategyClientKeysComeBackWithUserAndSession()
        {
            var data = new ServerStrategyData { StrategyClients = new List<StrategyClientKey> { new StrategyClientKey { StrategyID = 3, UserID = 7, SessionCode = "S-1", Tag50 = "T50" } } };

            // A round trip through Serializer. Only the key's user, session and Tag50 are checked
            // after it.
            var key = Serializer.Deserialize<ServerStrategyData>(Serializer.Serialize(data)).StrategyClients.Single();

            Assert.Equal(7, key.UserID);
            Assert.Equal("S-1", key.SessionCode);
            Assert.Equal("T50", key.Tag50);
        }
    }
}
