/*
 * Handles the domain's AssemblyResolve event so that a failed load can be answered by a same-named
 * assembly of another version. That assembly must already have been loaded when the resolver was
 * built. Before it falls back to that loaded copy, it searches each plugin's directory for a file
 * whose version equals the requested one, trying first the directory of the plugin found on the
 * current call stack. Candidate paths for a short name are found once and cached in _pathLookup.
 * Later calls only move the calling plugin's path to the front. The handler stays attached until
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TORLAFEN.API;
using TORLAFEN.UI.Actions;

namespace TORLAFEN.API.UI.Plugins
{
    /// <summary>
    /// Provides a means to reinterpret assembly loading.
    /// </summary>
    public sealed class AssemblyResolver : IDisposable
    {
        private readonly AppDomain _domain;
        /// <summary>
        /// Snapshot taken once in the constructor, so an assembly loaded afterwards can never be
        /// the fallback in RedirectAssembly.
        /// </summary>
        private readonly Assembly[] _domainAssemblies;

        private readonly List<PluginInfo> _pluginsMetadata;
        /// <summary>
        /// Maps a short name to the files of that name found in plugin directories. It is filled on
        /// the first request for the name and reordered on later ones.
        /// </summary>
        private readonly Dictionary<string, List<string>> _pathLookup = new Dictionary<string, List<string>>();

        /// <summary>
        /// Initializes an instance of <see cref="AssemblyResolver"/>.
        /// </summary>
        /// <param name="pluginsMetadata">Metadata of plugins which assemblies should be resolved with respect to a stack trace.</param>
        /// <param name="domain">Assemblies of this <see cref="AppDomain"/> will be inspected for reinterpret-loading.</param>
        public AssemblyResolver(List<PluginInfo> pluginsMetadata, AppDomain domain = null)
        {
            _pluginsMetadata = pluginsMetadata;
            // A null domain means the current one.
            _domain = domain ?? AppDomain.CurrentDomain;
            _domainAssemblies = _domain.GetAssemblies();

            // The runtime raises AssemblyResolve only after its own probing fails, so the handler
            // never overrides a load that already succeeds.
            _domain.AssemblyResolve += RedirectAssembly;
        }

        /// <summary>
        /// Redirects assembly load to the assembly found by its short name.
        /// </summary>
        /// <param name="sender">Indicates who triggered <see cref="System.AppDomain.AssemblyResolve"/>.</param>
        /// <param name="args">Information about assembly being loaded.</param>
        /// <returns>Assembly that will be loaded instead of requested one; null if the latter could not be found.</returns>
        private Assembly RedirectAssembly(object sender, ResolveEventArgs args)
        {
            AssemblyName requestedAsmName = new AssemblyName(args.Name);
            foreach (Assembly asm in _domainAssemblies)
            {
                AssemblyName asmName = asm.GetName();
                // Only a loaded assembly with the same short name and a different version
                // qualifies. An exact match is skipped, and so is any other name.
                if (asmName.Name != requestedAsmName.Name || asmName.Version == requestedAsmName.Version)
                    continue;
                Log.WriteLine(" Looking for assembly '{0}'.", requestedAsmName.FullName);

                // The calling plugin's copy comes first, so when several directories hold the
                // requested version, that plugin's file is the one loaded.
                foreach (string assemblyPath in GetLookupPaths(requestedAsmName.Name, asmName.CodeBase))
                {
                    Assembly deserializedAsm;
                    if (LoadSameVersion(assemblyPath, requestedAsmName, out deserializedAsm))
                        return deserializedAsm;
                }
                // No plugin directory has the exact version. For example, a request for Foo 2.0
                // while Foo 1.0 is loaded gets Foo 1.0.
                Log.WriteLine(" Redirecting assembly load '{0}' to '{1}'", requestedAsmName.FullName, asmName.FullName);

                // Returning inside the loop means only the first qualifying loaded assembly is
                // ever considered.
                return asm;
            }
            // Null tells the runtime the request could not be resolved, so the original load
            // fails.
            return null;
        }

        /// <summary>
        /// Returns the cached list object itself, so the reordering done here persists for the next
        /// request of the same name.
        /// </summary>
        private IEnumerable<string> GetLookupPaths(string shortName, string codeBase)
        {
            List<string> paths;
            // The stack is walked on every call, including cache hits, so the plugin making the
            // request can be promoted each time.
            var pluginInfo = GetPluginInfoByStackTrace(new System.Diagnostics.StackTrace());

            if (!_pathLookup.TryGetValue(shortName, out paths))
            {
                // Takes the file name of the loaded assembly's CodeBase, for example Foo.dll. When
                // that is null, it uses the short name with its extension changed to .dll.
                string refinedName = Path.GetFileName(codeBase) ?? Path.ChangeExtension(shortName, ".dll");

                paths = new List<string>();
                foreach (PluginInfo meta in _pluginsMetadata)
                {
                    // A plugin file name with no directory part resolves against the working
                    // directory.
                    string path = Path.Combine(Path.GetDirectoryName(meta.FileName) ?? @".\", refinedName);
                    if (File.Exists(path))
                    {
                        // This is a reference comparison, which works because
                        // GetPluginInfoByStackTrace returns elements of the same _pluginsMetadata
                        // list.
                        if (pluginInfo == meta)
                            paths.Insert(0, path);
                        else
                            paths.Add(path);
                    }
                }
                // An empty list is cached too, so a file placed in a plugin directory later is
                // never found for this name.
                _pathLookup[shortName] = paths;
            }
            else if (pluginInfo != null)
            {
                string refinedName = Path.GetFileName(codeBase) ?? Path.ChangeExtension(shortName, ".dll");

                var path = Path.Combine(Path.GetDirectoryName(pluginInfo.FileName) ?? @".\", refinedName);
                // The calling plugin's path is only moved, never added, so a file missing at the
                // first lookup stays excluded.
                if (paths.Remove(path))
                    paths.Insert(0, path);
            }
            return paths;
        }

        /// <summary>
        /// Returns the first plugin in metadata order whose file is the assembly of any stack
        /// frame, not the innermost such frame. It returns null when frames are unavailable or
        /// nothing matches.
        /// </summary>
        private PluginInfo GetPluginInfoByStackTrace(System.Diagnostics.StackTrace st)
        {
            var frames = st.GetFrames();
            if (frames == null)
                return null;

            foreach (PluginInfo meta in _pluginsMetadata)
            {
                foreach (var frame in frames)
                {
                    string location = frame.GetMethod().Module.Assembly.Location;
                    // Dynamic or in-memory assemblies report an empty Location and cannot match a
                    // plugin file.
                    if (string.IsNullOrEmpty(location))
                        continue;
                    // Both sides are expanded to full paths and compared ignoring case, so
                    // relative or differently cased registry paths still match.
                    if (0 == string.Compare(Path.GetFullPath(location),
                                            Path.GetFullPath(meta.FileName), StringComparison.OrdinalIgnoreCase))
                    {
                        return meta;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the file's assembly name without loading it, and loads the file only on an exact
        /// version match. Only the load itself is inside the try.
        /// </summary>
        private static bool LoadSameVersion(string path, AssemblyName reference, out Assembly assembly)
        {
            AssemblyName asmName = AssemblyName.GetAssemblyName(path);
            if (asmName.Version == reference.Version)
            {
                try
                {
                    Log.WriteLine(" Redirecting plugin specific assembly load '{0}' to '{1}' ({2})", reference.FullName, asmName.FullName, path);
                    // LoadFile loads this exact file, so copies of one assembly from different
                    // plugin directories can be loaded side by side.
                    assembly = Assembly.LoadFile(path);
                    return true;
                }
                catch (Exception ex)
                {
                    // A failed load is logged and reported as false, so RedirectAssembly moves on
                    // to the next candidate path.
                    Log.WriteLine(Severity.Error, " Error loading plugin specific assembly '{0}': {1}", path, ex);
                }
            }
            assembly = null;
            return false;
        }

        /// <summary>
        /// Unsubscribes from <see cref="System.AppDomain.AssemblyResolve"/> event.
        /// </summary>
        public void Dispose()
        {
            // After this, failed loads in the domain are no longer redirected. Assemblies already
            // returned stay loaded.
            _domain.AssemblyResolve -= RedirectAssembly;
        }
    }
}
