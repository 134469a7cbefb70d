/*
 * Frames binary packets over a connected Socket as a 4-byte length from BinaryWriter followed by
 * the payload, in blocking and asynchronous forms. Writers build the frame with AddLength. Readers
 * first collect exactly four bytes, check the length against MaxLen, then collect exactly that
 * many payload bytes. The asynchronous read keeps its progress in a private AsyncResult, whose
 * InternalCallback moves it from the length stage to the payload stage.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using System.IO;

namespace TORLAFEN.CommLib {
	public class PacketSocket : IDisposable {
		private Socket m_Sock;
		private byte[] packet;
		private const int MaxBuf = 65536;
		/// <summary>
		/// Upper bound on an incoming length prefix; larger or negative values are rejected before
		/// any buffer is allocated.
		/// </summary>
		private const int MaxLen = 0x10000000;
		private long m_InCount;
		private long m_OutCount;
		private byte[] lenbuf = new byte[4];

		public PacketSocket(Socket sock) {
			m_Sock = sock;
			Init();
		}

		public void Write(byte[] buffer) {
			// Example: a 100000-byte payload becomes a 100004-byte frame, which is sent in slices
			// of at most 65536 bytes.
			WriteLen(AddLength(buffer));
		}

		byte[] AddLength(byte[] packet) {
			MemoryStream ms = new MemoryStream(packet.Length + 4);
			BinaryWriter writer = new BinaryWriter(ms);
			writer.Write(packet.Length);
			writer.Write(packet, 0, packet.Length);
			byte[] data = ms.ToArray();
			ms.Dispose();
			return data;
		}

		/// <summary>
		/// Send may take fewer bytes than offered, so pos advances by what was actually sent; a
		/// zero return counts as a lost connection.
		/// </summary>
		public void WriteLen(byte[] buf) {
			int pos = 0;
			while (pos < buf.Length) {
				int size = m_Sock.Send(buf, pos, Math.Min(MaxBuf, buf.Length - pos), SocketFlags.None);
				if (size == 0)
					throw new IOException("Disconnected");
				pos += size;
			};
			m_OutCount++;
		}

		[DebuggerHidden]
		public byte[] Read() {
			ReadLen(lenbuf, 4);
			int len = BitConverter.ToInt32(lenbuf, 0);
			if (len > MaxLen || len < 0)
				throw new IOException("Invalid packet length");
			// A zero length yields an empty array without another receive, because the loop in
			// ReadLen does not run.
			packet = new byte[len];
			ReadLen(packet, len);
			m_InCount++;
			return packet;
		}

		[DebuggerHidden]
		private void ReadLen(byte[] buf, int length) {
			int pos = 0;
			while (pos < length) {
				int size = m_Sock.Receive(buf, pos, Math.Min(MaxBuf, length - pos), SocketFlags.None);
				if (size == 0)
					throw new IOException("Disconnected");
				pos += size;
			}
		}

		internal void Close() {
			try {
				if (m_Sock.Connected)
					m_Sock.Disconnect(false);
				m_Sock.Close();
			}
			catch { }
		}

		public string GetStats() {
			return string.Format("Rcv: {0:#,0.0}K\tWrt: {1:#,0.0}K", m_InCount / 1024.0, m_OutCount / 1024.0);
		}

		public override string ToString() {
			try {
				return m_Sock.RemoteEndPoint.ToString();
			}
			catch (Exception e) {
				return e.Message;
			}
		}

		private void Init() {
		}

		class AsyncResult : IAsyncResult, IDisposable {
			public Exception Exception;
			public byte[] Buffer;
			public int BufPos;
			public AsyncCallback Callback;
			public AsyncCallback InternalCallback;
			private volatile bool m_completed;
			private bool m_sync = true;

			public object AsyncState { get { return null; } }
			public WaitHandle AsyncWaitHandle { get { return null; } }
			public bool CompletedSynchronously {
				get { return m_sync; }
				set { m_sync &= value; }
			}
			public bool IsCompleted { get { return m_completed; } }

			/// <summary>
			/// The m_completed guard runs the user callback at most once, whichever path calls
			/// Complete first.
			/// </summary>
			public void Complete() {
				if (!m_completed) {
					m_completed = true;
					Callback(this);
					Callback = null;
				}
			}

			public void Dispose() {
			}
		}

		public IAsyncResult BeginWrite(byte[] buf, AsyncCallback callback, object state) {
			buf = AddLength(buf);
			return m_Sock.BeginSend(buf, 0, buf.Length, SocketFlags.None, callback, state);
		}

		public void EndWrite(IAsyncResult ar) {
			m_Sock.EndSend(ar);
			m_OutCount++;
		}

		internal IAsyncResult BeginRead(AsyncCallback callback) {
			AsyncResult ar = new AsyncResult();
			ar.Callback = callback;
			ar.Buffer = new byte[4];
			ar.BufPos = 0;
			ar.InternalCallback = OnLenRead;
			DoRead(ar);
			return ar;
		}

		void OnLenRead(IAsyncResult ar) {
			AsyncResult rr = ar as AsyncResult;
			int len = BitConverter.ToInt32(rr.Buffer, 0);
			if (len > MaxLen || len < 0) {
				rr.Exception = new IOException("Invalid packet length");
				rr.Complete();
				return;
			}
			// An empty packet completes here instead of issuing a receive for zero bytes.
			if (len == 0) {
				rr.Buffer = new byte[len];
				rr.BufPos = 0;
				rr.Complete();
				return;
			}
			rr.Buffer = new byte[len];
			rr.BufPos = 0;
			rr.InternalCallback = OnPacketRead;
			DoRead(rr);
		}

		void OnPacketRead(IAsyncResult ar) {
			AsyncResult rr = ar as AsyncResult;
			rr.Complete();
		}

		/// <summary>
		/// Asks only for the bytes still missing from the current stage, capped at MaxBuf; if
		/// BeginReceive throws, the result completes with that exception.
		/// </summary>
		private void DoRead(AsyncResult ar) {
			try {
				m_Sock.BeginReceive(ar.Buffer, ar.BufPos, Math.Min(ar.Buffer.Length - ar.BufPos, MaxBuf),
					SocketFlags.None, OnRead, ar);
			}
			catch (Exception e) {
				ar.Exception = e;
				ar.Complete();
			}
		}

		private void OnRead(IAsyncResult ar) {
			AsyncResult rr = ar.AsyncState as AsyncResult;
			try {
				int pos = m_Sock.EndReceive(ar);
				if (pos == 0) {
					rr.Exception = new IOException("Disconnected");
					rr.Complete();
					return;
				}
				// Example: for a 100-byte payload, a first receive of 60 moves BufPos to 60 and
				// reissues DoRead for the last 40; at 100, InternalCallback runs.
				rr.BufPos += pos;
				if (rr.BufPos < rr.Buffer.Length) {
					DoRead(rr);
				}
				else
					rr.InternalCallback(rr);
			}
			catch (Exception e) {
				rr.Exception = e;
				rr.Complete();
			}
		}

		/// <summary>
		/// Does not wait for completion, so it belongs in the BeginRead callback; it rethrows a
		/// stored error, otherwise returns the payload.
		/// </summary>
		public byte[] EndRead(IAsyncResult ar) {
			AsyncResult rr = ar as AsyncResult;
			if (rr.Exception != null)
				throw rr.Exception;
			return rr.Buffer;
		}

		#region IDisposable Members

		public void Dispose() {
		}

		#endregion

		internal void DropQueue() {
		}
	}
}
