/*
 * Sends e-mail notifications either on a timetable or shortly after trading events, and reports
 * progress through a status string. Activate picks one mode. If a Schedule is set it uses
 * ScheduleNotificationSubscription, otherwise ImmediateNotificationSubscription. Both modes keep a
 * WinForms timer whose Tag holds the owning MailNotification, and both call back into SendMail.
 * Immediate subscriptions register with one static ImmediateNotificationSubscriber, which listens
 * to the global order and balance events and passes a NotificationType to every registered
 * subscription. SendMail builds the text, skips it if it matches the last text sent, and otherwise
 * sends asynchronously, updating LastMailStatus and raising MailStatusChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using TORLAFEN.API;
using Timer = System.Windows.Forms.Timer;
using TORLAFEN.UI;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
    [XmlSerializable]
    public class MailNotification:IComparable<MailNotification>
    {
        private Schedule m_mailSchedule = null;
        /// <summary>
        /// Read as minutes: ImmediateNotificationSubscription multiplies it by 60000 to get the
        /// timer interval, so 5 gives 300000 ms.
        /// </summary>
        private int m_immediateTimeout = int.MinValue;
        private List<NotificationType> m_mailNotificationTypes;

        public Schedule MailSchedule
        {
            get { return m_mailSchedule; }
            set { m_mailSchedule = value; }
        }

        public int ImmediateTimeout
        {
            get { return m_immediateTimeout; }
            set { m_immediateTimeout = value; }
        }

        public List<NotificationType> MailNotificationTypes
        {
            get { return m_mailNotificationTypes; }
            set { m_mailNotificationTypes = value; }
        }

        private string m_mailNotificationGroup = string.Empty;

        public string MailNotificationGroup
        {
            get { return m_mailNotificationGroup; }
            set { m_mailNotificationGroup = value; }
        }

        private bool m_isScheduleActivated = false;
        private bool m_isImmediateActivated = false;
        private ImmediateNotificationSubscription immediateSubscription = null;
        private ScheduleNotificationSubscription scheduleSubscription = null;
        private TORLAFEN.UI.MailSettings m_mailSettings = null;

        /// <summary>
        /// Settings are stored first, because SendSMTP reads them later. Deactivate then removes
        /// any earlier subscription, so calling this again never leaves two running. A set schedule
        /// always wins over immediate mode.
        /// </summary>
        public void Activate(TORLAFEN.UI.MailSettings mailSettings)
        {
            m_mailSettings = mailSettings;

            Deactivate();
            if (m_mailSchedule != null)
            {
                ActivateSchedule();
            }
            else
            {
                ActivateImmediate();
            }
        }

        public void Deactivate()
        {
            DeactivateSchedule();
            DeactivateImmediate();
        }

        private void ActivateSchedule()
        {
            SubscribeSchedule();
            m_isScheduleActivated = true;
        }

        private void ActivateImmediate()
        {
            SubscribeImmediate();
            m_isImmediateActivated = true;
        }

        private void DeactivateSchedule()
        {
            // The flag guards UnsubscribeSchedule, which would otherwise call Unsubscribe on a
            // null subscription when nothing was activated.
            if (!m_isScheduleActivated)
                return;
            UnsubscribeSchedule();
            m_isScheduleActivated = false;
        }

        private void DeactivateImmediate()
        {
            if (!m_isImmediateActivated)
                return;
            UnsubscribeImmediate();
            m_isImmediateActivated = false;
        }

        private void SubscribeImmediate()
        {
            immediateSubscription = new ImmediateNotificationSubscription(this, MailNotificationTypes, m_immediateTimeout, SendMail);
            immediateSubscription.Subscribe();
        }

        private void UnsubscribeImmediate()
        {
            immediateSubscription.Unsubscribe();
            immediateSubscription = null;
        }

        private void SubscribeSchedule()
        {
            scheduleSubscription = new ScheduleNotificationSubscription(this, MailSchedule, SendMail);
            scheduleSubscription.Subscribe();
        }

        private void UnsubscribeSchedule()
        {
            scheduleSubscription.Unsubscribe();
            scheduleSubscription = null;
        }

        private string m_lastMailStatus = string.Empty;
        public string LastMailStatus
        {
            get { return m_lastMailStatus; }
            set { m_lastMailStatus = value; OnMailStatusChanged(); }
        }

        public event EventHandler MailStatusChanged;

        private string m_lastSentText = string.Empty;

        /// <summary>
        /// Has the EventHandler signature so both subscription types can call it. Identical text is
        /// not resent. The text is recorded before sending, so a failed send still blocks a retry
        /// of the same text.
        /// </summary>
        private void SendMail(object sender, EventArgs e)
        {
            string mailText = Singleton<NotifyMailText>.Instance.CreateMailText(this);
            if (mailText == m_lastSentText)
            {
                LastMailStatus = Resources.Localize("Not sent");
                return;
            }
            m_lastSentText = mailText;
            if (this.SendSMTP(mailText))
            {
                // With Async set, success here only means sending began; mailer_SendCompleted
                // later replaces this status with the final outcome.
                LastMailStatus = Resources.Localize("Sending... ({0})", DateTime.Now.ToLongTimeString());
            }
            else
            {
                LastMailStatus = Resources.Localize("Sending failed ({0})", DateTime.Now.ToLongTimeString());
            }
        }

        [XmlIgnore]
        public TORLAFEN.UI.MailSettings MailSettings
        {
            get { return m_mailSettings; }
            set { m_mailSettings = value; }
        }

        /// <summary>
        /// Any exception from Mailer.Send is turned into false, so SendMail reports it as a failed
        /// send.
        /// </summary>
        private bool SendSMTP(string mailText)
        {
            Mailer mailer = new Mailer();
            mailer.Async = true;
            mailer.SendCompleted += new System.Net.Mail.SendCompletedEventHandler(mailer_SendCompleted);
            string mailSubj = Global.Labeling.AppTitle + " mail notification";
            try
            {
                return mailer.Send(m_mailSettings, mailSubj, mailText, MailNotificationGroup);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs when the asynchronous send finishes; a null Error means success, otherwise the
        /// error is put into the status text.
        /// </summary>
        private void mailer_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                LastMailStatus = Resources.Localize("Sent successful ({0})", DateTime.Now.ToLongTimeString());
            }
            else
            {
                LastMailStatus = Resources.Localize("Send failed ({0}). Error: {1}", DateTime.Now.ToLongTimeString(), e.Error);
            }
        }

        private void OnMailStatusChanged()
        {
            // Raised with null EventArgs, so handlers must not rely on e.
            if (MailStatusChanged != null)
                MailStatusChanged(this, null);
        }

        #region IComparable<MailNotification> Members

        public int CompareTo(MailNotification other)
        {
            return this.MailNotificationGroup.CompareTo(other.MailNotificationGroup);
        }

        #endregion

        /// <summary>
        /// Joins the types with ", " and then removes the trailing separator, so A and B become "A,
        /// B, " and then "A, B". An empty list removes nothing.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (NotificationType notifType in MailNotificationTypes)
            {
                sb.Append(notifType.ToString()).Append(", ");
            }
            if (sb.Length >= 2)
                sb.Remove(sb.Length - 2, 2);

            string scheduleString = MailSchedule == null ?
                  Resources.Localize("Immediate (Timeout: {0} min.)", ImmediateTimeout)
                : MailSchedule.ToString();

            return Resources.Localize("Subscription types : {0}; Schedule : {1}", sb, scheduleString);
        }
    }

    /// <summary>
    /// Delivers mail at the schedule's fire times with a one-shot timer that is re-armed after each
    /// tick.
    /// </summary>
    public class ScheduleNotificationSubscription
    {
        private Schedule m_schedule;

        private Timer m_timer = new Timer();
        private EventHandler m_draftSender;

        public ScheduleNotificationSubscription(MailNotification subscriber, Schedule schedule, EventHandler draftSender)
        {
            m_schedule = schedule;
            m_draftSender = draftSender;
            m_timer.Tick += new EventHandler(m_timer_Tick);
            m_timer.Tag = subscriber;
        }

        public void Subscribe()
        {
            // Computes the milliseconds until the next fire time; a time 90 seconds ahead gives
            // 90000. If the time is now or past, no timer starts and nothing re-arms it.
            if ((int)(m_schedule.GetNextFireTime() - DateTime.Now).TotalMilliseconds > 0)
            {
                m_timer.Interval = (int)(m_schedule.GetNextFireTime() - DateTime.Now).TotalMilliseconds;
                m_timer.Start();
            }
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before sending so it cannot tick again during the send.
            // Subscribe then computes the following fire time.
            m_timer.Stop();
            m_draftSender(m_timer.Tag, null);
            Subscribe();
        }

        public void Unsubscribe()
        {
            // Only stops the timer; the Tick handler stays attached, and MailNotification discards
            // this object afterwards.
            m_timer.Stop();
        }
    }

    /// <summary>
    /// Maps global client events to notification types: account summary and balance changes to PnL,
    /// fills to FilledOrders, and confirmations to WorkingOrders. The handlers are attached in the
    /// constructor.
    /// </summary>
    public class ImmediateNotificationSubscriber
    {
        public ImmediateNotificationSubscriber()
        {
            TORLAFENClient.Global.OnOrderConfirmed += new OnOrderConfirmedEvent(Global_OnOrderConfirmed);
            TORLAFENClient.Global.OnOrderFilled += new OnOrderFilledEvent(Global_OnOrderFilled);
            TORLAFENClient.Global.OnAccountSummaryChanged += new OnAccountSummaryChangedEvent(Global_OnBalanceChanged);
            TORLAFENClient.Global.OnBalanceChanged += new OnBalanceChangedEvent(Global_OnBalanceChanged);
        }

        private void Global_OnBalanceChanged(Account Account, Currency Currency)
        {
            FireForType(NotificationType.PnL);
        }

        private void Global_OnOrderFilled(Order Order, Fill Fill)
        {
            FireForType(NotificationType.FilledOrders);
        }

        private void Global_OnOrderConfirmed(Order Order, int OldOrderID)
        {
            FireForType(NotificationType.WorkingOrders);
        }

        private void FireForType(NotificationType notificationType)
        {
            foreach (ImmediateNotificationSubscription subscription in m_subscriptions)
            {
                subscription.FireForType(notificationType);
            }
        }

        /// <summary>
        /// Subscribe does not check for duplicates, and Remove removes only the first matching
        /// entry.
        /// </summary>
        List<ImmediateNotificationSubscription> m_subscriptions = new List<ImmediateNotificationSubscription>();

        public void Subscribe(ImmediateNotificationSubscription subscription)
        {
            m_subscriptions.Add(subscription);
        }

        public void Unsubscribe(ImmediateNotificationSubscription subscription)
        {
            m_subscriptions.Remove(subscription);
        }
    }

    public class ImmediateNotificationSubscription
    {
        /// <summary>
        /// Shared by all immediate subscriptions; created on first use of this class, which is when
        /// the global event handlers get attached.
        /// </summary>
        static readonly ImmediateNotificationSubscriber ImmediateSubscriber = new ImmediateNotificationSubscriber();

        private EventHandler m_draftSender;
        private List<NotificationType> m_notificationTypes;
        private bool m_timeoutActivated = false;
        private int m_timeOut = int.MinValue;

        Timer m_timer = new Timer();

        public ImmediateNotificationSubscription(MailNotification subscriber, List<NotificationType> notificationTypes, int timeOut, EventHandler draftSender)
        {
            m_notificationTypes = notificationTypes;
            m_timeOut = timeOut;
            m_draftSender = draftSender;
            m_timer.Tick += new EventHandler(m_timer_Tick);
            m_timer.Tag = subscriber;
        }

        public void Subscribe()
        {
            ImmediateSubscriber.Subscribe(this);
        }

        public void Unsubscribe()
        {
            // Stopping the timer and clearing the flag drops any pending delayed mail.
            ImmediateSubscriber.Unsubscribe(this);
            m_timer.Stop();
            m_timeoutActivated = false;
        }

        /// <summary>
        /// Ignores types not in the list. While a delay is pending, further events are also
        /// ignored, so a burst of events yields one mail m_timeOut minutes after the first one; a
        /// timeout of 2 gives 120000 ms.
        /// </summary>
        public void FireForType(NotificationType notifType)
        {
            if (!m_notificationTypes.Contains(notifType))
                return;
            if (m_timeoutActivated)
                return;
            m_timeoutActivated = true;
            m_timer.Interval = m_timeOut * 1000 * 60;
            m_timer.Start();
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            // The flag is cleared before sending, so the next matching event starts a fresh delay.
            m_timer.Stop();
            m_timeoutActivated = false;
            m_draftSender(m_timer.Tag, null);
        }
    }    
}
