/*
 * Implements a loss rule: a filter condition on TotalBalance, an action and alert settings. Check
 * evaluates the condition. StepOccurrence, IsTriggered and Reset track how many times the alert
 * has fired against the AlertOccurrences limit. DoAlert shows a dialog, plays a sound or queues
 * email, depending on DailyLossAlert's flags. Email is batched so that sends come at least ten
 * minutes apart, using a timer when a send would come too soon.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net.Mail;
using TORLAFEN.UI.View;
using TORLAFEN.UI;
using System.ComponentModel;

namespace TORLAFEN.API.UI.DailyLossLimit
{
    [XmlSerializable]
    public class DailyLossAlert : ICloneable
    {
        private readonly int EmailInterval = (int)TimeSpan.FromMinutes(10).TotalMilliseconds;
        private DateTime _lastMailTime = DateTime.MinValue;
        private StringBuilder _messageAccumulator = new StringBuilder();
        private bool _enabled = true;
        private bool _enabledSound;
        private bool _enabledEmail;
        private bool _enabledAlert = true;
        private string _soundPath = string.Empty;
        private string _email = string.Empty;
        private int _alertOccurrences = 1;
        /// <summary>
        /// Indexed as [sound, email, dialog]. For example, email and dialog without sound is
        /// [0,1,1], "Yes(E-mail,Dialog)".
        /// </summary>
        private readonly string[, ,] _stringViewTable = new [,,]
                                                           {
                                                               { { "No", "Yes(Dialog)" },
                                                                 { "Yes(E-mail)", "Yes(E-mail,Dialog)" }},
                                                               { { "Yes(Sound)", "Yes(Sound,Dialog)" },
                                                                 { "Yes(Sound,E-mail)", "Yes(Sound,E-mail,Dialog)" }}
                                                           };

        public bool Enabled
        {
            get
            { return _enabled; }
            set
            { _enabled = value; }
        }

        public bool EnabledSound
        {
            get
            { return _enabledSound; }
            set
            { _enabledSound = value; }
        }

        public bool EnabledEmail
        {
            get
            { return _enabledEmail; }
            set
            { _enabledEmail = value; }
        }

        public bool EnabledAlert
        {
            get
            { return _enabledAlert; }
            set
            { _enabledAlert = value; }
        }

        public string Email
        {
            get
            { return _email; }
            set
            { _email = value; }
        }

        public string SoundPath
        {
            get
            { return _soundPath; }
            set
            { _soundPath = value; }
        }

        public int AlertOccurrences
        {
            get
            { return _alertOccurrences; }
            set
            { _alertOccurrences = value; }
        }

        public override string ToString()
        {
            // A disabled alert reads "No" whatever its other flags are.
            if (!Enabled)
                return "No";
            return _stringViewTable[Convert.ToInt32(EnabledSound), Convert.ToInt32(EnabledEmail), Convert.ToInt32(EnabledAlert)];
        }

        #region ICloneable Members

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }

    [XmlSerializable]
    public class DailyLossRule : ICloneable
    {
        /// <summary>
        /// Ten minutes is 600000 ms, the minimum gap between emails.
        /// </summary>
        private readonly int EmailInterval = (int)TimeSpan.FromMinutes(10).TotalMilliseconds;
        private DateTime _lastMailTime = DateTime.MinValue;
        private StringBuilder _messageAccumulator = new StringBuilder();
        /// <summary>
        /// While this is non-null, a delayed send is pending and new messages only accumulate.
        /// </summary>
        private Timer emailTimer;
        private DailyLossAlert _alert = new DailyLossAlert();
        private FilterDescription<TotalBalance> _condition = new FilterDescription<TotalBalance>();
        private DailyLossAction _action;

        /// <summary>
        /// Compared with Alert.AlertOccurrences by IsTriggered.
        /// </summary>
        private int _occurrencesCount;
        private bool _lastCheckResult;
        private bool _enabled = true;

        public bool Enabled
        {
            get
            { return _enabled; }
            set
            { _enabled = value; }
        }

        public FilterDescription<TotalBalance> Condition
        {
            get
            { return _condition; }
            set
            { _condition = value; }
        }

        public DailyLossAction Action
        {
            get
            { return _action; }
            set
            { _action = value; }
        }

        public DailyLossAlert Alert
        {
            get
            { return _alert; }
            set
            { _alert = value; }
        }

        public bool GetLastCheckResult()
        {
            return _lastCheckResult;
        }

        /// <summary>
        /// A disabled rule returns false and leaves _lastCheckResult unchanged. The filter is
        /// rebuilt from Condition on every call.
        /// </summary>
        public bool Check(TotalBalance balance)
        {
            if (!Enabled)
                return false;
            _lastCheckResult = Condition.CreateFilter().Test(balance);
            return _lastCheckResult;
        }

        #region ICloneable Members

        public object Clone()
        {
            // Condition and Alert are cloned so that editing the copy does not change the
            // original. The copy also gets its own accumulator and no timer, so it shares no
            // pending email. The occurrence count and last result are copied as they are.
            DailyLossRule rule = MemberwiseClone() as DailyLossRule;
            rule.Condition = Condition.Clone();
            rule.Alert = Alert.Clone() as DailyLossAlert;
            rule._messageAccumulator = new StringBuilder();
            rule.emailTimer = null;
            return rule;
        }

        #endregion

        internal bool IsTriggered()
        {
            // This needs an exact match. For example, with AlertOccurrences 3 it is true only
            // after exactly three StepOccurrence calls, unless the suppress choice sets the count
            // directly.
            return _occurrencesCount == Alert.AlertOccurrences;
        }

        internal void Reset()
        {
            _occurrencesCount = 0;
            _lastCheckResult = false;
        }

        internal void StepOccurrence()
        {
            _occurrencesCount++;
        }

        internal void DoAlert(Form owner, string message)
        {
            if (!Alert.Enabled)
                return;

            if (Alert.EnabledAlert)
            {
                // Example: with AlertOccurrences 3 and a count of 1, the dialog offers "Suppress
                // additional alerts (2 left)". Choosing it sets the count to the limit, so
                // IsTriggered becomes true.
                if (IsTriggered())
                    MessageDialog.AlertModeless(owner, message);
                else
                    MessageDialog.AlertModeless(owner, message, delegate() { _occurrencesCount = Alert.AlertOccurrences; },
                        Resources.Localize("Suppress additional alerts ({0} left)", (Alert.AlertOccurrences - _occurrencesCount)));
            }
            if (Alert.EnabledSound)
                Sound.Play(Alert.SoundPath);
            if (Alert.EnabledEmail)
            {
                _messageAccumulator.AppendLine(message);
                if (emailTimer == null)
                {
                    // If the last mail went out within the interval, a full ten-minute timer
                    // starts. For example, a mail sent 4 minutes ago means the next one goes out
                    // about 14 minutes after it. Messages that arrive meanwhile go into the same
                    // email.
                    if ((DateTime.Now - _lastMailTime).TotalMilliseconds <= EmailInterval)
                    {
                        emailTimer = new Timer();
                        emailTimer.Interval = EmailInterval;
                        emailTimer.Tick += new EventHandler(timer_Tick);
                        emailTimer.Start();
                    }
                    else
                        this.SendMail();
                }
            }
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // The timer is detached and cleared so the next DoAlert can either send at once or
            // schedule again.
            emailTimer.Tick -= new EventHandler(timer_Tick);
            emailTimer.Dispose();
            emailTimer = null;
            SendMail();
        }

        private void SendMail()
        {
            Mailer mailer = new Mailer();
            if (TORLAFEN.API.TORLAFENClient.Global.CompleteConnected)
                mailer.SourceName = Global.LoggedUserName;
            // With no address, nothing is sent, but _lastMailTime is still updated and the
            // accumulated text is kept.
            if (!string.IsNullOrEmpty(Alert.Email))
            {
                string subject = Global.Labeling.AppTitle + ". Risk Monitor Message";
                // Adds a footer with the current time and the application title to the batched
                // text.
                _messageAccumulator.AppendFormat(
                    string.Format("\n\n{0}\nThis email was generated automatically by {1}", DateTime.Now, Global.Labeling.AppTitle));
                mailer.Async = true;
                mailer.SendCompleted += new System.Net.Mail.SendCompletedEventHandler(mailer_SendCompleted);
                try
                {
                    mailer.Send(DailyLossManager.Instance.MailSettings, subject, _messageAccumulator.ToString(), Alert.Email);

                    // The text is cleared only when Send returns without throwing. A synchronous
                    // failure keeps it for the next attempt.
                    _messageAccumulator.Remove(0, _messageAccumulator.Length);
                }
                catch
                {
                    EmailError();
                }
            }
            _lastMailTime = DateTime.Now;
        }

        private void EmailError()
        {
            // Turns off mail sending in the shared settings and tells the user.
            DailyLossManager.Instance.MailSettings.SendMail = false;
            MessageDialog.AlertLocalized(OwnerStyle.Owner,
                "Cannot send emails. Please check Mail Settings"
            );
        }

        void mailer_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Errors from the asynchronous send take the same path as synchronous ones.
            if (e.Error != null) EmailError();
        }
    }
}
