using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Lists the mail notifications and adds, edits and removes them; each change is reported
    /// through the events so that the scheduler activates or stops the notification.
    /// </summary>
    public class MailNotificationListDialog : DialogBase
    {
        public delegate void NotificationListChanger(MailNotification notification);

        public event NotificationListChanger NotificationAdded;
        public event NotificationListChanger NotificationModified;
        public event NotificationListChanger NotificationRemoved;

        /// <summary>
        /// This dialog never adds or removes entries itself; it raises an event and then reloads
        /// the list.
        /// </summary>
        private readonly List<MailNotification> _list;
        private readonly MailSettings _mailSettings;
        private readonly MailNotificationListView lvNotifications = new MailNotificationListView();
        private readonly Button btnAdd = new Button();
        private readonly Button btnEdit = new Button();
        private readonly Button btnRemove = new Button();
        private readonly Button btnClose = new Button();

        public MailNotificationListDialog(List<MailNotification> list, MailSettings mailSettings)
        {
            _list = list;
            _mailSettings = mailSettings;
            InitializeComponent();
            UpdateDialog();
        }

        /// <summary>
        /// Shows the notifications again (a status or a next run time changed).
        /// </summary>
        public void UpdateDialog()
        {
            // The list view may only be touched on the UI thread. Calls from other threads are
            // posted there without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateDialog));
                return;
            }
            lvNotifications.List.Load(_list);
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            btnEdit.Enabled = btnRemove.Enabled = lvNotifications.SelectedObject != null;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // A new notification starts with filled orders and a 1-minute delay, the lowest value
            // the editor allows.
            MailNotification notification = new MailNotification
            {
                MailNotificationTypes = new List<NotificationType> { NotificationType.FilledOrders },
                ImmediateTimeout = 1
            };
            if (MailNotificationEditor.Execute(this, notification, _mailSettings))
            {
                // Raised only when the editor is confirmed, so a cancelled new notification is
                // dropped.
                NotificationAdded?.Invoke(notification);
                UpdateDialog();
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            MailNotification notification = lvNotifications.SelectedObject;
            // A double-click with no selected row also lands here and does nothing.
            if (notification != null && MailNotificationEditor.Execute(this, notification, _mailSettings))
            {
                NotificationModified?.Invoke(notification);
                UpdateDialog();
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            MailNotification notification = lvNotifications.SelectedObject;
            if (notification != null && MessageDialog.Confirm(this, Resources.Localize("Remove the selected notification?"), Text, true))
            {
                // The handler does the removal; the reload then shows the result.
                NotificationRemoved?.Invoke(notification);
                UpdateDialog();
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            lvNotifications.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvNotifications.Location = new Point(8, 8);
            lvNotifications.Size = new Size(560, 260);
            lvNotifications.FullRowSelect = true;
            lvNotifications.View = View.Details;
            lvNotifications.VirtualMode = true;
            lvNotifications.SelectedIndexChanged += (s, e) => UpdateButtons();
            lvNotifications.DoubleClick += btnEdit_Click;
            Button[] buttons = { btnAdd, btnEdit, btnRemove, btnClose };
            string[] texts = { "Add...", "Edit...", "Remove", "Close" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                buttons[i].Location = new Point(252 + i * 79, 276);
                buttons[i].Size = new Size(75, 23);
                buttons[i].Text = Resources.Localize(texts[i]);
            }
            btnAdd.Click += btnAdd_Click;
            btnEdit.Click += btnEdit_Click;
            btnRemove.Click += btnRemove_Click;
            btnClose.DialogResult = DialogResult.OK;
            CancelButton = btnClose;
            ClientSize = new Size(576, 307);
            Controls.Add(lvNotifications);
            Controls.AddRange(buttons);
            FormBorderStyle = FormBorderStyle.Sizable;
            ShowIcon = false;
            Text = Resources.Localize("Mail Notifications");
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// Edits one mail notification: what it reports, to which mail group, and when (a delay after
    /// a matching event, or on a schedule).
    /// </summary>
    internal class MailNotificationEditor : DialogBase
    {
        private readonly MailNotification _notification;
        private readonly CheckedListBox clbTypes = new CheckedListBox();
        private readonly EmailSelector cbGroup = new EmailSelector();
        private readonly RadioButton rbImmediate = new RadioButton();
        private readonly NumericUpDown numTimeout = new NumericUpDown();
        private readonly RadioButton rbSchedule = new RadioButton();
        private readonly Scheduler scheduler = new Scheduler();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        private MailNotificationEditor(MailNotification notification, MailSettings mailSettings)
        {
            _notification = notification;
            cbGroup.MailSettings = mailSettings;
            InitializeComponent();
            // Lists every NotificationType and checks those the notification has; a null type list
            // shows all of them unchecked.
            foreach (NotificationType type in Enum.GetValues(typeof(NotificationType)))
                clbTypes.Items.Add(type, notification.MailNotificationTypes != null && notification.MailNotificationTypes.Contains(type));
            cbGroup.Text = notification.MailNotificationGroup;
            rbSchedule.Checked = notification.MailSchedule != null;
            rbImmediate.Checked = notification.MailSchedule == null;
            // Clamps into 1..1440 minutes so setting Value cannot throw. The range is set by
            // InitializeComponent, which runs first.
            numTimeout.Value = Math.Max(numTimeout.Minimum, Math.Min(numTimeout.Maximum, notification.ImmediateTimeout));
            if (notification.MailSchedule != null)
                scheduler.SetSchedule(notification.MailSchedule);
        }

        public static bool Execute(IWin32Window owner, MailNotification notification, MailSettings mailSettings)
        {
            using (MailNotificationEditor editor = new MailNotificationEditor(notification, mailSettings))
                return editor.ShowDialog(owner) == DialogResult.OK;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (DialogResult != DialogResult.OK)
                return;
            // Each failed check keeps the dialog open. Nothing is written until both checks pass,
            // so a rejected attempt leaves the notification unchanged.
            if (clbTypes.CheckedItems.Count == 0)
            {
                MessageDialog.Alert(this, Resources.Localize("Choose what the mail reports."));
                e.Cancel = true;
                return;
            }
            if (rbSchedule.Checked && !scheduler.IsValid)
            {
                MessageDialog.Alert(this, Resources.Localize("The schedule is not valid: {0}", scheduler.GetSchedule().GetInvalidPart()));
                e.Cancel = true;
                return;
            }
            var types = new List<NotificationType>();
            foreach (NotificationType type in clbTypes.CheckedItems)
                types.Add(type);
            _notification.MailNotificationTypes = types;
            _notification.MailNotificationGroup = cbGroup.Text;
            // The delay is kept even when a schedule is chosen, so switching back restores it.
            _notification.ImmediateTimeout = (int)numTimeout.Value;
            // A null schedule means the delay mode; the constructor reads it the same way.
            _notification.MailSchedule = rbSchedule.Checked ? scheduler.GetSchedule() : null;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            clbTypes.Location = new Point(8, 8);
            clbTypes.Size = new Size(200, 90);
            clbTypes.CheckOnClick = true;
            Label lbGroup = new Label { Text = Resources.Localize("Mail group:"), Location = new Point(216, 10), AutoSize = true };
            cbGroup.Location = new Point(216, 28);
            cbGroup.Width = 130;
            rbImmediate.Text = Resources.Localize("After an event, in minutes:");
            rbImmediate.Location = new Point(8, 106);
            rbImmediate.AutoSize = true;
            numTimeout.Minimum = 1;
            numTimeout.Maximum = 1440;
            numTimeout.Location = new Point(216, 104);
            numTimeout.Width = 60;
            rbSchedule.Text = Resources.Localize("On a schedule");
            rbSchedule.Location = new Point(8, 132);
            rbSchedule.AutoSize = true;
            scheduler.Location = new Point(8, 156);
            scheduler.ShowStopTime = false;
            btnOK.Text = Resources.Localize("OK");
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(192, 320);
            btnCancel.Text = Resources.Localize("Cancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(272, 320);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(354, 352);
            Controls.AddRange(new Control[] { clbTypes, lbGroup, cbGroup, rbImmediate, numTimeout, rbSchedule, scheduler, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = false;
            Text = Resources.Localize("Mail Notification");
            ResumeLayout(false);
        }
    }
}
