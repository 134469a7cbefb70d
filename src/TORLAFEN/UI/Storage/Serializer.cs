/*
 * Builds and caches XmlSerializer instances. It prefers a serializer assembly generated for each
 * source assembly under the local app data XSI folder, and otherwise builds a serializer at
 * runtime with attribute overrides. SerializeOverrides walks a type's fields, properties, array
 * elements and collection Add parameters, marks members to ignore, and copies in the ignore sets
 * of nested types from a shared static cache; ObtainOverriders keeps one finished set per root
 * type. SerializerByAssembly.Get checks its in-memory cache, then the generated assembly, which it
 * creates from the source assembly's eligible types if the file is absent, then falls back to a
 * runtime serializer. Serializer wraps this for reading and writing and can copy a deserialized
 * object's non-ignored values into an existing instance.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace TORLAFEN.UI.Storage
{
    /// <summary>
    /// Attribute overrides that only mark members XmlIgnore. An instance is either a root set built
    /// by ObtainOverriders or a per-type set cached in InternalOverriders, whose _root is the type
    /// it describes.
    /// </summary>
    class SerializeOverrides : XmlAttributeOverrides
    {
        /// <summary>
        /// Types already visited by this instance, which stops the recursion on types that refer
        /// back to themselves.
        /// </summary>
        private readonly Dictionary<Type, Type> _scannedTypes = new Dictionary<Type, Type>();
        /// <summary>
        /// Keys are "TypeName.Member" built from the full type name, so same-named types in
        /// different namespaces keep separate entries.
        /// </summary>
        private readonly SortedList<string, MemberInfo> _processed = new SortedList<string, MemberInfo>();
        private Type _root;
        /// <summary>
        /// Set only on per-type sets, so IsScanned also asks the set that created them and skips
        /// member types the parent already saw.
        /// </summary>
        private SerializeOverrides _parentOverrides;

        /// <summary>
        /// Per-type ignore sets keyed by assembly-qualified name and shared by all instances, so
        /// each type's members are examined once per process.
        /// </summary>
        private static readonly SortedList<string, SerializeOverrides> InternalOverriders = new SortedList<string, SerializeOverrides>();
        /// <summary>
        /// Finished root sets returned by ObtainOverriders, one per root type.
        /// </summary>
        private static readonly SortedList<string, SerializeOverrides> SerializeOverriders = new SortedList<string, SerializeOverrides>();
        #region public

        public int Count
        {
            get { return _processed.Count; }
        }

        /// <summary>
        /// Ignores the member on its declaring type, then recursively every same-named member of
        /// the base type, stopping at object and MarshalByRefObject. A key already recorded returns
        /// at once, so the same member is never added twice.
        /// </summary>
        public void AddIgnore(MemberInfo member)
        {
            Type type = member.DeclaringType;
            string name = CreateTypeMemberKey(type.FullName, member.Name);
            if (_processed.ContainsKey(name))
                return;

            XmlAttributes attributes = new XmlAttributes {XmlIgnore = true};
            Add(type, member.Name, attributes);
            _processed.Add(name, member);
            if ((type.BaseType != null) && (type.BaseType != typeof(object)) && (type.BaseType != typeof(MarshalByRefObject)))
            {
                MemberInfo[] mi = type.BaseType.GetMember(member.Name);
                foreach (var m in mi)
                    AddIgnore(m);
            }
        }

        /// <summary>
        /// Matches only members recorded under their declaring type's key; an inherited member
        /// matches because its DeclaringType is the base type that AddIgnore recorded.
        /// </summary>
        public bool IsIgnored(MemberInfo member)
        {
            string name = CreateTypeMemberKey(member.DeclaringType.FullName, member.Name);
            return _processed.ContainsKey(name);
        }

        private bool IsScanned(Type type)
        {
            Type scanned;
            return _scannedTypes.TryGetValue(type, out scanned) || ((_parentOverrides != null) && _parentOverrides.IsScanned(type));
        }

        /// <summary>
        /// Applied to every root set after scanning, so Rectangle's X, Y, Width and Height never
        /// appear in the XML.
        /// </summary>
        public void StdOverrides()
        {
            Type rectType = typeof(Rectangle);
            AddIgnore(rectType.GetProperty("X"));
            AddIgnore(rectType.GetProperty("Y"));
            AddIgnore(rectType.GetProperty("Width"));
            AddIgnore(rectType.GetProperty("Height"));
        }

        private void AddIgnores(SerializeOverrides another)
        {
            foreach (var member in another._processed.Values)
                AddIgnore(member);
        }

        public void Scan(Type current)
        {
            Scan(current, _scannedTypes);
        }

        /// <summary>
        /// There are three cases. A type with a cached per-type set copies that set's ignores. The
        /// set's own _root has its members examined. Any other type gets a new child set with this
        /// set as parent; the type is scanned there, the set is cached, and its ignores are copied
        /// in.
        /// </summary>
        private void Scan(Type current, IDictionary<Type, Type> scannedTypes)
        {
            if (scannedTypes.ContainsKey(current))
                return;
            scannedTypes.Add(current, current);
            SerializeOverrides overrides;
            if (InternalOverriders.TryGetValue(current.AssemblyQualifiedName, out overrides))
            {
                AddIgnores(overrides);
            }
            else if (ReferenceEquals(_root, current))
            {
                // Members are kept by default only if the type carries XmlSerializableAttribute;
                // otherwise only members that carry it themselves are kept.
                bool isSerializable = current.GetCustomAttributes(typeof(TORLAFEN.XmlSerializableAttribute), true).Length == 1;

                if (current.IsValueType)
                {
                    // For value types the attribute is disregarded: the default is true unless the
                    // type's assembly equals both the calling and the executing assembly.
                    isSerializable = !Equals(current.Assembly, Assembly.GetCallingAssembly()) ||
                                     !Equals(current.Assembly, Assembly.GetExecutingAssembly());
                }

                FieldInfo[] fields = current.GetFields();
                foreach (FieldInfo field in fields)
                {
                    if (field.IsStatic)
                        continue;
                    ScanMember(field, field.FieldType, isSerializable);
                }
                PropertyInfo[] props = current.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (PropertyInfo field in props)
                {
                    ScanMember(field, field.PropertyType, isSerializable);
                }
            }
            else
            {
                // The child's _root is current, so its own Scan takes the member-examining branch
                // rather than creating another child.
                SerializeOverrides metaOverrides = new SerializeOverrides {_parentOverrides = this, _root = current};
                metaOverrides.Scan(current);
                InternalOverriders.Add(current.AssemblyQualifiedName, metaOverrides);

                AddIgnores(metaOverrides);

                // Types found in the view registry get an XmlType named by their full name, so
                // their XML type name is the full name rather than the short one.
                if (Layout.ViewManager.Manager.ViewRegistry[current.FullName] != null)
                    Add(current, new XmlAttributes { XmlType = new XmlTypeAttribute(current.FullName) });
            }
        }

        /// <summary>
        /// XmlIgnore on the member always wins; otherwise the member is kept when the type default
        /// or its own XmlSerializableAttribute allows it. A kept member's type, and any
        /// XmlArrayItem types, are scanned unless this set or a parent has seen the type already; a
        /// rejected member is ignored.
        /// </summary>
        private void ScanMember(MemberInfo mi, Type memberType, bool defaultSerializable)
        {
            bool explicitSerializable = mi.GetCustomAttributes(typeof(TORLAFEN.XmlSerializableAttribute), true).Length == 1;
            bool explicitUnserializable = mi.GetCustomAttributes(typeof(XmlIgnoreAttribute), true).Length == 1;
            if ((defaultSerializable || explicitSerializable) && !explicitUnserializable)
            {
                if (!IsScanned(memberType))
                {
                    UnpackType(memberType);

                    object[] metas = mi.GetCustomAttributes(typeof(XmlArrayItemAttribute), true);

                    foreach (XmlArrayItemAttribute list in metas)
                        UnpackType(list.Type);
                }
            }
            else
            {
                AddIgnore(mi);
            }
        }

        /// <summary>
        /// Reduces arrays to their element type and skips primitives, string and DateTime. It scans
        /// every other type, and for collections it also follows the parameter type of each
        /// one-argument Add, so List&lt;Foo&gt; leads on to Foo.
        /// </summary>
        private void UnpackType(Type T)
        {
            if (T.IsArray)
            {
                UnpackType(T.GetElementType());
                return;
            }

            if (T.IsPrimitive || T == typeof(string) || T == typeof(DateTime))
                return;

            Scan(T);
            if (typeof(IEnumerable).IsAssignableFrom(T) || typeof(ICollection).IsAssignableFrom(T))
            {
                MethodInfo[] mis = T.GetMethods();
                foreach (MethodInfo method in mis)
                {
                    if (method.Name == "Add")
                    {
                        ParameterInfo[] pis = method.GetParameters();
                        if (pis.Length == 1)
                            UnpackType(pis[0].ParameterType);
                    }
                }
            }
        }

        private static string CreateTypeMemberKey(string type, string member)
        {
            return string.Format("{0}.{1}", type, member);
        }
        #endregion

        /// <summary>
        /// Returns the cached root set for the type or builds one: the type is scanned first, then
        /// the Rectangle ignores are added, then the set is cached.
        /// </summary>
        internal static SerializeOverrides ObtainOverriders(Type type)
        {
            SerializeOverrides serializeOverrides;
            if (SerializeOverriders.TryGetValue(type.AssemblyQualifiedName, out serializeOverrides) == false)
            {
                serializeOverrides = new SerializeOverrides();
                serializeOverrides.Scan(type);
                serializeOverrides.StdOverrides();
                SerializeOverriders.Add(type.AssemblyQualifiedName, serializeOverrides);
            }
            return serializeOverrides;
        }
    }

    public static class Serializer
    {
        /// <summary>
        /// A new object is built on each access; the single empty prefix and namespace pair keeps
        /// the xsi and xsd namespace declarations out of the output.
        /// </summary>
        public static XmlSerializerNamespaces Namespaces
        {
            get
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("", "");
                return namespaces;
            }
        }

        public static XmlSerializer Get(Type type)
        {
            return SerializerByAssembly.Get(type);
        }

        public static void Serialize<T>(XmlWriter writer, T obj)
        {
            Get(typeof(T)).Serialize(writer, obj, Namespaces);
        }

        public static T Deserialize<T>(XmlReader reader)
        {
            return (T)Get(typeof(T)).Deserialize(reader);
        }

        public static void Serialize<T>(TextWriter writer, T obj)
        {
            Get(typeof(T)).Serialize(writer, obj, Namespaces);
        }

        public static T Deserialize<T>(TextReader reader)
        {
            return (T)Get(typeof(T)).Deserialize(reader);
        }

        /// <summary>
        /// Deserializes into a temporary object and copies its values into obj, so obj stays the
        /// same instance for anyone holding it; the temporary is disposed if it is disposable.
        /// </summary>
        public static void Deserialize(Type type, XmlReader reader, object obj)
        {
            var temp = Get(type).Deserialize(reader);
            CopyProps(temp, obj);
            (temp as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Copies public instance fields and readable, non-indexed properties that are not in the
        /// ignore set of obj's type. Writable properties are assigned. A read-only property whose
        /// new value is enumerable and whose type has Add and Clear is cleared and refilled item by
        /// item, as with a get-only list.
        /// </summary>
        public static void CopyProps(object newObj, object obj)
        {
            SerializeOverrides overrider = SerializeOverrides.ObtainOverriders(obj.GetType());

            foreach (FieldInfo field in obj.GetType().GetFields())
            {
                if (field.IsStatic || overrider.IsIgnored(field))
                    continue;
                field.SetValue(obj, field.GetValue(newObj));
            }

            PropertyInfo[] props = obj.GetType().GetProperties();
            foreach (PropertyInfo field in props)
            {
                // Indexers are skipped because GetValue without index arguments would throw.
                if (field.GetIndexParameters().Length > 0)
                    continue;

                if (!field.CanRead || overrider.IsIgnored(field))
                    continue;

                object newVal = field.GetValue(newObj, null);

                if (field.CanWrite)
                {
                    field.SetValue(obj, newVal, null);
                    continue;
                }

                if (!(newVal is IEnumerable))
                    continue;

                MethodInfo add = field.PropertyType.GetMethod("Add");
                MethodInfo clear = field.PropertyType.GetMethod("Clear");

                if (add == null || clear == null)
                    continue;

                IEnumerable enumerator = newVal as IEnumerable;

                // The existing collection is refilled in place because the property has no setter
                // to replace it.
                object val = field.GetValue(obj, null);
                clear.Invoke(val, null);

                if (enumerator != null)
                    foreach (object item in enumerator)
                    {
                        add.Invoke(val, new[] { item });
                    }
            }
        }

        public static void Delete(Type type)
        {
            SerializerByAssembly.Delete(type);
        }
    }

    /// <summary>
    /// Caches serializers by assembly-qualified type name and creates and loads the generated
    /// serializer assemblies.
    /// </summary>
    static class SerializerByAssembly
    {
        #region private

        private static readonly SortedList<string, XmlSerializer> Serializers = new SortedList<string, XmlSerializer>();
        /// <summary>
        /// Loaded serializer contracts keyed by assembly path, so each generated assembly is loaded
        /// and instantiated only once.
        /// </summary>
        private static readonly Dictionary<string, XmlSerializerImplementation> Xsi = new Dictionary<string, XmlSerializerImplementation>();

        private const string BaseFolderName = "XSI";

        /// <summary>
        /// Makes the outdated check run only once per process.
        /// </summary>
        private static bool _isCheckedForOutdated;

        #region LOAD

        private static string AssemblyName(Assembly assembly)
        {
            string xsiName = "XSI." + assembly.GetName().Name;
            string vers = assembly.GetName().Version.ToString();
            if (xsiName.Length + vers.Length > 150)
                xsiName = xsiName.Substring(0, 150 - vers.Length);
            return xsiName + "." + vers + ".dll";
        }

        private static string GetXsiPath()
        {
            return Path.Combine(FolderInfo.AppLocalDataFolder, BaseFolderName);
        }

        private static string GetXsiAssemblyPath(string part)
        {
            return Path.Combine(GetXsiPath(), part);
        }

        /// <summary>
        /// Gets the type's serializer from the generated assembly of its source assembly, creating
        /// that assembly first if the file is missing. A failure, or a type with no entry, yields
        /// null so that Get falls back.
        /// </summary>
        private static XmlSerializer Load(Type type)
        {
            CheckIfOutdated();

            try
            {
                XmlSerializerImplementation xsi;
                string path = GetXsiAssemblyPath(AssemblyName(type.Assembly));
                if (!Xsi.TryGetValue(path, out xsi))
                {
                    if (!File.Exists(path))
                    {
                        if (CreateAssembly(type) == false)
                            return null;
                    }

                    Assembly ass = Assembly.LoadFrom(path);
                    // The contract's TypedSerializers table is keyed by full type name followed by
                    // "::".
                    xsi = Activator.CreateInstance(ass.GetType("Microsoft.Xml.Serialization.GeneratedAssembly.XmlSerializerContract")) as XmlSerializerImplementation;
			
                    // A null contract is cached as well, so that assembly is not loaded again.
                    Xsi[path] = xsi;
                }
                return (xsi != null ? xsi.TypedSerializers[type.FullName + "::"] : null) as XmlSerializer;
            }
            catch (Exception)
            { }
            return null;
        }

        /// <summary>
        /// If the XSI folder exists but has no file named for the current entry assembly's name and
        /// version, the whole folder is wiped and recreated. Serializer assemblies from another
        /// version are then regenerated on demand, and errors are swallowed.
        /// </summary>
        [DebuggerHidden]
        private static void CheckIfOutdated()
        {
            if (_isCheckedForOutdated)
                return;
            _isCheckedForOutdated = true;
            try
            {
                string xsi = GetXsiPath();
                if (Directory.Exists(xsi))
                {
                    Assembly exe = Assembly.GetEntryAssembly();
                    if (exe != null)
                    {
                        if (!File.Exists(GetXsiAssemblyPath(AssemblyName(exe))))
                        {
                            Directory.Delete(xsi, true);
                            Directory.CreateDirectory(xsi);
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Counts an assembly as signed only when its public key is non-empty and matches the
        /// executing assembly's key byte by byte over its own length.
        /// </summary>
        private static bool IsAssemblySigned(Assembly assembly)
        {
            byte[] key = assembly.GetName().GetPublicKey();
            if (key.Length == 0)
                return false;
            
            byte[] myExeKey = Assembly.GetExecutingAssembly().GetName().GetPublicKey();
            for(int i=0;i<key.Length;i++)
                if (key[i] != myExeKey[i])
                    return false;
            
            return true;
        }

        /// <summary>
        /// Generation is refused for PseudoDynamic types, for assemblies without a file location,
        /// when there is no entry assembly, and for an assembly outside the executable's folder
        /// that does not share its key. Otherwise every public, concrete, non-delegate class or
        /// struct that is not a generic definition and has a public parameterless constructor is
        /// included; types whose mapping import fails are left out.
        /// </summary>
        [DebuggerStepThrough]
        private static bool CreateAssembly(Type type)
        {
			if (type.GetCustomAttributes(typeof(PseudoDynamicAttribute), true).Length > 0)
				return false;

            if (string.IsNullOrEmpty(type.Assembly.Location))
                return false;

            Assembly exe = Assembly.GetEntryAssembly();

            if (exe == null)
                return false;

            if (!string.Equals(Path.GetDirectoryName(type.Assembly.Location), Path.GetDirectoryName(exe.Location), StringComparison.CurrentCultureIgnoreCase) && !IsAssemblySigned(type.Assembly))
                return false;

            List<Type> types = new List<Type>();
            List<XmlMapping> mapping = new List<XmlMapping>();

            string path = GetXsiAssemblyPath(AssemblyName(type.Assembly));
            CompilerParameters cp = new CompilerParameters
            {
                GenerateInMemory = false,
                OutputAssembly = path,
                IncludeDebugInformation = false,
                TempFiles = new TempFileCollection()
            };

            Type[] allTypes = type.Assembly.GetTypes();
            foreach (Type t in allTypes)
            {
                if (!t.IsClass && !t.IsValueType)
                    continue;
                if (!t.IsVisible)
                    continue;
                if (t.IsAbstract)
                    continue;
                if (t.IsGenericTypeDefinition)
                    continue;
                if (t.IsInterface)
                    continue;
                if (t.IsSubclassOf(typeof(Delegate)))
                    continue;
                if (t.GetCustomAttributes(typeof(PseudoDynamicAttribute), true).Length > 0)
                    continue;

                var ci = t.GetConstructor(Type.EmptyTypes);
                if (ci == null || !ci.IsPublic)
                    continue;
                try
                {
                    // Each type uses its own root override set, so the generated code honours the
                    // same ignores as a runtime serializer would.
                    XmlReflectionImporter reflectionImporter = new XmlReflectionImporter(SerializeOverrides.ObtainOverriders(t));
                    XmlTypeMapping map = reflectionImporter.ImportTypeMapping(t);
                    mapping.Add(map);
                    types.Add(t);
                }
                catch (Exception)
                { }
            }

            try
            {
                var f = Path.GetDirectoryName(path);
                Directory.CreateDirectory(f);
                // Writes the serializer assembly to the path and returns true only if the
                // generation itself succeeds.
                XmlSerializer.GenerateSerializer(types.ToArray(), mapping.ToArray(), cp);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Drops only the in-memory entry; the cached contract stays, so the next Get rebuilds the
        /// entry from it.
        /// </summary>
        public static void Delete(Type type)
        {
            if (type.AssemblyQualifiedName != null)
                Serializers.Remove(type.AssemblyQualifiedName);
        }

        /// <summary>
        /// A null assembly-qualified name, as for a generic type parameter, skips caching and
        /// returns null. Otherwise the generated serializer or, failing that, a runtime one with
        /// the override set is cached, and a failed lookup is never retried.
        /// </summary>
        public static XmlSerializer Get(Type type)
        {
            XmlSerializer val = null;
            string key = type.AssemblyQualifiedName;
            if (key != null && !Serializers.TryGetValue(key, out val))
            {
                val = Load(type);

                if (val == null)
                    val = new XmlSerializer(type, SerializeOverrides.ObtainOverriders(type));

                Serializers.Add(key, val);
            }
            return val;
        }
    }
}
