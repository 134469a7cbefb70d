using System.Collections.Generic;
using System.IO;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// The scheduled tasks of the task manager, kept in Tasks.xml in the user's application data
    /// folder.
    /// </summary>
    [XmlSerializable]
    public class TasksStorage
    {
        [XmlSerializable]
        public List<Task> Items = new List<Task>();

        public static string FileName
        {
            get { return FolderInfo.AppDataFolder + "Tasks.xml"; }
        }

        /// <summary>
        /// The saved tasks; none when nothing was saved yet.
        /// </summary>
        public static TasksStorage Load()
        {
            if (!File.Exists(FileName))
                return new TasksStorage();
            using (var reader = new StreamReader(FileName))
                return TORLAFEN.UI.Storage.Serializer.Deserialize<TasksStorage>(reader);
        }

        public static void Save(TasksStorage storage)
        {
            string folder = Path.GetDirectoryName(FileName);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            using (var writer = new StreamWriter(FileName))
                TORLAFEN.UI.Storage.Serializer.Serialize(writer, storage);
        }
    }
}
