/*
 * Turns typed messages into packets for a PacketStream, serializing with Serializer and optionally
 * encrypting with transforms from SetCryptoProvider; reading reverses both steps. An empty packet
 * is a keep-alive, which the read methods return as null. Until SetCryptoProvider is called, bytes
 * pass through unchanged.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using TORLAFEN.Protocol;

namespace TORLAFEN.CommLib {
	public class ProtoStream : IDisposable {
		PacketStream m_Stream;
        ICryptoTransform m_encryptor;
        ICryptoTransform m_decryptor;
        static byte[] ping = new byte[0];

		public ProtoStream(PacketStream stream) {
			m_Stream = stream;
		}

		public T Read<T>()
			where T : class, new() {
			byte[] buf = m_Stream.Read();
			if (buf != null && buf.Length > 0) {
				return Serializer.Deserialize<T>(Decrypt(buf));
			}
			return null;
		}

		public IAsyncResult BeginRead(AsyncCallback callback) {
			return m_Stream.BeginRead(callback);
		}

		public T EndRead<T>(IAsyncResult ar)
			where T : class, new() {
			byte[] buf = m_Stream.EndRead(ar);
			if (buf != null && buf.Length > 0) {
				return Serializer.Deserialize<T>(Decrypt(buf));
			}
			return null;
		}

		/// <summary>
		/// Drains the CryptoStream into a MemoryStream in chunks of up to src.Length bytes, so the
		/// result is exactly as long as the plain text the transform produces.
		/// </summary>
		byte[] Decrypt(byte[] src) {
			if (m_decryptor != null) {
				CryptoStream cs = new CryptoStream(new MemoryStream(src), m_decryptor, CryptoStreamMode.Read);
				MemoryStream ms = new MemoryStream();
				byte[] data = new byte[src.Length];
				int n;
				while ((n = cs.Read(data, 0, data.Length)) > 0)
					ms.Write(data, 0, n);
				return ms.ToArray();
			}
			return src;
		}

		byte[] Encrypt(byte[] data) {
			if (m_encryptor != null) {
				MemoryStream ms = new MemoryStream();
				CryptoStream cs = new CryptoStream(ms, m_encryptor, CryptoStreamMode.Write);
				cs.Write(data, 0, data.Length);
				// FlushFinalBlock writes the final padded block before the bytes are taken.
				cs.FlushFinalBlock();
				return ms.ToArray();
			}
			return data;
		}

		public void SetCryptoProvider(SymmetricAlgorithm provider) {
			m_encryptor = provider.CreateEncryptor();
			m_decryptor = provider.CreateDecryptor();
		}

		public void Write<T>(T item) {
			m_Stream.Write(Encrypt(Serializer.Serialize(item)));
		}

		/// <summary>
		/// Completion and errors follow PacketStream: EndWrite waits for the write to finish and
		/// rethrows its exception.
		/// </summary>
		public IAsyncResult BeginWrite<T>(T item, AsyncCallback callback) {
            return m_Stream.BeginWrite(Encrypt(Serializer.Serialize(item)), callback);
		}

		public void EndWrite(IAsyncResult ar) {
			m_Stream.EndWrite(ar);
		}

		public void Close() {
			m_Stream.Close();
		}

		#region IDisposable Members

		public void Dispose() {
			m_Stream.Dispose();
		}

		#endregion

        /// <summary>
        /// Sends an empty packet through the same write queue as ordinary messages.
        /// </summary>
        internal IAsyncResult WriteKeepAlive(AsyncCallback callback) {
            return m_Stream.BeginWrite(ping, callback);
        }

		internal void WriteKeepAliveSync() {
			m_Stream.Write(ping);
		}

		public string GetStats() {
			return m_Stream.GetStats();
		}

		public void DropQueue() {
			m_Stream.DropQueue();
		}
	}
}
