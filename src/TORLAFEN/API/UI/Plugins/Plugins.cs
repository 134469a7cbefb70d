/*
 * Discovers plugins listed under a Plugins registry key, looking first in the local machine hive
 * and then in the current user hive. Entries are filtered by ClientTypeId and reduced to the
 * newest entry per title. The plugins are then loaded on first access to PanelPlugins. Before
 * loading, an AssemblyResolver is built over the same metadata so plugin dependencies resolve
 * against plugin directories. Only assemblies that pass strong-name verification and carry the
 * entry assembly's public key are used. Each non-abstract IPlugin type in them is instantiated.
 * ApplicationShortType must be set first, and the plugin list, once built, is cached for the rest
 * of the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Security;
using TORLAFEN.API;
using TORLAFEN.UI.Actions;
using System.Windows.Forms;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI.Plugins
{
    public class Plugins
    {
        /// <summary>
        /// Set by GetPlugins and kept in this field, so its handler remains attached while plugin
        /// assemblies and their dependencies load.
        /// </summary>
        private static AssemblyResolver AssemblyResolver;

        /// <summary>
        /// Path to root registry key of application expected to load plugins.
        /// </summary>
        /// <remarks>A path is returned relatively to the <see cref="RegistryHive.LocalMachine"/>.</remarks>
        public static string AppRegistryPath
        {
            get
            {
                if (string.IsNullOrEmpty(ApplicationShortType))
                    throw new Exception("ApplicationShortType is not initialized");
                // With ApplicationShortType Trader, this yields SOFTWARE\TORLAFEN\Trader.
                return @"SOFTWARE\TORLAFEN\" + ApplicationShortType;
            }
        }

        public static string AppClientRegistryPath
        {
            get
            {
                if (string.IsNullOrEmpty(ApplicationShortType)
                    || string.IsNullOrEmpty(ApplicationName))
                    throw new Exception("ApplicationShortType or ApplicationName is not initialized");
                // ApplicationName is appended as one more level, for example
                // SOFTWARE\TORLAFEN\Trader\Main.
                return @"SOFTWARE\TORLAFEN\" + ApplicationShortType + @"\" + ApplicationName;
            }
        }

        public const int BrandId = 0;
        public static string ApplicationShortType { get; set; }
        public static int ClientTypeId { get; set; }
        public static string ApplicationName { get; set; }

        public static List<IPlugin> PanelPlugins
        {
            get
            {
                // Runs GetPlugins on first access only. An empty list is cached as well, so
                // registry changes or later calls to OutdatedPlugin have no effect afterwards.
                if (_panelPlugins == null)
                {
                    _panelPlugins = GetPlugins();
                }
                return _panelPlugins;
            }
        }

        public static List<IPlugin> FindPlugins(PluginCategory filter)
        {
            // A plugin matches only if it has every bit of the filter. With filter Quotes|Charts
            // (5), category 13 matches but 1 does not, and a filter of 0 matches every plugin.
            return PanelPlugins.FindAll(matchPanel => (matchPanel.Category & filter) == filter);
        }


        public static List<PluginInfo> GetPluginMetadata()
        {
            List<PluginInfo> result = new List<PluginInfo>();
            // If reading the registry throws partway, the entries appended so far stay in the
            // result without the per-title reduction.
            try
            {
                if (!String.IsNullOrEmpty(ApplicationShortType))
                {
                    AppendPluginsFromRegistry(result);
                    ExcludeObsoleteBranches(result);
                }
            }
            catch (Exception)
            {
                // If reflection fails return the empty list.
            }
            return result;
        }

        /// <summary>
        /// From each primary branch exclude obsolete and duplicated plugin versions.
        /// </summary>
        /// <param name="res"></param>
        private static void ExcludeObsoleteBranches(List<PluginInfo> res)
        {
            // Keyed by title, so the result holds one entry per title, ordered by the default
            // string comparer.
            var perBranch = new SortedList<string, PluginInfo>();
            foreach (var info in res)
            {
                if (perBranch.ContainsKey(info.Title))
                {
                    var existing = perBranch[info.Title];
                    // Versions compare numerically when both parse; a newer timestamp replaces an
                    // entry only when the versions are equal.
                    int cmp = CompareVersions(existing.Version, info.Version);
                    // Compares "1.10" with "1.9" numerically, so 1.10 is newer. The timestamp
                    // decides only when the two versions compare equal.
                    if (cmp < 0
                        || (cmp == 0 && existing.InstallationTimestamp < info.InstallationTimestamp))
                        perBranch[info.Title] = info;
                }
                else
                {
                    perBranch.Add(info.Title, info);
                }
            }
            res.Clear();
            res.AddRange(perBranch.Values);
        }

        private static int CompareVersions(string a, string b)
        {
            System.Version va, vb;
            if (System.Version.TryParse(a, out va) && System.Version.TryParse(b, out vb))
                return va.CompareTo(vb);
            // The raw strings are compared with the culture-aware comparer when either one fails
            // to parse. A null version sorts first.
            return string.Compare(a, b);
        }

        /// <summary>
        /// Append to the container to plugins taken from Windows registry.
        /// </summary>
        /// <param name="res">Plugins list to append.</param>
        private static void AppendPluginsFromRegistry(List<PluginInfo> res)
        {
            // We need ApplicationShortType being set before this method being called
            if (string.IsNullOrEmpty(ApplicationShortType))
                throw new Exception("ApplicationShortType parameter should be initialized");

            // Null means no Plugins key in either hive, or access was denied, and the list is
            // simply left unchanged.
            using (RegistryKey pluginsKey = GetPluginsRegistryKey())
            {
                if (pluginsKey == null)
                    return;

                foreach (string subkey in pluginsKey.GetSubKeyNames())
                {
                    using (RegistryKey pluginKey = pluginsKey.OpenSubKey(subkey))
                    {
                        if (pluginKey == null)
                            continue;

                        // Holds a comma-separated list of ids matched as exact text. For example,
                        // "3,7" admits ClientTypeId 7, but "3, 7" would not, because parts are not
                        // trimmed. A missing or empty value admits every client.
                        string supportedClientIds = (string)pluginKey.GetValue("supportedClientIds");
                        if (!string.IsNullOrEmpty(supportedClientIds))
                        {
                            if (!Array.Exists(supportedClientIds.Split(new []{','}), s => s == ClientTypeId.ToString()))
                                continue;
                        }
                        string path = (string)pluginKey.GetValue("InstallPath");
                        string fileName = (string)pluginKey.GetValue("entry");
                        string version = (string)pluginKey.GetValue("version");

                        string title = (string)pluginKey.GetValue("name");
                        string description = (string)pluginKey.GetValue("description");
                        var installationObj = pluginKey.GetValue("InstallationTimestamp");
                        // A missing value gives one year before today. A value that fails to parse
                        // yields DateTime.MinValue, because TryParse overwrites its out argument.
                        var installationTimestamp = DateTime.Today.AddYears(-1);
                        if (installationObj != null)
                            DateTime.TryParse(installationObj.ToString(), out installationTimestamp);

                        if (!string.IsNullOrEmpty(path))
                        {
                            string filePath = Path.Combine(path, fileName);
                            if (File.Exists(filePath))
                            {
                                //Getting the version from file
                                try
                                {
                                    // The version read from the file replaces the registry's
                                    // version string. If the file cannot be read as an assembly,
                                    // the registry value is kept.
                                    AssemblyName name = AssemblyName.GetAssemblyName(filePath);
                                    if (name != null)
                                        version = name.Version.ToString();
                                }
                                catch (Exception)
                                {
                                }

                                // An entry lacking an entry file name, a version or a title is
                                // left out.
                                if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(version) && !string.IsNullOrEmpty(title))
                                {
                                    // The subkey name itself is the ClientId. A non-numeric subkey
                                    // name makes int.Parse throw, which ends the whole scan in
                                    // GetPluginMetadata.
                                    res.Add(new PluginInfo
                                    {
                                        FileName = Path.Combine(path, fileName),
                                        ClientId = int.Parse(subkey),
                                        Title = title,
                                        Version = version,
                                        Description = description,
                                        InstallationTimestamp = installationTimestamp
                                    });
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads every eligible plugin assembly and instantiates its plugin types. A failure in one
        /// assembly is logged and loading continues with the next entry.
        /// </summary>
        private static List<IPlugin> GetPlugins()
        {
            List<IPlugin> res = new List<IPlugin>();

            List<PluginInfo> pluginsMetadata = GetPluginMetadata();
            // Created before any plugin assembly loads, so dependency requests raised by LoadFrom,
            // GetTypes or CreateInstance go through it.
            AssemblyResolver = new AssemblyResolver(pluginsMetadata);
            foreach (var info in pluginsMetadata)
            {
                // Ids reported via OutdatedPlugin or RemovePlugin before this first load are
                // skipped.
                if(_outdatedPluginIds.Contains(info.ClientId))
                    continue;

                try
                {
                    if (!File.Exists(info.FileName))
                        continue;
                    Log.WriteLine("Loading plugin {0}", info);
                    // Each file is loaded before its signature check, and a rejected assembly
                    // stays loaded in the domain.
                    Assembly asm = Assembly.LoadFrom(info.FileName);
                    //Checking if it is right assembly with our plugins, not some other garbage:
                    if (!IsAssemblySigned(asm))
                        continue;
                    // Every non-abstract type that implements IPlugin is instantiated with a public
                    // parameterless constructor; one failure drops the remaining types of that
                    // assembly.
                    foreach (Type t in GetPluginTypesFromAssembly(asm, typeof(IPlugin)))
                    {
                        res.Add((IPlugin) Activator.CreateInstance(t));
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Severity.Error, "Error loading plugin '{0}': {1}", info.FileName, ex);
                }
            }
            return res;
        }

        /// <summary>
        /// Matches by the interface's simple name rather than by type identity. The iteration is
        /// lazy, so asm.GetTypes runs, and may throw, inside the caller's try.
        /// </summary>
        private static IEnumerable<Type> GetPluginTypesFromAssembly(Assembly asm, Type interfaceType)
        {
            foreach (Type type in asm.GetTypes())
            {
                if (!type.IsAbstract && type.GetInterface(interfaceType.Name) != null)
                {
                    yield return type;
                }
            }
        }

        /// <summary>
        /// Accepts an assembly only if its public key is non-empty, has the same length as the
        /// entry assembly's key, and passes forced strong-name verification. Its key must also
        /// equal the entry assembly's key byte for byte.
        /// </summary>
        private static bool IsAssemblySigned(Assembly asm)
        {
            byte[] pluginsPublicKey = asm.GetName().GetPublicKey();
            if (pluginsPublicKey.Length == 0)
                return false;
            byte[] clientPublicKey = Assembly.GetEntryAssembly().GetName().GetPublicKey();
            if (clientPublicKey == null || pluginsPublicKey.Length != clientPublicKey.Length)
                return false;
            bool wasVerified = false;
            try
            {
                // Passing true forces verification even where skipping is configured. A call that
                // succeeds but leaves wasVerified false still rejects the assembly.
                if (!StrongNameSignatureVerificationEx(asm.Location, true, ref wasVerified) || !wasVerified)
                    return false;
            }
            catch (DllNotFoundException)
            {
                // No mscoree.dll (Mono): the runtime offers no signature check, and the key decides.
            }
            // The lengths are already known to be equal, so this loop compares every byte.
            for (int i = 0; i < pluginsPublicKey.Length; i++)
            {
                if (pluginsPublicKey[i] != clientPublicKey[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Binds to the strong-name verification export of the .NET Framework runtime. When the DLL
        /// is absent, calls throw DllNotFoundException, which IsAssemblySigned catches.
        /// </summary>
        [DllImport("mscoree.dll", CharSet = CharSet.Unicode)]
        private static extern bool StrongNameSignatureVerificationEx(string wszFilePath, bool fForceVerification, ref bool pfWasVerified);

        /// <summary>
        /// Cache behind PanelPlugins. It stays null until the first access.
        /// </summary>
        private static List<IPlugin> _panelPlugins = null;

        /// <summary>
        /// Client ids excluded from loading. They are only consulted when GetPlugins runs.
        /// </summary>
        private static List<int> _outdatedPluginIds = new List<int>();

        /// <summary>
        /// Affects loading only if called before PanelPlugins is first read.
        /// </summary>
        public static void OutdatedPlugin(int id)
        {
            _outdatedPluginIds.Add(id);
        }

        /// <summary>
        /// Marks the id outdated, then deletes the registry subkey named by that id if it exists.
        /// This uses the same key lookup as discovery, opened with write access.
        /// </summary>
        public static void RemovePlugin(int clientId)
        {
            // encapsulating raw registry manipulations into this class
            // so we would perform less risky calls using "Remove" command from 
            // command line

            OutdatedPlugin(clientId);

            using (RegistryKey key = GetPluginsRegistryKey(true))
            {
                if (key != null && Array.Exists(key.GetSubKeyNames(), s => s == clientId.ToString()))
                    key.DeleteSubKey(clientId.ToString());
            }
        }

        /// <summary>
        /// Return registry key containing list of installed plugins. Returned key is read-only one
        /// by default, but one may pass "true" to grant read/write access.
        /// </summary>
        /// <param name="writeAccess">True to grant write access to plugins list. Otherwise, read-only
        /// access will be granted.</param>
        /// <returns>Registry key containing list of installed plugins.</returns>
        private static RegistryKey GetPluginsRegistryKey(bool writeAccess = false)
        {
            if (string.IsNullOrEmpty(ApplicationShortType))
                throw new Exception("ApplicationShortType is not initialized");

            // A 64-bit process reads the 32-bit registry view of the local machine hive explicitly
            // through WOW6432Node. The current-user fallback always uses the plain path.
            string registryRootPath = IntPtr.Size == 8 ? @"SOFTWARE\WOW6432Node\TORLAFEN\" + ApplicationShortType : AppRegistryPath;
            var permissionCheck = writeAccess ? RegistryKeyPermissionCheck.ReadWriteSubTree : RegistryKeyPermissionCheck.ReadSubTree;
            try
            {
                // The local machine hive is tried first. The current user hive is used only when
                // that key is absent.
                return Registry.LocalMachine.OpenSubKey(registryRootPath + @"\Plugins", permissionCheck)
                       ?? Registry.CurrentUser.OpenSubKey(AppRegistryPath + @"\Plugins", permissionCheck);
            }
            catch(SecurityException)
            {
                // Access denied is treated like a missing key, so callers see no plugins rather
                // than an exception.
                return null;
            }
        }
    }
}
