/*
 * Frames packets over any Stream as a 4-byte length prefix and a payload, decoding them from a
 * receive buffer that can hold partial packets or several packets. Reads go through Decode, which
 * appends each chunk to m_RcvBuf and returns a packet only once it is complete. Writes are
 * serialized. m_inWrite, guarded by lock(this), marks a send in progress, and later BeginWrite
 * calls wait in m_Queue. m_WriteLock is signaled only while no write is in progress, and the
 * blocking Write waits on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace TORLAFEN.CommLib {
	public class PacketStream : IDisposable {
		Stream m_Stream;
		byte[] m_buffer = new byte[bufsize];
		const int bufsize = 0x4000;
		const int MaxSize = 0x10000000; // Maximal message size is 256MB (may it be enough!)
		/// <summary>
		/// Accumulates received bytes; Position marks the start of the first packet not yet
		/// returned.
		/// </summary>
		MemoryStream m_RcvBuf = new MemoryStream(bufsize);
		long m_InCount, m_OutCount;
		ManualResetEvent m_WriteLock = new ManualResetEvent(true);
		bool m_inWrite;
		Queue<AsyncResult> m_Queue = new Queue<AsyncResult>();

		public PacketStream(Stream stream) {
			m_Stream = stream;
		}

		class AsyncResult : IAsyncResult, IDisposable {
			public Exception Exception;
			public byte[] Buffer;
			public int BufPos;
			public AsyncCallback Callback;
			/// <summary>
			/// Set by Complete, so EndRead and EndWrite block on it until the operation has
			/// finished.
			/// </summary>
			public ManualResetEvent WaitHandle = new ManualResetEvent(false);
			volatile bool m_completed;
			bool m_sync = true;

			public object AsyncState {
				get { return null; }
			}
			public WaitHandle AsyncWaitHandle {
				get { return WaitHandle; }
			}
			public bool CompletedSynchronously {
				get { return m_sync; }
				set { m_sync &= value; }
			}
			public bool IsCompleted {
				get { return m_completed; }
			}

			public void Complete() {
				if (!m_completed) {
					m_completed = true;
					if (WaitHandle != null)
						WaitHandle.Set();
					Callback(this);
					Callback = null;
				}
			}

			public void Dispose() {
				WaitHandle.Dispose();
				WaitHandle = null;
			}
		}

		public IAsyncResult BeginRead(AsyncCallback callback) {
			AsyncResult ar = new AsyncResult();
			ar.Callback = callback;

			// An earlier chunk may already hold the next packet; if so, the result completes and
			// its callback runs before BeginRead returns.
			ar.Buffer = Decode(null, 0);
			if (ar.Buffer == null)
				m_Stream.BeginRead(m_buffer, 0, bufsize, OnRead, ar);
			else
				ar.Complete();
			return ar;
		}

		void OnRead(IAsyncResult ar) {
			AsyncResult rr = ar.AsyncState as AsyncResult;
			rr.CompletedSynchronously = ar.CompletedSynchronously;
			byte[] buf = null;
			try {
				int pos = m_Stream.EndRead(ar);
				if (pos == 0) {
					rr.Exception = new EndOfStreamException("Connection closed");
					rr.Complete();
					return;
				}
				buf = Decode(m_buffer, pos);
				// No full packet yet, so another chunk is requested; if the stream can no longer
				// read, the result completes with a null buffer.
				if (buf == null && m_Stream.CanRead) {
					m_Stream.BeginRead(m_buffer, 0, bufsize, OnRead, rr);
					return;
				}
			}
			catch (Exception e) {
				rr.Exception = e;
			}
			rr.Buffer = buf;
			rr.Complete();
		}

		public byte[] EndRead(IAsyncResult ar) {
			AsyncResult rr = ar as AsyncResult;
			rr.AsyncWaitHandle.WaitOne();
			rr.Dispose();
			if (rr.Exception != null)
				throw rr.Exception;
			return rr.Buffer;
		}

		public byte[] Read() {
			byte[] data;
			do {
				int size = m_Stream.Read(m_buffer, 0, bufsize);
				if (size == 0)
					throw new EndOfStreamException("Connection closed");
				data = Decode(m_buffer, size);
			} while (data == null);
			return data;
		}

		/// <summary>
		/// Example: with an empty buffer, a 6-byte chunk holding prefix 10 and two payload bytes is
		/// too short, so Position returns to 0 and null is returned; a further 8-byte chunk makes
		/// Length 14, the 10-byte payload is read, and Position then equals Length.
		/// </summary>
		byte[] Decode(byte[] buf, int size) {
			byte[] ret = null;
			long pos = m_RcvBuf.Position;
			if (size > 0) {
				m_RcvBuf.Seek(0, SeekOrigin.End);
				m_RcvBuf.Write(buf, 0, size);
				m_RcvBuf.Position = pos;
			}
			BinaryReader reader = new BinaryReader(m_RcvBuf);
			if (m_RcvBuf.Length - m_RcvBuf.Position >= 4) {
				int len = reader.ReadInt32();
				if (len < 0 || len > MaxSize)
					throw new InvalidDataException();
				if (len == 0)
					ret = new byte[0];
				else if (m_RcvBuf.Length - m_RcvBuf.Position < len) {
					m_RcvBuf.Position = pos;
				}
				else {
					ret = reader.ReadBytes(len);
					m_InCount += len;
				}
			}
			// Once every byte is consumed the buffer starts fresh; past 256 KiB with more than
			// half consumed, only the unread tail is copied into a new buffer, so the buffer does
			// not keep growing.
			if (m_RcvBuf.Position == m_RcvBuf.Length && m_RcvBuf.Length > 0)
				m_RcvBuf = new MemoryStream(bufsize);
			else if (m_RcvBuf.Length > 256 * 1024 && m_RcvBuf.Position > m_RcvBuf.Length / 2) {
				byte[] tail = reader.ReadBytes((int)(m_RcvBuf.Length - m_RcvBuf.Position));
				m_RcvBuf = new MemoryStream(tail.Length + bufsize);
				m_RcvBuf.Write(tail, 0, tail.Length);
				m_RcvBuf.Position = 0;
			}
			return ret;
		}

		public IAsyncResult BeginWrite(byte[] packet, AsyncCallback callback) {
			MemoryStream ms = new MemoryStream(packet.Length + 4);
			BinaryWriter writer = new BinaryWriter(ms);
			writer.Write(packet.Length);
			writer.Write(packet, 0, packet.Length);
			byte[] data = ms.ToArray();
			ms.Dispose();
			m_OutCount += packet.Length;
			AsyncResult ar = new AsyncResult();
			ar.Callback = callback;
			ar.Buffer = data;
			// Under the lock, either queue behind the write in progress or claim the writer role
			// and reset m_WriteLock.
			lock (this) {
				if (m_inWrite) {
					m_Queue.Enqueue(ar);
					return ar;
				}
				m_inWrite = true;
				m_WriteLock.Reset();
			}
			try {
				SendBufferPortion(ar);
			}
			catch (Exception e) {
				// A failed start releases the writer role and fails every queued write with the
				// same exception before rethrowing.
				FailWrites(e);
				throw;
			}
			return ar;
		}

		private void FailWrites(Exception e) {
			AsyncResult[] queued;
			lock (this) {
				m_inWrite = false;
				queued = m_Queue.ToArray();
				m_Queue.Clear();
				m_WriteLock.Set();
			}
			foreach (AsyncResult q in queued) {
				q.Exception = e;
				q.Complete();
			}
		}

		/// <summary>
		/// Sends up to bufsize bytes from BufPos, advancing BufPos before the call so OnWrite can
		/// tell what remains.
		/// </summary>
		private void SendBufferPortion(AsyncResult ar) {
			int len = Math.Min(bufsize, ar.Buffer.Length - ar.BufPos);
			ar.BufPos += len;
			m_Stream.BeginWrite(ar.Buffer, ar.BufPos - len, len, OnWrite, ar);
		}

		void OnWrite(IAsyncResult ar) {
			AsyncResult rr = ar.AsyncState as AsyncResult;
			rr.CompletedSynchronously = ar.CompletedSynchronously;
			try {
				m_Stream.EndWrite(ar);
				if (rr.BufPos < rr.Buffer.Length) {
					SendBufferPortion(rr);
					return;
				}
				rr.Complete();
				// Passes the writer role to the next queued write, or releases it if none are
				// waiting.
				CheckQueue();
			}
			catch (Exception e) {
				try {
					FailWrites(e);
				}
				catch { }
				rr.Exception = e;
				rr.Complete();
			}
		}

		void CheckQueue() {
			AsyncResult rr = null;
			lock (this) {
				if (m_Queue.Count == 0) {
					m_inWrite = false;
					m_WriteLock.Set();
					return;
				}
				rr = m_Queue.Dequeue();
			}
			try {
				SendBufferPortion(rr);
			}
			catch (Exception e) {
				FailWrites(e);
				rr.Exception = e;
				rr.Complete();
			}
		}

		public void EndWrite(IAsyncResult ar) {
			AsyncResult rr = ar as AsyncResult;
			rr.AsyncWaitHandle.WaitOne();
			rr.Dispose();
			if (rr.Exception != null)
				throw rr.Exception;
		}

		public void Write(byte[] packet) {
			MemoryStream ms = new MemoryStream(packet.Length + 4);
			BinaryWriter writer = new BinaryWriter(ms);
			writer.Write(packet.Length);
			writer.Write(packet, 0, packet.Length);
			byte[] data = ms.ToArray();
			ms.Dispose();
			while (true) {
				// Every waiter wakes when the event is set, so the flag is rechecked under the
				// lock, and the loop waits again if another writer claimed it first.
				if (!m_WriteLock.WaitOne(TimeSpan.FromMinutes(1), true))
					throw new IOException("Stream.Write timed out");
				lock (this) {
					if (!m_inWrite) {
						m_inWrite = true;
						m_WriteLock.Reset();
						break;
					}
				}
			}
			try {
				int pos = 0;
				while (pos < data.Length) {
					int len = Math.Min(bufsize, data.Length - pos);
					m_Stream.Write(data, pos, len);
					pos += len;
				}
				m_OutCount += data.Length;
			}
			finally {
				// Runs even on failure, handing the writer role to a queued asynchronous write or
				// releasing it.
				CheckQueue();
			}
		}

		public void Close() {
			m_Stream.Close();
		}

		public void Dispose() {
			m_Stream.Dispose();
			m_RcvBuf.Dispose();
		}

		public string GetStats() {
			return string.Format("Rcv: {0:#,0.0}K\tWrt: {1:#,0.0}K\tQue: {2}", m_InCount / 1024.0, m_OutCount / 1024.0,
				m_Queue.Count);
		}

		/// <summary>
		/// Queued writes are removed without being completed.
		/// </summary>
		internal void DropQueue() {
			lock (this) {
				m_Queue.Clear();
			}
		}
	}
}
