/*
 * Finds settings files left by other installs on this computer and copies a chosen one over this
 * install's settings file. FindConfigurations gathers the candidates from two places, the
 * versioned configuration folder and the sibling folders of this install's storage folder, and
 * sorts them newest first by last write time. ShowImportLayouts lets the user pick one and
 * ImportLegacyLayouts takes the newest; both hand the file to Import. Import copies the file into
 * place and reloads only when given a callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.API.UI;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.Trader
{
    /// <summary>
    /// Takes the settings and workspaces of the program's other versions on this computer: the
    /// copies each version saved in the Configuration folder, and the settings files of the other
    /// application types beside this one.
    /// </summary>
    internal static class ImportLayouts
    {
        /// <summary>
        /// The other versions' settings files, newest first.
        /// </summary>
        public static List<string> FindConfigurations()
        {
            var files = new List<string>();
            Config config = Config.Instance;
            // This version's own copy is excluded by a case-insensitive full-path comparison, so
            // it is never offered as a source.
            if (Directory.Exists(config.VersionedConfigFolder))
                files.AddRange(Directory.GetFiles(config.VersionedConfigFolder, "*.xml")
                    .Where(f => !string.Equals(Path.GetFullPath(f), Path.GetFullPath(config.VersionedConfigFile), StringComparison.OrdinalIgnoreCase)));

            string own = Path.GetDirectoryName(Path.GetFullPath(config.StorageFilename));
            // GetParent returns null when the storage folder is a drive root, and then no sibling
            // folders are searched.
            DirectoryInfo parent = Directory.GetParent(own);
            if (parent != null && parent.Exists)
                foreach (DirectoryInfo other in parent.GetDirectories())
                {
                    // Trailing separators are trimmed so that the same folder written with and
                    // without one still counts as this install's own.
                    if (string.Equals(other.FullName.TrimEnd(Path.DirectorySeparatorChar), own.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                        continue;
                    // A sibling only counts when it holds a file with exactly the same name as
                    // this install's storage file.
                    string file = Path.Combine(other.FullName, Path.GetFileName(config.StorageFilename));
                    if (File.Exists(file))
                        files.Add(file);
                }

            return files.OrderByDescending(File.GetLastWriteTimeUtc).ToList();
        }

        public static bool IsNeedShowImportLayouts()
        {
            // Rescans the disk on every call, since it runs the full search.
            return FindConfigurations().Count > 0;
        }

        /// <summary>
        /// Lets the user pick another version's settings; the pick replaces this version's
        /// settings file and is loaded at once.
        /// </summary>
        public static void ShowImportLayouts(System.Action loadConfiguration)
        {
            List<string> files = FindConfigurations();
            if (files.Count == 0)
            {
                MessageDialog.AlertLocalized(UIGlobal.MainForm, "No configuration of another version was found.");
                return;
            }

            using (var dialog = new Form())
            {
                dialog.Text = Resources.Localize("Import Configuration from Other Versions");
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.MinimizeBox = dialog.MaximizeBox = dialog.ShowInTaskbar = false;
                dialog.ClientSize = new System.Drawing.Size(520, 240);
                var list = new ListBox { Name = "lbConfigurations", Dock = DockStyle.Fill, HorizontalScrollbar = true };
                list.Items.AddRange(files.ToArray());
                // The count check above ensures index 0 exists, and the sort makes it the newest
                // file.
                list.SelectedIndex = 0;
                var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
                var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
                var ok = new Button { Name = "btnImport", Text = Resources.Localize("Import"), DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                dialog.Controls.Add(list);
                dialog.Controls.Add(buttons);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;

                // AcceptButton and CancelButton map Enter to Import and Escape to Cancel.
                if (dialog.ShowDialog(UIGlobal.MainForm) != DialogResult.OK || list.SelectedItem == null)
                    return;

                Import((string)list.SelectedItem, loadConfiguration);
            }
        }

        /// <summary>
        /// On the first start of this version, takes the newest settings of another version when
        /// this version has none of its own yet; ask shows the choice instead.
        /// </summary>
        public static void ImportLegacyLayouts(System.Action loadConfiguration, bool ask)
        {
            // An existing storage file stops the import before anything else is checked, so ask
            // has no effect in that case.
            if (File.Exists(Config.Instance.StorageFilename))
                return;
            if (ask)
            {
                ShowImportLayouts(loadConfiguration);
                return;
            }
            List<string> files = FindConfigurations();
            if (files.Count > 0)
                Import(files[0], loadConfiguration);
        }

        private static void Import(string file, System.Action loadConfiguration)
        {
            try
            {
                string target = Config.Instance.StorageFilename;
                // Creates the target folder first, because File.Copy fails when the folder is
                // missing.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));
                // Overwrite is true, so any settings file already there is replaced.
                File.Copy(file, target, true);
                // With a null callback the file is only written to disk, and loading it is left to
                // the caller.
                if (loadConfiguration != null)
                {
                    loadConfiguration();
                    ViewManager.Manager.ShowAllWindows();
                }
            }
            catch (Exception ex)
            {
                // A failure while creating, copying or reloading is shown as an alert. A file
                // copied before a failed reload stays in place.
                MessageDialog.AlertLocalized(UIGlobal.MainForm, "Import failed with error: {0}", ex.Message);
            }
        }
    }
}
