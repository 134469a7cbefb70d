/*
 * A thread-safe FIFO queue in which Enqueue adds an item under a lock and signals an auto-reset
 * event. Dequeue waits on that event up to a timeout and then removes an item under the same lock.
 * The event wakes only one waiter per signal, so DequeueNoWait signals it again while items
 * remain.
 */
using System.Collections.Generic;
using System.Threading;

namespace TORLAFEN
{
	public class SyncQueue<T>
	{
		public int		CounterIn  {get; protected set;}
		public int		CounterOut  {get; protected set;}

		protected Queue<T> m_Queue = new Queue<T>(1000);
		protected object SyncRoot = new object();
		protected AutoResetEvent ev = new AutoResetEvent(false);

		public SyncQueue()
		{
		}

		public int Enqueue(T item)
		{
			lock(SyncRoot)
			{
				m_Queue.Enqueue(item);
				ev.Set();
				CounterIn++;
				// Returns the queue length including the new item.
				return m_Queue.Count;
			}
		}

		public T Dequeue(int TimeoutMs)
		{
			if (ev.WaitOne(TimeoutMs, false))
			{
				return DequeueNoWait();
			}
			// A default result means either a timeout or that another consumer took the item
			// first.
			return default(T);
		}

		public T DequeueNoWait()
		{
			lock(SyncRoot)
			{
				T item;
				if (m_Queue.Count > 0) {
					item = m_Queue.Dequeue();
					CounterOut++;
				}
				else
					item = default(T);
				// Re-arms the event so the next waiting consumer also wakes.
				if (m_Queue.Count > 0)
					ev.Set();
				return item;
			}
		}

		public int Count { get {return m_Queue.Count;} }

		public void Clear()
		{
			lock(SyncRoot)
			{
				// The event and counters are left as they are, so a waiter may wake and receive
				// default(T).
				m_Queue.Clear();
			}
		}

		public string GetStats()
		{
			return string.Format("Queue {0}/{1}", CounterIn, CounterOut);
		}

		public void ClearStats()
		{
			lock(SyncRoot)
			{
				CounterIn = CounterOut = 0;
			}
		}
	}
}
