using System;
using System.Net;
using System.Net.Sockets;
using TORLAFEN.CommLib;
using TORLAFEN.Protocol;
using Xunit;

namespace TORLAFEN.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void LogonRequestSurvivesSerializeLenAndDeserialize()
        {
            var request = new ClientRequest { Logon = new LogonRequest { UserName = "trader1", Password = "secret", BrandId = 7, KickExisting = true } };

            byte[] data = Serializer.SerializeLen(request);

            int len = BitConverter.ToInt32(data, 0);
            Assert.Equal(data.Length - 4, len);
            var body = new byte[len];
            Array.Copy(data, 4, body, 0, len);
            var back = Serializer.Deserialize<ClientRequest>(body);
            Assert.Equal("trader1", back.Logon.UserName);
            Assert.Equal("secret", back.Logon.Password);
            Assert.Equal(7, back.Logon.BrandId);
            Assert.True(back.Logon.KickExisting);
            Assert.Null(back.Order);
        }

        [Fact]
        public void UntaggedFieldIsNotSent()
        {
            var response = new ClientResponse { SessionID = 0, Routes = new System.Collections.Generic.List<TORLAFEN.Data.Route>() };

            var back = Serializer.Deserialize<ClientResponse>(Serializer.Serialize(response));

            Assert.Equal(0, back.SessionID);
            Assert.Null(back.Routes);
        }

        [Fact]
        public void SubtypeMessageReadsBackAsItsSubtype()
        {
            var request = new ClientRequest { Risk = new RiskRequest { DetailsRequest = new RiskMessage.DetailRequest { Comment = "limits" } } };

            var back = Serializer.Deserialize<ClientRequest>(Serializer.Serialize(request));

            Assert.IsType<RiskMessage.DetailRequest>(back.Risk.DetailsRequest);
            Assert.Equal("limits", back.Risk.DetailsRequest.Comment);
            Assert.Null(back.Risk.AdminRequest);
        }

        static void Connected(out Socket client, out Socket server)
        {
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
                var big = new string('x', 200000);

                new PacketSocket(clientSock).Write(new byte[0]);
                client.Write(new ClientRequest { UUID = big });

                Assert.Null(server.Read<ClientRequest>());
                Assert.Equal(big, server.Read<ClientRequest>().UUID);
            }
        }

        [Fact]
        public void EncryptedFrameReadsBackWithTheSharedKey()
        {
            Connected(out var clientSock, out var serverSock);
            using (clientSock)
            using (serverSock)
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                var client = new ProtoSocket(new PacketSocket(clientSock));
                var server = new ProtoSocket(new PacketSocket(serverSock));
                client.SetCryptoProvider(aes);
                server.SetCryptoProvider(aes);

                client.Write(new ClientRequest { UUID = "after logon" });

                Assert.Equal("after logon", server.Read<ClientRequest>().UUID);
            }
        }

        [Fact]
        public void NegativeFrameLengthIsRejected()
        {
            Connected(out var clientSock, out var serverSock);
            using (clientSock)
            using (serverSock)
            {
                clientSock.Send(BitConverter.GetBytes(-5));

                Assert.Throws<System.IO.IOException>(() => new PacketSocket(serverSock).Read());
            }
        }

        [Fact]
        public void AsyncReadCompletesWithTheFrame()
        {
            Connected(out var clientSock, out var serverSock);
            using (clientSock)
            using (serverSock)
            {
                var client = new ProtoSocket(new PacketSocket(clientSock));
                var server = new ProtoSocket(new PacketSocket(serverSock));
                var done = new System.Threading.ManualResetEvent(false);
                ClientRequest got = null;

                server.BeginRead(ar => { got = server.EndRead<ClientRequest>(ar); done.Set(); });
                client.Write(new ClientRequest { UUID = "abc" });

                Assert.True(done.WaitOne(5000));
                Assert.Equal("abc", got.UUID);
            }
        }
    }
}
