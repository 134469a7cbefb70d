/*
 * Turns typed messages into packets for a PacketSocket. Serializer converts an item to bytes, and
 * the bytes are encrypted once SetCryptoProvider has supplied transforms; reading reverses both
 * steps. Until SetCryptoProvider is called, bytes pass through unchanged. An empty packet is a
 * keep-alive, and the read methods return null for it instead of deserializing.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.IO;
using TORLAFEN.Protocol;

namespace TORLAFEN.CommLib {
	public class ProtoSocket : IDisposable {
		PacketSocket m_Socket;
        ICryptoTransform m_encryptor;
		ICryptoTransform m_decryptor;
        static readonly byte[] ping = new byte[0];

		public ProtoSocket(PacketSocket socket) {
			m_Socket = socket;
		}

		[DebuggerHidden]
		public T Read<T>()
			where T : class, new() {
			byte[] buf = m_Socket.Read();
			if (buf != null && buf.Length > 0) {
				return Serializer.Deserialize<T>(Decrypt(buf));
			}
			return null;
		}

		public IAsyncResult BeginRead(AsyncCallback callback) {
			return m_Socket.BeginRead(callback);
		}

		public T EndRead<T>(IAsyncResult ar)
			where T : class, new() {
			byte[] buf = m_Socket.EndRead(ar);
			if (buf != null && buf.Length > 0) {
				return Serializer.Deserialize<T>(Decrypt(buf));
			}
			return null;
		}

		private byte[] Decrypt(byte[] src) {
			int len = src.Length;
			byte[] data = Decrypt(src, ref len);
			// The padding leaves the plain text shorter than the cipher text.
			if (len < data.Length)
				Array.Resize(ref data, len);
			return data;
		}

		private byte[] Decrypt(byte[] src, ref int len) {
			if (m_decryptor == null)
				return src;
			CryptoStream cs = new CryptoStream(new MemoryStream(src), m_decryptor, CryptoStreamMode.Read);
			byte[] data = new byte[src.Length];
			int read;
			len = 0;
			// Reads until the CryptoStream is drained, filling data from offset len; the count
			// requested shrinks as len grows, so the writes stay within the buffer.
			while ((read = cs.Read(data, len, src.Length - len)) > 0)
				len += read;
			return data;
		}

		byte[] Encrypt(byte[] data) {
			if (m_encryptor == null)
				return data;
			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, m_encryptor, CryptoStreamMode.Write);
			cs.Write(data, 0, data.Length);
			// FlushFinalBlock writes the last padded block; without it, the tail of the message
			// would stay in the transform.
			cs.FlushFinalBlock();
			return ms.ToArray();
		}

		/// <summary>
		/// Every packet written or read after this call passes through these transforms, so the
		/// peer must switch at the same packet.
		/// </summary>
		public void SetCryptoProvider(SymmetricAlgorithm provider) {
			m_encryptor = provider.CreateEncryptor();
			m_decryptor = provider.CreateDecryptor();
		}

		public void Write<T>(T item) {
			m_Socket.Write(Encrypt(Serializer.Serialize(item)));
		}

		public IAsyncResult BeginWrite<T>(T item, AsyncCallback callback) {
			// This object becomes the AsyncState of the returned result.
			return m_Socket.BeginWrite(Encrypt(Serializer.Serialize(item)), callback, this);
		}

		public void EndWrite(IAsyncResult ar) {
			m_Socket.EndWrite(ar);
		}

		public void Close() {
			m_Socket.Close();
		}

		#region IDisposable Members

		public void Dispose() {
			m_Socket.Dispose();
		}

		#endregion

		internal IAsyncResult WriteKeepAlive(AsyncCallback callback) {
			return m_Socket.BeginWrite(ping, callback, this);
		}

		internal void WriteKeepAliveSync() {
			m_Socket.Write(ping);
		}

		public string GetStats() {
			return m_Socket.GetStats();
		}

		public void DropQueue() {
			m_Socket.DropQueue();
		}
	}
}
