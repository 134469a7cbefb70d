using System.Collections.Generic;
using System.IO;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// The mail notifications, kept in MailNotifications.xml in the user's application data
    /// folder. Save writes the list Load handed out, with the changes made to it since.
    /// </summary>
    [XmlSerializable]
    public class MailNotificationScheduleStorage
    {
        [XmlSerializable]
        public List<MailNotification> Items = new List<MailNotification>();

        private static MailNotificationScheduleStorage _loaded;

        public static string FileName
        {
            get { return FolderInfo.AppDataFolder + "MailNotifications.xml"; }
        }

        public static List<MailNotification> Load()
        {
            _loaded = new MailNotificationScheduleStorage();
            if (File.Exists(FileName))
                using (var reader = new StreamReader(FileName))
                    _loaded = TORLAFEN.UI.Storage.Serializer.Deserialize<MailNotificationScheduleStorage>(reader);
            return _loaded.Items;
        }

        public static void Save()
        {
            if (_loaded == null)
                return;
            string folder = Path.GetDirectoryName(FileName);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            using (var writer = new StreamWriter(FileName))
                TORLAFEN.UI.Storage.Serializer.Serialize(writer, _loaded);
        }
    }
}
