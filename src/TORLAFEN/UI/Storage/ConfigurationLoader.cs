/*
 * Loads the user configuration into the settings' storage by trying candidate files in order and
 * stopping at the first that loads: the primary file, the secondary file, then, if asked, every
 * saved XML in the versioned folder from the highest name down. A primary or secondary file that
 * fails to load is renamed to .bak, or the user is told it cannot be accessed. A saved copy that
 * fails is deleted. If nothing loads, the embedded default resource is loaded, and in every case
 * saved copies that sort above the current versioned file are then removed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TORLAFEN.UI.Storage
{
    public class ConfigurationLoader
    {
        /// <summary>
        /// Supplies the storage to load into, the name of the default resource and the versioned
        /// folder and file names.
        /// </summary>
        private readonly ConfigurationLoaderSetting _settings;

        public ConfigurationLoader(ConfigurationLoaderSetting settings)
        {
            _settings = settings;
        }

        public void Load(string primaryFile, string secondaryFile, bool trySavedConfigurations)
        {
            string[] configurationList = GenerateLoadList(primaryFile, secondaryFile, trySavedConfigurations);
            string loadedFile = null;
            foreach (var file in configurationList)
            {
                try
                {
                    // No resource name and orDefault false make a bad file throw instead of
                    // falling back to defaults, so the catch below sees every failure.
                    _settings.Storage.Load(file, null, null, false);
                    loadedFile = file;
                }
                catch
                {
                    if (file == primaryFile || file == secondaryFile)
                    {
                        string msg = Resources.Localize("Warning! User configuration file is corrupted.");
                        string head = Resources.Localize("Configuration load failed");
                        // Any older .bak is deleted first because File.Move fails when the target
                        // already exists.
                        string newName = file + ".bak";
                        try
                        {
                            if (File.Exists(newName))
                                File.Delete(newName);
                            File.Move(file, newName);
                            msg += Resources.Localize("\rCorrupted configuration file name was changed to {0}", Path.GetFileName(newName));
                        }
                        catch
                        {
                            // Replaces the corrupted-file message rather than adding to it,
                            // because the file could not be renamed.
                            msg = Resources.Localize("Can't access configuration file.\r") + Resources.Localize("Please ask your system administrator to check the permissions to file/folder.");
                            head = Resources.Localize("Configuration access failed");
                        }
                        MessageBox.Show(UIGlobal.MainForm, msg, head, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                        SafeDelete(file);

                    continue;
                }

                // Reached only after a successful load, so the remaining candidates are never
                // tried.
                break;
            }

            // Defaults are loaded whenever no file in the list could be loaded.
            if (loadedFile == null)
            {
                try
                {
                    // With a null file path the storage goes straight to the resource named
                    // DefaultXml, because orDefault is true.
                    _settings.Storage.Load(null, null, _settings.DefaultXml, true);
                    loadedFile = _settings.DefaultXml;
                }
                catch
                {
                    // Any failure here, including a missing resource, ends the whole load, and
                    // DeleteHigherConfigs is not reached.
                    throw new Exception("Could not load resource file: " + _settings.DefaultXml);
                }
            }
            Log.WriteLine(Severity.Inf, "Successfully loaded configuration: " + loadedFile);
            // Runs whichever file or the defaults loaded, so saved copies newer than the current
            // one are removed in every case.
            DeleteHigherConfigs();
        }

        public void DeleteHigherConfigs()
        {
            if (!Directory.Exists(_settings.VersionedConfigFolder)) return;
            List<string> filenames = new List<string>(Directory.GetFiles(_settings.VersionedConfigFolder, "*.xml"));
            // Plain string comparison of the returned paths with VersionedConfigFile decides what
            // is higher; for example, with current file ...\5.xml, the path ...\6.xml compares
            // greater and is deleted.
            filenames = filenames.FindAll(f => f.CompareTo(_settings.VersionedConfigFile) > 0);
            foreach (var file in filenames)
                SafeDelete(file);
        }

        private void SafeDelete(string file)
        {
            try
            {
                File.Delete(file);
            }
            catch
            {
                // A failure is only logged, so a locked file never stops loading.
                Log.WriteLine(Severity.Inf, "File could not be deleted: " + file);
            }
        }

        private string[] GenerateLoadList(string filename, string alternativeFileName,  bool useConfigFolder)
        {
            var configs = new List<string>();
            if (File.Exists(filename))
                configs.Add(filename);
            if (File.Exists(alternativeFileName))
                configs.Add(alternativeFileName);
            if (useConfigFolder && Directory.Exists(_settings.VersionedConfigFolder))
            {
                // Sorting and then reversing puts the highest-named copy first, for example 3.xml,
                // 2.xml, 1.xml.
                var cnf = new List<string>(Directory.GetFiles(_settings.VersionedConfigFolder, "*.xml"));
                cnf.Sort();
                cnf.Reverse();
                configs.AddRange(cnf);
            }
            return configs.ToArray();
        }
    }
}
