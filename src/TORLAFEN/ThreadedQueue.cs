/*
 * Runs one worker thread that passes queued items to the processItem callback. Producers add items
 * to a normal list, or through EnqueueHighPriority to a high-priority list, and then signal an
 * auto-reset event. On each wake the worker swaps the whole list out under the lock on _thread and
 * processes it without holding the lock. Between normal items it drains any pending high-priority
 * items and releases each one's wait handle. Nothing is processed before Start, and Stop ends the
 * loop after the current item.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

#endregion

namespace TORLAFEN
{
    public class ThreadedQueue<T> : IThreadedQueue<T>
    {
        #region Fields

        /// <summary>
        /// Auto-reset, so several Set calls made before the worker waits collapse into one wake. No
        /// item is missed, because each wake takes the whole list.
        /// </summary>
        private readonly AutoResetEvent _event = new AutoResetEvent(false);
        private readonly Utils.Func<bool> _isAllowed;
        /// <summary>
        /// Counts high-priority items that were added but not yet processed, so the worker can test
        /// for them without taking the lock.
        /// </summary>
        private readonly InterlockedCounter _highPriorityItems = new InterlockedCounter();
        private readonly Action<T> _processItem;
        private readonly InterlockedFlag _stopping = new InterlockedFlag(false);
        /// <summary>
        /// Each queue has a spare list. Producers add to _queue or _highPriorityQueue, and
        /// DoProcessQueue swaps that list with its spare so the worker iterates a list that
        /// producers no longer touch.
        /// </summary>
        private List<HighPriorityItem> _highPriorityOutsideQueue = new List<HighPriorityItem>();
        private List<HighPriorityItem> _highPriorityQueue = new List<HighPriorityItem>();
        private List<T> _outsideQueue = new List<T>();
        private List<T> _queue = new List<T>();

        #endregion

        private Thread _thread;
        /// <summary>
        /// Called on the worker thread each time the wait exceeds Timeout; its exceptions are
        /// logged and the loop continues.
        /// </summary>
        public Utils.Action TimeoutAction;

        public ThreadedQueue(Action<T> processItem, Utils.Func<bool> isAllowed, string name)
        {
            _processItem = processItem;
            _isAllowed = isAllowed;
            _thread = new Thread(ProcessQueue)
                          {
                              IsBackground = true,
                              Name = name
                          };
            LastEnqueued = DateTime.UtcNow;
        }

        public bool IsBackground
        {
            get { return _thread.IsBackground; }
            set { _thread.IsBackground = value; }
        }

        public int ThreadId
        {
            get { return _thread.ManagedThreadId; }
        }

        public DateTime LastEnqueued { get; private set; }

        /// <summary>
        /// Counts only normal items not yet taken by the worker; items being processed and
        /// high-priority items are not included.
        /// </summary>
        public int Count
        {
            get { return _queue.Count; }
        }

        /// <summary>
        /// The number of milliseconds the worker waits for a signal before calling TimeoutAction;
        /// -1 waits without limit.
        /// </summary>
        public int Timeout = -1;

        public void Start()
        {
            //Do nothing at design time.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

            // A Thread object cannot be started twice, so a started or finished thread is stopped
            // and replaced with a new one. The replacement keeps the name and is set as
            // background, like the one from the constructor.
            if ((_thread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted)
            {
                try
                {
                    Stop();
                }
                catch
                {
                }
                _thread = new Thread(ProcessQueue)
                              {
                                  IsBackground = true,
                                  Name = _thread.Name
                              };
            }

            // The flag must be cleared before the thread starts, or ProcessQueue would exit at
            // once after an earlier Stop.
            _stopping.Reset();
            _thread.Start();
        }

        public void Stop()
        {
            if (_stopping) return;
            SignalStop();
            // A join from the worker thread itself would wait forever, so in that case only the
            // flag and the event are set.
            if (_thread.ManagedThreadId != Thread.CurrentThread.ManagedThreadId)
                Join();
        }

        public void Join()
        {
            string name = _thread.Name;
            Log.WriteLine(Severity.Inf, "Join: #{0}", name);
            if ((_thread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted)
                _thread.Join();
            Log.WriteLine(Severity.Inf, "Joined: #{0}", name);
        }

        public void SignalStop()
        {
            if (_stopping) return;
            _stopping.Set();
            // Wakes a worker that is blocked in WaitOne so it sees the flag.
            _event.Set();
        }

        public void Enqueue(T item)
        {
            LastEnqueued = DateTime.UtcNow;

            lock (_thread)
            {
                _queue.Add(item);
            }
            _event.Set();
        }

        public void EnqueueHighPriority(T item, EventWaitHandle handle)
        {
            var itm = new HighPriorityItem(item, handle);
            lock (_thread)
            {
                _highPriorityQueue.Add(itm);
            }
            // The counter is raised after the item is in the list, so a nonzero count means the
            // item can already be taken.
            _highPriorityItems.Increment();
            _event.Set();
        }

        private void HandleHighPriorityItem(HighPriorityItem item)
        {
            try
            {
                _processItem(item.Item);
            }
            finally
            {
                // Set in finally so a caller waiting on the handle is released even if processItem
                // throws; DoProcessQueue then logs the exception.
                if (item.Handle != null)
                    item.Handle.Set();
            }
        }

        private void DoProcessQueue<TItem>(ref List<TItem> queue, ref List<TItem> outsideQueue, bool checkHighPriorityQueue, Action<TItem> handleItem)
        {
            List<TItem> processingQueue;
            lock (_thread)
            {
                if (queue.Count == 0) return;

                // Example: _queue is A [x, y] and _outsideQueue is an empty list B. After the swap
                // the worker iterates A, _queue is the cleared B, and _outsideQueue holds A, which
                // the next swap clears and reuses. The ref parameters let the swap update the
                // fields.
                processingQueue = queue;
                queue = outsideQueue;
                queue.Clear();
                outsideQueue = processingQueue;
            }

            foreach (TItem item in processingQueue)
            {
                try
                {
                    handleItem(item);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Severity.Crt, "{0}", ex);
                }

                //Stop processing this queue
                if (_stopping) return;

                // After each normal item, pending high-priority items are drained before the next
                // one. In that nested call the counter is decremented once per item instead.
                if (checkHighPriorityQueue)
                {
                    if (!_highPriorityItems.Zero)
                        DoProcessQueue(ref _highPriorityQueue, ref _highPriorityOutsideQueue, false, HandleHighPriorityItem);
                }
                else
                    _highPriorityItems.Decrement();
            }
        }

        private void ProcessQueue()
        {
            while (!_stopping)
            {
                if (!_event.WaitOne(Timeout))
                {
                    if (TimeoutAction != null)
                    {
                        try
                        {
                            TimeoutAction();
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLine(Severity.Crt, "{0}", ex);
                        }
                    }
                    continue;
                }

                // A refused wake leaves the items queued until the next Set; a timeout alone never
                // processes them.
                if (_isAllowed != null && !_isAllowed())
                    continue;

                DoProcessQueue(ref _queue, ref _outsideQueue, true, _processItem);

                //Stop processing this queue
                if (_stopping) return;

                if (!_highPriorityItems.Zero)
                {
                    DoProcessQueue(ref _highPriorityQueue, ref _highPriorityOutsideQueue, false, HandleHighPriorityItem);
                }
            }
        }

    #region Nested type: HighPriorityItem

    private class HighPriorityItem
    {
        public readonly EventWaitHandle Handle;
        public readonly T Item;

        public HighPriorityItem(T item, EventWaitHandle handle)
        {
            Item = item;
            Handle = handle;
        }
    }

    #endregion
}
}
