using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using TORLAFEN.API.Remoting;

namespace TORLAFEN.DalraTor
{
    public class RemoteHost
    {
        /// <summary>
        /// Shared by every sink; remote calls are marshalled through it with Invoke and
        /// BeginInvoke, so it must be created on the thread those calls should run on.
        /// </summary>
        internal static InvokeControl _control = new InvokeControl();

        private IpcChannel _channel;

        public bool Start(string LockMethod, string UnlockMethod)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            // Fixed port name, so a second registration of the same name fails and Start returns
            // false.
            properties["portName"] = "TORLAFENTraderChannel";
            STABinaryServerFormatterSinkProvider binaryProvider = new STABinaryServerFormatterSinkProvider();
            binaryProvider.LockMethod = LockMethod;
            binaryProvider.UnlockMethod = UnlockMethod;
            try
            {
                _channel = new IpcChannel(properties, null, binaryProvider);
                ChannelServices.RegisterChannel(_channel, false);
            }
            catch
            {
                // Keeps Enabled reporting false after a failed start.
                _channel = null;
                return false;
            }

            if (string.IsNullOrEmpty(RemotingConfiguration.ApplicationName))
                RemotingConfiguration.ApplicationName = "IpcService";
            // The service stays registered after Stop; registering it again on a restart would throw.
            if (System.Array.Find(RemotingConfiguration.GetRegisteredWellKnownServiceTypes(), e => e.ObjectUri == "AutoX") == null)
            {
                // Singleton: one Functions instance serves every client call.
                WellKnownServiceTypeEntry remoteType = new WellKnownServiceTypeEntry(typeof(Functions), "AutoX", WellKnownObjectMode.Singleton);
                RemotingConfiguration.RegisterWellKnownServiceType(remoteType);
            }

            return true;
        }

        void Stop()
        {
            if (_channel == null)
                return;
            // Only the channel is removed; the well-known service type stays registered.
            ChannelServices.UnregisterChannel(_channel);
            _channel = null;
        }

        ~RemoteHost()
        {
            Stop();
        }

        public bool Enabled
        {
            get { return _channel != null; }
            set
            {
                // No-op when unchanged, so the installer prompt appears only on a switch to
                // enabled.
                if (value == Enabled)
                    return;
                if (value)
                {
                    if (TSExtInstaller.Check() == TSExtInstaller.ValidationResult.OldVersion)
                        if (MessageDialog.Confirm("AutoX Extension is not installed or obsolete. Do you want to install or update it?", "AutoX Extension", true))
                            TSExtInstaller.InstallWithConfirmation();
                    // Runs whatever the user answered; a failed start leaves _channel null, so
                    // Enabled reads false.
                    Start("Freeze", "Unfreeze");
                }
                else
                    Stop();
            }
        }

        public static readonly RemoteHost Instance = new RemoteHost();
    }

    class STABinaryServerFormatterSinkProvider : IServerFormatterSinkProvider // Custom formatter with STA support for UI message events
    {
        BinaryServerFormatterSinkProvider _base = new BinaryServerFormatterSinkProvider(); // base formatter
        public string
            LockMethod = string.Empty, // Lock method (the server will be freezed during the mehtod execution)
            UnlockMethod = string.Empty; // Unlock method
        /// <summary>
        /// Milliseconds (25 s) before a lock is released without an unlock call.
        /// </summary>
        public int UnlockTimeout = 25000; // Unlock timeout

        public IServerChannelSink CreateSink(IChannelReceiver channel) // just create base sink and give it back (it will be used next)
        {
            IServerChannelSink sink = _base.CreateSink(channel);
            // Every message first passes through the STA layer, then the standard binary sink.
            return new STASink(this, sink); // add "STA" layer
        }

        public void GetChannelData(IChannelDataStore channelData) // just use base
        {
            _base.GetChannelData(channelData);
        }

        public IServerChannelSinkProvider Next
        {
            get { return _base.Next; }
            set { _base.Next = value; }
        }

        class STASink : IServerChannelSink // "STA" layer for the base formatter sink
        {
            readonly STABinaryServerFormatterSinkProvider _Provider; // formatter
            readonly IServerChannelSink _base; // base sink
            bool Locked = false; // lock indicator
            readonly System.Threading.Timer _Timer; // timer for unlock timeout
            ManualResetEvent _Locker = new ManualResetEvent(false); // main method (lock/unlock) locker
            AutoResetEvent _LockerControl = new AutoResetEvent(false); // control for main method (lock/unlock)

            public STASink(STABinaryServerFormatterSinkProvider provider, IServerChannelSink _base)
            {
                this._base = _base;
                _Provider = provider;
                // Created with no due time, so it stays idle until Change is called.
                _Timer = new System.Threading.Timer(Callback);
            }

            public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream) // just use base
            {
                _base.AsyncProcessResponse(sinkStack, state, msg, headers, stream);
            }

            public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers) // just use base
            {
                return _base.GetResponseStream(sinkStack, state, msg, headers);
            }

            public IServerChannelSink NextChannelSink // just use base
            {
                get { return _base.NextChannelSink; }
            }

            delegate void SimpleDelegate(); // simple delegate to do something in the main thread

            /// <summary>
            /// lock(this) lets only one message at a time through this sink; the timeout callback
            /// takes the same lock.
            /// </summary>
            public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream) // invoke base method with a STA thread control
            {
                var res = ServerProcessing.Complete;
                lock (this)
                {
                    // While locked, the invoke thread is parked inside the blocking delegate, so
                    // Invoke would never return; the call runs on the channel thread instead.
                    if (Locked)
                    {
                        // One-shot timer (period 0); every call made during a lock pushes the
                        // timeout back.
                        _Timer.Change(_Provider.UnlockTimeout, 0);
                        // if locked, process message without STA control (else it will be a deadlock)
                        res = _base.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);
                    }
                    else
                    {
                        // if not locked, process message with STA control
                        ITransportHeaders _responseHeaders = null;
                        Stream _responseStream = null;
                        IMessage _responseMsg = null;
                        // Invoke is synchronous; out parameters can't be captured in a lambda, so
                        // locals carry the results out.
                        RemoteHost._control.Invoke(new SimpleDelegate(() =>
                        {
                            res = _base.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out _responseMsg, out _responseHeaders, out _responseStream);
                        }));
                        responseHeaders = _responseHeaders;
                        responseMsg = _responseMsg;
                        responseStream = _responseStream;
                    }
                    // Checked after processing, so the lock call itself runs on the invoke thread
                    // and the thread is blocked only once it has finished.
                    if (!string.IsNullOrEmpty(_Provider.LockMethod))
                    {
                        object ms = responseMsg.Properties["__MethodName"];
                        if (ms != null)
                        {
                            string m = ms.ToString();
                            // UnlockMethod is matched only when a LockMethod is set.
                            if (m == _Provider.LockMethod) // if invoked method has been locking method, lock main thread
                                LockMainThread();
                            else if (m == _Provider.UnlockMethod) // if invoked method has been unlocking method, unlock main thread
                                UnlockMainThread();
                        }
                    }
                }
                return res;
            }

            /// <summary>
            /// Runs on a thread-pool thread.
            /// </summary>
            void Callback(object state) // fired with unlock timeout. The client have to tell us when we have to unlock the main lock. But if it doesn't, we have to do our best by ourself.
            {
                lock (this)
                {
                    UnlockMainThread();
                }
            }

            void LockMainThread() // lock the main thread
            {
                if (Locked)
                {
                    // A repeated lock call queues no second blocking delegate.
                    _Timer.Change(_Provider.UnlockTimeout, 0); // already locked: just restart timeout timer
                    return;
                }
                // Both events are reset first so a Set left from an earlier unlock can't release
                // the new lock at once.
                _Locker.Reset();
                _LockerControl.Reset();
                // BeginInvoke, not Invoke: the delegate blocks until unlocked, so Invoke would
                // hang this thread for good.
                RemoteHost._control.BeginInvoke(new SimpleDelegate(() => { Locked = true; _LockerControl.Set(); _Locker.WaitOne(); Locked = false; })); // block STA thread
                // Waits until Locked is true, so the next message takes the direct path rather
                // than queueing behind the blocked thread.
                _LockerControl.WaitOne();
                // Without this the invoke thread stays blocked whenever a client never sends the
                // unlock call.
                _Timer.Change(_Provider.UnlockTimeout, 0); // start or restart timeout timer
            }

            void UnlockMainThread() // unlock main thread
            {
                // -1 disables the timer.
                _Timer.Change(-1, 0); // stop timeout
                // Locked is cleared by the released delegate, not here, so it can still read true
                // briefly after this returns.
                _Locker.Set();
            }

            public System.Collections.IDictionary Properties // just use base
            {
                get { return _base.Properties; }
            }
        }
    }
}
