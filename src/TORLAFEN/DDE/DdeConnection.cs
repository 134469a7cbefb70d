using System;
using System.Collections.Generic;
using System.Text;

namespace TORLAFEN.DDE
{
    /// <summary>
    /// The managed representation of the server <see cref="DdeConnection"/>.
    /// </summary>
    public class DdeConnection : IDisposable
    {
        /// <summary>
        /// DDE transaction types handled by the callback.
        /// </summary>
        private const uint XTYP_ADVDATA = 0x4010;
        private const uint XTYP_ADVREQ = 0x2022;
        private const uint XTYP_ADVSTART = 0x1030;
        private const uint XTYP_ADVSTOP = 0x8040;
        private const uint XTYP_CONNECT = 0x1062;
        private const uint XTYP_CONNECT_CONFIRM = 0x8072;
        private const uint XTYP_DISCONNECT = 0x80C2;
        private const uint XTYP_POKE = 0x4090;
        private const uint XTYP_REGISTER = 0x80A2;
        private const uint XTYP_REQUEST = 0x20B0;
        private const uint XTYP_UNREGISTER = 0x80D2;

        /// <summary>
        /// Defines that Request and Advise method can be received also in callback calls.
        /// </summary>
        internal bool InCallback = false;
        /// <summary>
        /// Callback method called by the native <see cref="DDEML"/> library.
        /// </summary>
        private DDEML.DDECallBackDelegate _DDECallBack = null;
        /// <summary>
        /// ID of the instance.
        /// </summary>
        internal uint idInst;
        /// <summary>
        /// Counter of the client applications connected to this service. Incremented on
        /// each connect request, decremented on each disconnect request.
        /// </summary>
        private int ClientConnected = 0;

        /////////////////////////////////////////////////////////////////////////////
        // Event definitions
        /////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Declares event delegates (methods expecting <see cref="AdvisedValue"/> event argument and called
        /// when the client reads from or writes to the data items.
        /// </summary>
        /// <param name="sender">The connection raising the event.</param>
        /// <param name="args">The event arguments.</param>
        public delegate void DataExchangeEvent(DdeConnection sender, AdvisedValue args);
        /// <summary>
        /// Declares event delegates (methods expecting the command as event argument) and
        /// called when the client sends command to the service.
        /// </summary>
        /// <param name="sender">The connection raising the event.</param>
        /// <param name="cmd">The event command.</param>
        public delegate void UnknownCommandEvent(DdeConnection sender, int cmd);

        // --- the following delegates should be handled appropriatelly
        public event EventHandler Connected; // client connects
        public event EventHandler Disconnected; // client disconnects
        public event DataExchangeEvent Received;   // called when the client conversation sends data
        public event DataExchangeEvent Request;     // called when the client conversation request data
        public event DataExchangeEvent Advised;     // called when the client conversation advise data
        public event DataExchangeEvent Unadvised; // called when the client conversation unadvise data
        public event UnknownCommandEvent UnknownCommand; //called when the client sent an unknown command

        /// <summary>
        /// The server name to listen on.
        /// </summary>
        public string ServiceName
        {
            get { return this._ServiceName; }
            set { this._ServiceName = value; }
        }
        /// <summary>
        /// The server name to listen on.
        /// </summary>
        private string _ServiceName = "edemo";
        /// <summary>
        /// Active advised values.
        /// </summary>
        SortedList<string, AdvisedValue> values = new SortedList<string, AdvisedValue>();
        /// <summary>
        /// Timer for the local cache refresh.
        /// </summary>
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Raised on receiving of the client data.
        /// </summary>
        protected virtual void OnData(AdvisedValue val, byte[] data)
        {
            if (Received != null)
            {
                StringBuilder sb = new StringBuilder();
                // Each byte is appended as its character, as the answers narrow each character to
                // its byte; the text's ending zero is left out. Bytes 65, 66 and 0 give "AB".
                foreach (byte b in data) if (b != 0) sb.Append((char)b);

                val.Data = sb.ToString();
                Received(this, val);
            }
        }
        /// <summary>
        /// Raised on client reading from the server's data item.
        /// </summary>
        protected virtual string OnRequest(AdvisedValue val)
        {
            string result;
            if (Request != null)
            {
                // Both flags mark that a request handler is running. The finally block clears them
                // even if a handler throws.
                InCallback = true;
                val._InCallback = true;
                try
                {
                    // The flag is cleared before the handler runs, so a handler that sets it again
                    // is re-requested on the next tick or idle pass.
                    val.ForceRerequest = false;
                    Request(this, val);
                    result = val.Data;
                }
                finally
                {
                    InCallback = false;
                    val._InCallback = false;
                }
            }
            else
                return string.Empty;
            return result;
        }
        /// <summary>
        /// Raised when client sends unknown (unhandled) command.
        /// </summary>
        protected virtual void OnUnknownCommand(int cmd)
        {
            if (UnknownCommand != null) UnknownCommand(this, cmd);
        }

        /////////////////////////////////////////////////////////////////////////////
        // Implementation of the native callback method
        /////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Summary description for DDECallBack.
        /// </summary>
        private IntPtr DDECallBack(uint uType, uint uFmt, IntPtr hConv, IntPtr hsz1, IntPtr hsz2, IntPtr hData, uint dwData1, uint dwData2)
        {
            // read the information of the topic and item
            //
            StringBuilder buf = new StringBuilder(256);
            // A zero handle leaves the topic empty. Names longer than the 256-character buffer are
            // cut.
            if (hsz1 != IntPtr.Zero) DDEML.DDE.DdeQueryString(idInst, hsz1, buf, (uint)buf.Capacity, DDEML.DDE.CP_WINUNICODE);
            string topic = buf.ToString();
            //
            buf = new StringBuilder(256);
            if (hsz2 != IntPtr.Zero) DDEML.DDE.DdeQueryString(idInst, hsz2, buf, (uint)buf.Capacity, DDEML.DDE.CP_WINUNICODE);
            string item = buf.ToString();
            //
            //
            AdvisedValue val =  new AdvisedValue(this, topic, item, hsz1, hsz2);
            //
            string key = AdvisedValue.GetKey(val.Topic, val.Item);
            int index = values.IndexOfKey(key);
            if (index > -1) val = values.Values[index];
            //
            // handle the message
            //
            switch (uType)
            {
                case XTYP_ADVDATA:
                case XTYP_POKE:
                    //
                    // the client sends some value
                    // read the value and call the handlers
                    byte[] data = new byte[DDEML.DDE.DdeGetData(hData, null, 0, 0)];
                    DDEML.DDE.DdeGetData(hData, data, (uint)data.Length, 0);
                    OnData(val, data);
                    return (IntPtr)DDEML.DDE.DDE_FACK;

                case XTYP_CONNECT:
                    //
                    // connection request
                    RaiseConnected();
                    // Returning 1 accepts the conversation.
                    return (IntPtr)1;

                case XTYP_DISCONNECT:
                    //
                    // client disconnect request
                    RaiseDisconnected();
                    return (IntPtr)1;

                case XTYP_CONNECT_CONFIRM:
                case XTYP_REGISTER:
                    //
                    // confirmation that a client connected
                    // to our service, or a service registration notice
                    return (IntPtr)1;

                case XTYP_UNREGISTER:
                    //
                    // service unregistration notice
                    return (IntPtr)1;

                case XTYP_ADVSTART:
                    //
                    // hot link (advised */item-name) data request
                    // that was determined in the EXEL HOT LINK syntax
                    //
                    if (uFmt != DDEML.DDE.CF_TEXT) return IntPtr.Zero; //data format is not TEXT
                    // On the first advise of an item, the string handles are kept so they stay
                    // valid after this callback returns. The value is then stored. Later advises
                    // of the same item only raise its counter.
                    if (index < 0)
                    {
                        DDEML.DDE.DdeKeepStringHandle(idInst, hsz1);
                        DDEML.DDE.DdeKeepStringHandle(idInst, hsz2);
                        RaiseAdvised(val);
                    }
                    else
                        val.Counter++;
                    return (IntPtr)DDEML.DDE.DDE_FACK;

                case XTYP_REQUEST:
                case XTYP_ADVREQ:
                    //
                    // data request (advised/item-name) that was
                    // determined in the EXEL with =dde-item-name syntax
                    // 
                    // as a response (using DdeCreateDataHandle()), the
                    // item is filled with the value of the item
                    // 
                    // a XTYP_ADVREQ message is generated for the hot
                    // links after the advised value was posted.
                    if (uFmt != DDEML.DDE.CF_TEXT) return IntPtr.Zero; //data format is not TEXT
                    string dat;
                    // A single-request value and an already stored advise both answer from the
                    // cached Data without calling the Request handlers. Only other requests mark
                    // the value non-constant and query the handlers.
                    if (val.SingleRequest)
                        dat = val.Data;
                    else if (uType == XTYP_ADVREQ && index > -1)
                        dat = val.Data; //Do not request from acct api, data is being pushed; just return the last value.
                    else
                    {
                        val.Constant = false;
                        dat = OnRequest(val);
                    }
                    // The client never receives an empty answer.
                    if (string.IsNullOrEmpty(dat)) dat = "0";
                    // Each char is narrowed to its low byte. For example, U+20AC becomes 0xAC.
                    byte[] b = new byte[dat.Length];
                    for (int i = 0; i < dat.Length; i++)
                        b[i] = (byte) dat[i];
                    return DDEML.DDE.DdeCreateDataHandle(idInst, b, (uint)b.Length, 0, val.HItem, uFmt, 0);

                case XTYP_ADVSTOP:

                    // individual item hot link is terminated (note: not XTYP_ADVREQ, just XTYP_ADVSTOP)
                    //
                    // the client terminates the observation of the item
                    //
                    val.Counter--;
                    if (val.Counter == 0) RaiseUnadvised(val);
                    return (IntPtr)1;

                default:
                    //
                    // unknown command
                    OnUnknownCommand((int)uType);
                    return IntPtr.Zero;
            } //switch
        } //DDECallBack

        //unadvise all the values (on disconnect)
        private void UnadviseAll()
        {
            // The loop runs backwards because RaiseUnadvised removes entries from values.
            for (int i = values.Count - 1; i >= 0; i--)
                RaiseUnadvised(values.Values[i]);
        }

        /// <summary>
        /// Constructor of the <b>DdeConnection</b>.
        /// </summary>
        public DdeConnection()
		{
            // The delegate is kept in a field so the garbage collector does not reclaim it while
            // the native library still calls it.
            _DDECallBack = DDECallBack;

			// This fills idInst, which every later DDEML call needs.
			DDEML.DDE.DdeInitialize( ref idInst, _DDECallBack, 0, 0 );

            //initialize the timer
            this.timer.Tick += new EventHandler(timer_Tick);
            // The Windows Forms timer ticks on the UI thread, so re-requests run on the same
            // thread as the Idle handler.
            timer.Interval = 1000; //ms

            // Application.Idle is static, so this subscription keeps the instance reachable.
            System.Windows.Forms.Application.Idle += new EventHandler(Application_Idle);
		}
        /// <summary>
        /// Start listening on the <see cref="ServiceName"/> connection.
        /// </summary>
        public void StartListen()
        {
            // The listening state is the timer's state. Each start clears all advised values.
            if (!this.Enabled)
            {
                values.Clear();
                IntPtr SN = DDEML.DDE.DdeCreateStringHandle(idInst, ServiceName, DDEML.DDE.CP_WINUNICODE);
                DDEML.DDE.DdeNameService(idInst, SN, System.IntPtr.Zero, DDEML.DDE.DNS_REGISTER);
                this.timer.Start();
            }
        }
        /// <summary>
        /// Stop listening on the <see cref="ServiceName"/> connection.
        /// </summary>
        public void StopListen()
        {
            if (this.Enabled)
            {
                // The timer is stopped first, so Enabled is already false while unregistering.
                this.timer.Stop();
                IntPtr SN = DDEML.DDE.DdeCreateStringHandle(idInst, ServiceName, DDEML.DDE.CP_WINUNICODE);
                DDEML.DDE.DdeNameService(idInst, SN, System.IntPtr.Zero, DDEML.DDE.DNS_UNREGISTER);
            }
        }
        /// <summary>
        /// Restart listening on the <see cref="ServiceName"/> connection.
        /// </summary>
        public void Restart()
        {
            // This only acts while listening. A restart re-registers the service and clears the
            // advised values.
            if (this.Enabled)
            {
                this.StopListen();
                this.StartListen();
            }
        }
        /// <summary>
        /// Rises the internal <see cref="Connected"/> event.
        /// </summary>
        private void RaiseConnected()
        {
            // ClientConnected counts conversations. Connected is raised only for the first one.
            if ( this.ClientConnected == 0 && this.Connected != null)
                this.Connected(this, EventArgs.Empty);
            this.ClientConnected++;
        }
        /// <summary>
        /// Rises the internal <see cref="Disconnected"/> event.
        /// </summary>
        private void RaiseDisconnected()
        {
            // Disconnected is raised only when the last conversation ends.
            this.ClientConnected--;
            if (this.ClientConnected == 0 && this.Disconnected != null)
                this.Disconnected(this, EventArgs.Empty);
        }
        /// <summary>
        /// Rises the internal <see cref="Advised"/> event.
        /// </summary>
        /// <param name="val"></param>
        private void RaiseAdvised(AdvisedValue val)
        {
            // Advised handlers run before the value is stored, so they cannot find it in values
            // yet.
            if (this.Advised != null) this.Advised(this, val);
            // SortedList.Add throws on a duplicate key. This is reached only when the key was not
            // found.
            values.Add(AdvisedValue.GetKey(val.Topic, val.Item), val);
        }
        /// <summary>
        /// Rises the internal <b>Unadvised</b> event.
        /// </summary>
        /// <param name="val"></param>
        private void RaiseUnadvised(AdvisedValue val)
        {
            // The value is removed before Unadvised handlers run.
            values.Remove(val.Key);
            if (this.Unadvised != null) this.Unadvised(this, val);
        }

        // implementation of IDisposable
        //  dispose managed and unmanaged objects
        private void Dispose( bool disposing )
		{
			// This runs both from Dispose and from the finalizer thread. Suppressing finalization
			// after an explicit Dispose keeps DdeUninitialize from running twice.
			DDEML.DDE.DdeUninitialize( idInst );

			if( disposing )
				System.GC.SuppressFinalize( this );
		}
        /// <summary>
        /// Disposes this object and the server's connection.
        /// </summary>
		public virtual void Dispose()
		{
			Dispose( true );
		}
        /// <summary>
        /// Finalizer of the <b>DdeConnection</b>.
        /// </summary>
		~DdeConnection()
		{
			Dispose( false );
		}

        /// <summary>
        /// Enforce check of the advised values.
        /// </summary>
        private void CheckReRequest()
        {
            // Forced values are collected before any request runs, so handlers that change values
            // do not disturb the scan.
            List<AdvisedValue> forced = new List<AdvisedValue>();
            //
            for (int i = values.Count - 1; i >= 0; i--)
            {
                AdvisedValue val = values.Values[i];
                if (val.ForceRerequest) forced.Add(val);
            }
            //
            foreach (AdvisedValue val in forced)
            {
                val.ForceRerequest = false;
                OnRequest(val);
                // Posting the advise makes the library send the advise request, which then returns
                // the Data just refreshed without calling the handlers again.
                val.PostAdvise();
            }
        }
        /// <summary>
        /// Handles the <see cref="System.Windows.Forms.Timer.Tick"/> event of the internal <see cref="timer"/>.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            CheckReRequest();
        }
        /// <summary>
        /// Handles the internal <see cref="System.Windows.Forms.Application.Idle"/> event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Idle(object sender, EventArgs e)
        {
            // Idle fires whether or not the service is listening, unlike the timer.
            if (this.Enabled)
                this.CheckReRequest();
        }

        /// <summary>
        /// Returns the <b>True</b> if listening on the <see cref="ServiceName"/> connection.
        /// </summary>
        public bool Enabled
        {
            get { return timer.Enabled; }
        }
    }
}
