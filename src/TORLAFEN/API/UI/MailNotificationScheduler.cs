/*
 * Keeps one process-wide list of mail notifications loaded from storage. Each notification in it
 * is activated with the shared mail settings, and the scheduler subscribes to its status changes.
 * ShowEditorDialog depends on InitializeMailScheduler having created the instance first. The
 * editor dialog works on the same list, and its add, modify and remove events keep activation and
 * subscriptions in step; storage is saved after the dialog closes. Status changes refresh the
 * dialog only while it is open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TORLAFEN.API;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    public class MailNotificationScheduler
    {
        private MailSettings m_mailSettings;
        private static MailNotificationScheduler m_instance;
        private List<MailNotification> m_list;

        private MailNotificationListDialog editorDialog;

        private MailNotificationScheduler(MailSettings mailSettings)
        {
            m_mailSettings = mailSettings;
        }

        public static void InitializeMailScheduler(MailSettings mailSettings)
        {
            // Only the first call creates the instance, so later calls keep the first settings but
            // still reload the list.
            if (m_instance == null)
                m_instance = new MailNotificationScheduler(mailSettings);

            m_instance.LoadSchedules();
        }

        public static void ShowEditorDialog()
        {
            m_instance.ShowEditor();
        }

        private void ShowEditor()
        {
            editorDialog = new MailNotificationListDialog(m_list, m_mailSettings);
            editorDialog.NotificationAdded += new MailNotificationListDialog.NotificationListChanger(editorDialog_NotificationAdded);
            editorDialog.NotificationModified += new MailNotificationListDialog.NotificationListChanger(editorDialog_NotificationModified);
            editorDialog.NotificationRemoved += new MailNotificationListDialog.NotificationListChanger(editorDialog_NotificationRemoved);
            // Save runs only when ShowDialog returns without throwing. The finally block always
            // unhooks the handlers and clears editorDialog, and the null field is what stops
            // notification_MailSent from updating a closed dialog.
            try
            {
                editorDialog.ShowDialog();
                MailNotificationScheduleStorage.Save();
            }
            finally
            {
                editorDialog.NotificationAdded -= new MailNotificationListDialog.NotificationListChanger(editorDialog_NotificationAdded);
                editorDialog.NotificationModified -= new MailNotificationListDialog.NotificationListChanger(editorDialog_NotificationModified);
                editorDialog.NotificationRemoved -= new MailNotificationListDialog.NotificationListChanger(editorDialog_NotificationRemoved);
                editorDialog = null;
            }
        }

        private void editorDialog_NotificationRemoved(MailNotification notification)
        {
            // The notification is deactivated and unsubscribed before it leaves the list, so it no
            // longer raises status changes that refresh the dialog.
            notification.Deactivate();
            notification.MailStatusChanged -= new EventHandler(notification_MailSent);
            m_list.Remove(notification);
        }

        private void editorDialog_NotificationModified(MailNotification notification)
        {
            // Only Activate is repeated with the shared settings; the MailStatusChanged
            // subscription made on add or load is left in place.
            notification.Activate(m_mailSettings);
        }

        private void editorDialog_NotificationAdded(MailNotification notification)
        {
            m_list.Add(notification);
            notification.Activate(m_mailSettings);
            notification.MailStatusChanged += new EventHandler(notification_MailSent);
        }

        private void notification_MailSent(object sender, EventArgs e)
        {
            if (editorDialog != null)
                editorDialog.UpdateDialog();
        }

        
        private void LoadSchedules()
        {
            // On a reload the previously loaded notifications are deactivated and unhooked first,
            // so they do not keep running or refreshing the dialog next to the new list.
            if (m_list != null)
            {
                foreach (MailNotification old in m_list)
                {
                    old.Deactivate();
                    old.MailStatusChanged -= new EventHandler(notification_MailSent);
                }
            }
            m_list = MailNotificationScheduleStorage.Load();
            foreach (MailNotification notification in m_list)
            {
                notification.Activate(m_mailSettings);
                notification.MailStatusChanged += new EventHandler(notification_MailSent);
            }
        }
    }
}
