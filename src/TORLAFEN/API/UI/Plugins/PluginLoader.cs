/*
 * Reads plugin metadata and plugin type names from an assembly file without running any of its
 * code, by loading it in the reflection-only context. The constructor hooks a dependency resolver
 * before any load happens. GetPluginInfo then stores the file path, looks for an assembly
 * attribute whose text names PluginInfoAttribute, checks its three constructor arguments and
 * copies them out. It then lists the types implementing the given interface. Errors come back
 * through an out parameter instead of being thrown. The loader derives from MarshalByRefObject, so
 * it can be called across application domains.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Plugins
{
    /// <summary>
    /// Plugin Information Class. Should inherit MarshalByRefObject.
    /// </summary>
    public class PluginDataLoader : MarshalByRefObject
    {
        // the current path
        private string m_assemblyFile = string.Empty;

        // constructor
        public PluginDataLoader()
        {
            // Reflection-only loads do not resolve dependencies by themselves, so without this
            // handler GetTypes fails for plugins that reference other assemblies; the handler
            // reads m_assemblyFile, which GetPluginInfo sets before loading.
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += new ResolveEventHandler(CurrentDomain_ReflectionOnlyAssemblyResolve);
        }

        /// <summary>
        /// Gets Plugin info from assembly
        /// </summary>
        /// <param name="assemblyFile"></param>
        /// <param name="title"></param>
        /// <param name="version"></param>
        /// <param name="clientId"></param>
        /// <param name="interfaceType"></param>
        /// <param name="pluginTypeNames"></param>
        /// <param name="exceptionThrown"></param>
        public void GetPluginInfo(string assemblyFile, out string title, out string version, out int clientId, Type interfaceType, out string[] pluginTypeNames, out Exception exceptionThrown)
        {
            // set file
            m_assemblyFile = assemblyFile;

            // defaults
            title = version = string.Empty;
            // int.MinValue marks that no client id was read.
            clientId = int.MinValue;
            exceptionThrown = null;
            pluginTypeNames = null;
            Assembly ReflectioOnlyAsm;

            // Any failure below, including the attribute checks, ends up in exceptionThrown; the
            // outputs keep the defaults or whatever was already assigned.
            try
            {
                // load assembly for reflection
                ReflectioOnlyAsm = Assembly.ReflectionOnlyLoadFrom(assemblyFile);

                foreach (var attr in CustomAttributeData.GetCustomAttributes(ReflectioOnlyAsm))
                {
                    // Reflection-only attributes cannot be instantiated, so matching is done on
                    // the attribute data's text and its typed constructor arguments; the first
                    // match wins because of the break.
                    if (attr.ToString().Contains("PluginInfoAttribute"))
                    {
                        // For example, [assembly: PluginInfo("Title", "1.0", 0)] passes these
                        // checks, while a two-argument attribute throws here.
                        if (attr.ConstructorArguments.Count != 3)
                            throw new Exception("PluginInfo Attribute must have 3 arguments, Title, Version and ClientId");

                        // Good to be safe
                        if (attr.ConstructorArguments[0].ArgumentType != typeof(string))
                            throw new Exception("PluginInfo Title argument must be of string type");

                        if (attr.ConstructorArguments[1].ArgumentType != typeof(string))
                            throw new Exception("PluginInfo Version argument must be of string type");

                        if (attr.ConstructorArguments[2].ArgumentType != typeof(int))
                            throw new Exception("PluginInfo ClientId argument must be of int type");

                        // ok - ready.
                        title    = (string)attr.ConstructorArguments[0].Value;
                        version  = (string)attr.ConstructorArguments[1].Value;
                        clientId = (int) attr.ConstructorArguments[2].Value;
                        break;
                    }
                }
                // An attribute written with an empty title is treated the same as a missing one.
                if(title==string.Empty)
                    throw new Exception("plugin assembly must have an PluginInfo Attribute");

                // plugin assembly types if any.
                try
                {
                    // get panel plugin types
                    List<Type> types = GetPanelPluginsTypesFromAssembly(ReflectioOnlyAsm, interfaceType);
                    // If the type scan throws, the empty catch below leaves pluginTypeNames null
                    // while title, version and clientId stay filled and exceptionThrown stays
                    // null.
                    List<string> names = types.ConvertAll<string>(delegate(Type type) { return type.ToString(); });
                    pluginTypeNames = names.ToArray();
                }
                catch { }
            }
            catch (Exception Exception)
            {
                exceptionThrown = Exception;
            }
        }

        // get panel plugin type
        private List<Type> GetPanelPluginsTypesFromAssembly(Assembly asm, Type interfaceType)
        {
            List<Type> types = new List<Type>();

            // GetTypes can throw when a dependency cannot be resolved, which is the case absorbed
            // by the caller's inner catch.
            foreach (Type type in asm.GetTypes())
            {
                // does it have this interface?
                if (type.GetInterface(interfaceType.Name) != null)
                {
                    // The interface is matched by simple name and not by Type identity, because
                    // the reflection-only types differ from interfaceType as the caller loaded it.
                    types.Add(type);
                }
            }
            return types;
        }

        // assembly resolver
        private Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(Object sender, ResolveEventArgs args)
        {
            AssemblyName name = new AssemblyName(args.Name);
            string path = Path.Combine(Path.GetDirectoryName(m_assemblyFile), name.Name + ".dll");

            try
            {
                // A dependency beside the plugin is preferred; otherwise the full display name is
                // used for a standard reflection-only load, and returning null means it stays
                // unresolved.
                if (File.Exists(path))
                    return Assembly.ReflectionOnlyLoadFrom(path);
                else
                    return Assembly.ReflectionOnlyLoad(args.Name);
            }
            catch
            {
                return null;
            }
        }

    }

    /// <summary>
    /// Assembly attribute should be defined as follows:
    /// 
    /// [assembly: PluginInfo("Title", "1.0", 0)]
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class PluginInfoAttribute : Attribute
    {
        // attribute fields
        private string m_title;
        private string m_version;
        private int m_clientId = -1;

        // attribute constructor
        public PluginInfoAttribute(string title, string version, int clientId)
        {
            // GetPluginInfo reads these values as constructor arguments at positions 0, 1 and 2,
            // so the parameter order title, version, clientId must stay as it is.
            m_title = title;
            m_version = version;
            m_clientId = clientId;
        }

        /// <summary>
        /// title
        /// </summary>
        public string Title
        {
            get { return m_title; }
            set { m_title = value; }
        }


        /// <summary>
        /// version
        /// </summary>
        public string Version
        {
            get { return m_version; }
            set { m_version = value; }
        }


        /// <summary>
        /// client id
        /// </summary>
        public int ClientId
        {
            get { return m_clientId; }
            set { m_clientId = value; }
        }
    }
}
