/*
 * Forwards UI activity to a remote activity-monitoring service. Start subscribes to
 * ActivityMonitor's action and dialog events. Each event becomes an ActivityEventData that passes
 * a queue-size cap, a per-session limit and a click throttle before it is queued. The queue hands
 * items to Send. Send builds the service client and fetches the server's parameters the first time
 * a user is logged in, stamps app, session and user details on the event, and posts it. If the
 * service reports monitoring disabled, or any send fails, the listener stops itself.
 */
using System;
using System.Xml.Serialization;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.SIP
{
    public class SIPListener
    {
        /// <summary>
        /// Events arriving while the queue holds this many items are dropped.
        /// </summary>
        private const int QueueCapacity = 100;
        private readonly string _sessionID;
        private readonly ThreadedQueue<SIPServiceClient.ActivityEventData> _queue;

        private string _appVersion;
        private int _eventCounter;
        private DateTime _lastEvent;

        private SIPServiceClient.SIPService _service;
        /// <summary>
        /// Local defaults used until the server parameters replace them in ValidInitialization. The
        /// throttling interval is in milliseconds.
        /// </summary>
        private SIPServiceClient.ActivityMonitorParameters _activityMonitorParameters = new SIPServiceClient.ActivityMonitorParameters
        {
            Anonymous = false,
            ActionThrottlingInterval = 500,
            MaxEventsPerSession = 1000,
            Enabled = true,
        };
        private bool _started;
        private bool _gotParams;

        /// <summary>
        /// Creates a sip listener instance.
        /// </summary>
        public SIPListener()
        {
            _queue = new ThreadedQueue<SIPServiceClient.ActivityEventData>(Send, () => true, "SIPSender") { IsBackground = true };
            // One random ID per listener instance, used as the session ID on every event.
            _sessionID = Guid.NewGuid().ToString();
        }

        public string AppVersion
        {
            get
            {
                // Read once from the entry assembly's version, then cached.
                return _appVersion ?? (_appVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString());
            }
        }

        /// <summary>
        /// Starts listening to activity.
        /// </summary>
        public void Start()
        {
            // The _started flag keeps repeated Start or Stop calls from subscribing twice or
            // unsubscribing twice.
            if (_started) return;
            _started = true;
            ActivityMonitor.NewEvent += ActivityMonitor_NewEvent;
            ActivityMonitor.NewDialog += ActivityMonitor_NewDialog;
            _queue.Start();
        }

        /// <summary>
        /// Stops the listener from listening.
        /// </summary>
        public void Stop()
        {
            if (!_started) return;
            _started = false;
            ActivityMonitor.NewEvent -= ActivityMonitor_NewEvent;
            ActivityMonitor.NewDialog -= ActivityMonitor_NewDialog;
            _queue.SignalStop();
        }

        /// <summary>
        /// Drops the event if the global SIP switch or the monitor is off, or if the session limit
        /// is reached. The counter is never reset, so with the default of 1000, the 1001st event of
        /// a session is dropped. Only clicks are throttled. With a 500 ms interval, a click 300 ms
        /// after the last accepted click is dropped, and one 600 ms after it is kept. _lastEvent
        /// starts at DateTime.MinValue, so the first click always passes. Dialog events still count
        /// toward the limit.
        /// </summary>
        private void Enqueue(SIPServiceClient.ActivityEventData eventData)
        {
            if (!Global.GlobalConfig.SIPEnabled || !_activityMonitorParameters.Enabled ||
                _eventCounter >= _activityMonitorParameters.MaxEventsPerSession) return;
            if (eventData.ActivityType == SIPServiceClient.ActivityType.ActionClicked &&
                (DateTime.UtcNow - _lastEvent).TotalMilliseconds <= _activityMonitorParameters.ActionThrottlingInterval) return;
            _eventCounter++;
            if (eventData.ActivityType == SIPServiceClient.ActivityType.ActionClicked)
                _lastEvent = DateTime.UtcNow;
            _queue.Enqueue(eventData);
        }

        private void ActivityMonitor_NewDialog(DialogRecord obj)
        {
            // Checks the cap before building the event, so no object is made for a full queue.
            if (_queue.Count >= QueueCapacity) return;
            Enqueue(new SIPServiceClient.ActivityEventData
            {
                ActivityType = obj.BasePanel ? SIPServiceClient.ActivityType.PanelOpened : SIPServiceClient.ActivityType.DialogOpened,
                WindowTitle = obj.WindowTitle,
                WindowType = obj.WindowType,
                WindowOwnerTitle = obj.OwnerTitle,
                WindowOwnerType = obj.OwnerType,
                Timestamp = DateTime.UtcNow
            });
        }

        private void ActivityMonitor_NewEvent(ActionRecord obj)
        {
            if (_queue.Count >= QueueCapacity) return;
            Enqueue(new SIPServiceClient.ActivityEventData
            {
                ActivityType = SIPServiceClient.ActivityType.ActionClicked,
                WindowTitle = obj.WindowTitle,
                WindowType = obj.WindowType,
                ActionName = obj.ActionName,
                ActionTitle = obj.ActionTitle,
                ControlType = obj.ControlType,
                PanelType = obj.PanelType,
                Shortcut = obj.Shortcut,
                Timestamp = DateTime.UtcNow
            });
        }

        /// <summary>
        /// Creates the client on first use. It fetches server parameters once, and only after a
        /// user name exists, so events sent before login use the local defaults. The return value
        /// is whether monitoring is enabled.
        /// </summary>
        private bool ValidInitialization()
        {
            if (_service == null)
                _service = new SIPServiceClient.SIPService { Url = UIGlobal.SIPUrl };
            if (!_gotParams && !string.IsNullOrEmpty(Global.LoggedUserName))
            {
                _gotParams = true;
                _activityMonitorParameters = _service.GetActivityMonitorParameters(Global.LoggedUserName);
            }
            return _activityMonitorParameters.Enabled;
        }

        private void Send(SIPServiceClient.ActivityEventData eventData)
        {
            try
            {
                if (ValidInitialization())
                {
                    eventData.AppTitle = Global.Labeling.AppTitle;
                    eventData.AppVersion = AppVersion;
                    eventData.Environment = UIGlobal.TradingEnvironment;
                    eventData.SessionID = _sessionID;
                    // Anonymous mode sends an empty sender instead of the user name.
                    eventData.Sender = _activityMonitorParameters.Anonymous
                                                  ? string.Empty
                                                  : Global.LoggedUserName;
                    _service.PostActivityData(eventData);
                }
                else
                    Stop();
            }
            catch
            {
                Stop();
            }
        }
    }
}
