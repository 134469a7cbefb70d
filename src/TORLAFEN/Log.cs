/*
 * Static logging facade whose default implementation accepts messages from any thread and writes
 * them from one background thread into a daily file. Log.WriteLine drops performance messages
 * unless enabled and then forwards to the current ILogImpl. InternalLogImpl formats and stamps
 * each message on the caller's thread, then queues it. ThreadProc takes items off the queue, and
 * Process prints them to the console and appends them to the file, opening a new file when the
 * date changes. Nothing is accepted until Start succeeds, because _stopped begins as true.
 * Per-thread context stacks hold scoped values, and ExactTime supplies timestamps finer than
 * DateTime.Now.
 */
namespace TORLAFEN
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading;

    public class Log
    {
        public class Context
        {
            /// <summary>
            /// Stacks are keyed by name, and the lambda builds an empty LogStack for a key.
            /// </summary>
            public CreatingDictionary<string, LogStack> Stacks =
                new CreatingDictionary<string, LogStack>(prop => new LogStack());

            /// <summary>
            /// Reads the top of the stack named after T's simple type name, such as "String". When
            /// there is nothing there, default(T) is returned, so a value type yields its zero
            /// value instead of a null cast failure.
            /// </summary>
            public T Current<T>()
            {
                var res = Current(typeof(T).Name);
                if (res == null)
                    res = default(T);
                return (T)res;
            }

            public object Current(string propName)
            {
                LogStack stack;
                if (Stacks.TryGetValue(propName, out stack))
                    return stack.Peek();
                return null;
            }
        }

        public class LogStack
        {
            private Stack<StackFrame> _items = new Stack<StackFrame>();

            /// <summary>
            /// Pushes val and returns a frame that remembers the depth before the push. Disposing
            /// the frame pops back to that depth, including later frames that were never disposed.
            /// Example: at depth 2, push A and then B, giving depth 4. Disposing A pops both,
            /// leaving depth 2.
            /// </summary>
            public IDisposable Push(object val)
            {
                return new StackFrame(_items, val);
            }

            public object Pop()
            {
                return _items.Count > 0 ? _items.Pop().Item : null;
            }

            public object Peek()
            {
                return _items.Count > 0 ? _items.Peek().Item : null;
            }

            public override string ToString()
            {
                var v = Peek();
                return v != null ? v.ToString() : "<NULL>";
            }

            /// <summary>
            /// The frame is a struct, but copies share the same stack reference. Disposing twice is
            /// harmless because the loop stops once the depth is reached.
            /// </summary>
            private struct StackFrame : IDisposable
            {
                public readonly object Item;
                private Stack<StackFrame> _stack;
                private int _depth;

                internal StackFrame(Stack<StackFrame> stack, object item)
                {
                    Item = item;
                    _stack = stack;
                    _depth = stack.Count;
                    stack.Push(this);
                }

                public void Dispose()
                {
                    while (_stack.Count > _depth)
                        _stack.Pop();
                }
            }
        }

        class InternalLogImpl : ILogImpl
        {
            public class LogItem
            {
                public Severity Severity;
                public string Message;
                public string ThreadName;
                public DateTime Timestamp;

                /// <summary>
                /// The thread name and time are captured here on the calling thread, so the file
                /// shows the producer rather than the Logger thread. A nameless thread gets the
                /// hash-code fallback.
                /// </summary>
                public LogItem(Severity severity, string message)
                {
                    Severity = severity;
                    Message = message;
                    ThreadName = _CurrentLogicalThread;
                    if (string.IsNullOrEmpty(ThreadName))
                        ThreadName = "System #" + System.Threading.Thread.CurrentThread.GetHashCode();
                    Timestamp = ExactTime.Now;
                }
            }

            private object SyncRoot = new object();
            private SyncQueue<LogItem> m_que = new SyncQueue<LogItem>();
            private TextWriter m_writer;
            private string ProcName = string.Empty;
            private DateTime m_date;
            private string logpath = "Log"; // default
            /// <summary>
            /// It is shared by producers and the Logger thread, which is why it is volatile.
            /// Starting as true drops every message sent before Start.
            /// </summary>
            private volatile bool _stopped = true;
            private Thread m_Thread;

            /// <summary>
            /// logpath is updated even when already running, but it only takes effect the next time
            /// createFile runs, for example at a date change.
            /// </summary>
            public void Start(string path)
            {
                logpath = path;
                if (!_stopped)
                    return;

                var current = System.Diagnostics.Process.GetCurrentProcess();
                // The log file name starts with the process's main module name without its
                // extension.
                ProcName = Path.GetFileNameWithoutExtension(current.MainModule.FileName);

                createFile(DateTime.Today);

                m_Thread = new Thread(ThreadProc);
                m_Thread.IsBackground = true;
                m_Thread.Priority = ThreadPriority.BelowNormal;
                m_Thread.Name = "Logger";
                m_Thread.Start();
            }

            /// <summary>
            /// Closes any previous writer and opens an appending file for the given date under
            /// logpath. If opening throws, it retries with _1 to _9 suffixes, ten attempts in all.
            /// After that it marks the logger stopped. Example: for a process App, the first try is
            /// Log\App plus the eight date digits plus .log.
            /// </summary>
            private void createFile(DateTime date)
            {
                if (m_writer != null) m_writer.Close();

                m_date = date;
                if (!Directory.Exists(logpath))
                {
                    Directory.CreateDirectory(logpath);
                }
                var path = logpath + @"\" + ProcName + m_date.ToString("yyyyMMdd");

                var fname = path;
                for (int x = 0; x < 10;)
                {
                    try
                    {
                        // Encoding.ASCII writes non-ASCII characters as '?'.
                        m_writer = new StreamWriter(fname + ".log", true, Encoding.ASCII);
                        _stopped = false;
                        return;
                    }
                    catch { fname = string.Format("{0}_{1}", path, ++x); }
                }

                // When every attempt fails, WriteLine starts dropping messages and ThreadProc
                // exits once the queue is empty.
                _stopped = true;
            }

            /// <summary>
            /// The flag is set before joining, and ThreadProc keeps running while items remain.
            /// This means everything already queued is written before Join returns and the writer
            /// is closed. Join is skipped for a thread that was never started.
            /// </summary>
            public void Stop()
            {
                _stopped = true;
                if (m_Thread != null && (m_Thread.ThreadState & System.Threading.ThreadState.Unstarted) != System.Threading.ThreadState.Unstarted)
                    m_Thread.Join();

                if (m_writer != null)
                {
                    m_writer.Flush();
                    m_writer.Close();
                    m_writer = null;
                }
            }

            public void WriteLine(Severity severity, string format, params object[] args)
            {
                if (_stopped)
                    return;

                try
                {
                    // The message is formatted only when args are given, so an argument-free text
                    // such as "{x}" is queued literally instead of throwing FormatException.
                    var logMsg = args.Length == 0 ? format : string.Format(format, args);
                    m_que.Enqueue(new LogItem(severity, logMsg));
                }
                catch (Exception ex)
                {
                    try
                    {
                        // If formatting or queuing fails, a note with the exception, the format
                        // string and the argument count is queued in its place.
                        m_que.Enqueue(new LogItem(severity, string.Format(
                            "log error {0} : format {1}, params {2}", ex, format, args.Length)));
                    }
                    catch (Exception ex2)
                    {
                        DumpException(ex2);
                    }
                }
            }

            /// <summary>
            /// Writes synchronously from the caller, without the queue, tagged "&lt;LOG&gt;" with
            /// the current clock time. DumpException uses it.
            /// </summary>
            internal void WriteLineDirectly(Severity severity, string format, params object[] args)
            {
                Process(severity, string.Format(format, args), "<LOG>", DateTime.Now);
            }

            private void ThreadProc()
            {
                // Stops only when the logger is stopped and the queue is empty. A stop therefore
                // still drains every pending item.
                while (!_stopped || m_que.Count > 0)
                {
                    try
                    {
                        var item = m_que.Dequeue(10);
                        if (item != null)
                        {
                            Process(item.Severity, item.Message, item.ThreadName, item.Timestamp);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The 100 ms pause keeps a repeating failure from spinning the Logger
                        // thread.
                        System.Console.WriteLine("Log exception: {0}", ex);
                        Thread.Sleep(100);
                    }
                }
            }

            private void Process(Severity severity, string message, string tname, DateTime timestamp)
            {
                try
                {
                    // Dbg and Prf messages go to the file only. The others also reach the console
                    // when ConsoleOutput is set.
                    if (severity != Severity.Dbg && severity != Severity.Prf && ConsoleOutput)
                    {
                        System.Console.WriteLine("{0}\t{1}\t{2}", timestamp.ToString("HH:mm"), severity, message);
                    }

                    // The item's own timestamp picks the file, so an item stamped before midnight
                    // but written after it goes into its own date's file.
                    if (m_date.Date != timestamp.Date)
                    {
                        createFile(timestamp.Date);
                    }
                    // Each record is one tab-separated line: time, severity, thread, then the
                    // message. Line breaks in the message become tabs so a record never spans two
                    // lines.
                    m_writer.WriteLine("{0}\t{1}\t{2}\t{3}",
                        timestamp.ToString("HH:mm:ss.fff"), severity, tname,
                        message.Replace('\r', '\t').Replace('\n', '\t'));
                    // Flushing after every line keeps the file current if the process ends
                    // abruptly.
                    m_writer.Flush();
                }
                catch (Exception ex)
                {
                    DumpException(ex);
                }
            }
        }

        private Log() { }

        public static bool ConsoleOutput = true;

        /// <summary>
        /// The queued implementation is the default, and Initialize can replace it.
        /// </summary>
        private static ILogImpl LogImpl = new InternalLogImpl();
        public static bool WritePerformanceInfo = false;
        private const string logpath = "Log";

        /// <summary>
        /// ThreadStatic gives each thread its own value, and it starts as null on every thread.
        /// </summary>
        [ThreadStatic] public static string CurrentLogicalThread;
        [ThreadStatic] private static Context _threadContext;

        /// <summary>
        /// Created lazily on each thread's first access, because a ThreadStatic field initializer
        /// would run for only one thread.
        /// </summary>
        public static Context ThreadContext
        {
            get
            {
                if (_threadContext == null)
                    _threadContext = new Context();
                return _threadContext;
            }
        }

        /// <summary>
        /// Stops the current implementation, which drains its queue, before swapping. The new one
        /// is not started, so Start must follow.
        /// </summary>
        public static void Initialize(ILogImpl logImpl)
        {
            if (logImpl == null) throw new ArgumentNullException("logImpl");
            Log.Stop();
            LogImpl = logImpl;
        }

        public static void Start()
        {
            Start(logpath);
        }

        public static void Start(string path)
        {
            LogImpl.Start(path);
        }

        public static void Stop()
        {
            LogImpl.Stop();
        }

        public static void WriteLine(string format, params object[] args)
        {
            WriteLine(Severity.Dbg, format, args);
        }

        public static void WriteLine(Severity severity, string format, params object[] args)
        {
            if (severity == Severity.Prf && !WritePerformanceInfo)
                return;

            try
            {
                LogImpl.WriteLine(severity, format, args);
            }
            catch (Exception ex)
            {
                DumpException(ex);
            }
        }

        public static void WriteExceptionReport(string message)
        {
            WriteExceptionReport(message, string.Empty);
        }

        public static void WriteExceptionReport(string message, string details)
        {
            details = string.IsNullOrEmpty(details) ? string.Empty : string.Format("Details: {0}", details);
            // The composed text is passed as a format without args, so braces inside message or
            // details stay literal.
            WriteLine(Severity.Err, string.Format("ExceptionReport: {0} {1}", message.Trim(), details));
        }

        /// <summary>
        /// Uses the logical thread name when set, otherwise the OS thread name, which may be null.
        /// </summary>
        private static string _CurrentLogicalThread
        {
            get
            {
                return string.IsNullOrEmpty(Log.CurrentLogicalThread) ?
                    System.Threading.Thread.CurrentThread.Name :
                    Log.CurrentLogicalThread;
            }
        }

        /// <summary>
        /// Reentrancy flag: if reporting a logging failure fails again and comes back here, the
        /// nested call returns at once instead of recursing.
        /// </summary>
        private static bool _DumpException;

        private static void DumpException(Exception ex)
        {
            if (_DumpException)
                return;

            _DumpException = true;

            try
            {
                // With the built-in implementation, the report is written directly, bypassing the
                // queue. Other implementations get it through WriteLine.
                var intlog = LogImpl as InternalLogImpl;
                if (intlog != null)
                {
                    intlog.WriteLineDirectly(Severity.Err, "Log exception: {0}", ex);
                    return;
                }

                WriteLine(Severity.Err, "Log exception: {0}", ex);
            }
            catch
            {
                return;
            }
            finally
            {
                _DumpException = false;
            }
        }
    }

    /// <summary>
    /// Gives timestamps finer than DateTime.Now by adding a Stopwatch offset to a reference time.
    /// The reference is re-read after a minute so drift and clock changes carry over. Example: 30.5
    /// s after the reference it returns the reference plus 30.5 s, and after 61 s it takes a fresh
    /// DateTime.Now.
    /// </summary>
    public static class ExactTime
    {
        private static DateTime reftime;
        private static Stopwatch sw;
        static ExactTime()
        {
            sw = new Stopwatch();
            reftime = DateTime.Now;
            sw.Start();
        }

        public static DateTime Now
        {
            get
            {
                if (sw.Elapsed > TimeSpan.FromMinutes(1))
                {
                    reftime = DateTime.Now;
                    sw.Reset();
                    sw.Start();
                    return reftime;
                }
                else
                {
                    return reftime + sw.Elapsed;
                }
            }
        }
    }
}
