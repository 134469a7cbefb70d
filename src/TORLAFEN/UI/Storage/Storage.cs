/*
 * Saves registered IXmlSerializable objects as children of one root element that carries version,
 * application version and language attributes. Register keys each object by its type name, or by
 * the wrapped type's name for StorageImpl<T>. ReadXml sends each child element to the object with
 * that name, keeps unknown elements as raw XML to write back, and runs AfterLoad on every
 * registered object, loaded or not. StorageImpl<T> adapts a plain object through the cached
 * Serializer and calls optional BeforeLoad, BeforeSave and AfterLoad methods found by reflection.
 * File loads can fall back to an embedded resource, whose Version is kept as DefaultVersion and
 * written back as the Version attribute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TORLAFEN.UI.Storage
{
    public class XmlStorage : IXmlSerializable
    {
        public const string LanguageAttribute = "Language";
        private const string VersionAttribute = "Version";
        private const string AppVersionAttribute = "AppVersion";

        /// <summary>
        /// Raw outer XML of elements no registered object claimed, appended in reading order and
        /// written back unchanged after the known objects.
        /// </summary>
        private string _unsupported = string.Empty;

        private readonly XmlReaderSettings _defaultSettings = new XmlReaderSettings
        {
            IgnoreComments = true, 
            IgnoreWhitespace = true
        };
        
        /// <summary>
        /// Backs the Get and Set methods and is registered in the constructor, so it is written
        /// before anything registered later.
        /// </summary>
        private readonly TypedStorage _typedStorage = new TypedStorage();
        /// <summary>
        /// Keeps registration order for writing; _persistObjects is sorted by name and serves only
        /// for lookups.
        /// </summary>
        private readonly List<IXmlSerializable> _orderedObjects = new List<IXmlSerializable>();
        private readonly SortedList<string, IXmlSerializable> _persistObjects = new SortedList<string, IXmlSerializable>();

        public string RootElemenent = "Storage";
        public DateTime Version = DateTime.MinValue;
        public DateTime DefaultVersion = DateTime.MinValue;

        public XmlStorage()
        {
            try
            {
                Register(new StorageImpl<TypedStorage>(_typedStorage));
            }
            catch
            {
            }
        }

        /// <summary>
        /// The key is the element name ReadXml expects. SortedList.Add throws on a duplicate key,
        /// so two objects with the same type name cannot both be registered, and the throw comes
        /// before the ordered list is changed.
        /// </summary>
        public void Register(IXmlSerializable obj)
        {
            string name;
            var type = obj.GetType();
            if (type.IsGenericType)
            {
                // StorageImpl<TypedStorage> registers as TypedStorage, so the match in ReadXml
                // needs T's serialized root element to carry T's name.
                if (type.Name.StartsWith("StorageImpl`"))
                    name = type.GetGenericArguments()[0].Name;
                else
                    throw new NotSupportedException("Generic types are not supported");
            }
            else
                name = type.Name;

            _persistObjects.Add(name, obj);
            _orderedObjects.Add(obj);
        }

        /// <summary>
        /// Reads the root's Version attribute, leaving Version unchanged when it does not parse,
        /// then steps inside and hands over to ReadXml; if the first node read is not the root
        /// element, nothing loads.
        /// </summary>
        public void Load(string data)
        {
            var reader = XmlReader.Create(new StringReader(data), _defaultSettings);
            reader.Read();
            if (reader.Name == RootElemenent)
            {
                if (reader.MoveToFirstAttribute())
                {
                    do
                    {
                        if (reader.Name == VersionAttribute)
                            DateTime.TryParse(reader.Value, out Version);
                    } 
                    while (reader.MoveToNextAttribute());

                    reader.MoveToElement();
                }
                // Moves to the first child, so ReadXml sees the stored objects rather than the
                // root.
                reader.Read();
                ReadXml(reader);
            }
        }

        public void Save(TextWriter s)
        {
            using (var writer = new XmlTextWriter(s))
            {
                writer.Formatting = Formatting.Indented;

                WriteXml(writer);
            }
        }


        public void Load(string filename, string resourceName, bool orDefault)
        {
            Load(filename, string.Empty, resourceName, orDefault);
        }

        /// <summary>
        /// The alternative file is used only when the main one is missing. When a file exists,
        /// DefaultVersion is first read from the resource; if the file then fails to parse, the
        /// resource is loaded when allowed, but the error is still rethrown. With no file, the
        /// resource is loaded only if it is named and orDefault is set.
        /// </summary>
        public void Load(string filename, string alternativeFileName, string resourceName, bool orDefault)
        {
            if (!File.Exists(filename) && !string.IsNullOrEmpty(alternativeFileName) && File.Exists(alternativeFileName))
                filename = alternativeFileName;

            if (File.Exists(filename))
            {
                try
                {
                    DefaultVersion = ReadDefaultVersion(resourceName);
                }
                catch
                {
                }

                try
                {
                    Load(File.ReadAllText(filename));
                }
                catch
                {
                    if (orDefault && !string.IsNullOrEmpty(resourceName))
                        LoadResource(resourceName);

                    throw;
                }
            }
            else if (!string.IsNullOrEmpty(resourceName) & orDefault)
                LoadResource(resourceName);
        }

        /// <summary>
        /// DefaultVersion is reset before loading and then set to the Version found in the
        /// resource, so data saved from the defaults carries the resource's version.
        /// </summary>
        private void LoadResource(string resourceName)
        {

            DefaultVersion = DateTime.MinValue;
            using (var s = Assembly.GetEntryAssembly().GetManifestResourceStream(resourceName))
            using (var r = new StreamReader(s))
                Load(r.ReadToEnd());

            DefaultVersion = Version;
        }

        /// <summary>
        /// Serializes fully into memory before touching the file, so a failing serialization leaves
        /// the file as it was; a missing folder is created.
        /// </summary>
        public void Save(string fileName)
        {
            using (var writer = new StringWriter())
            {
                Save(writer);

                string folder = Path.GetDirectoryName(fileName);
                if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                    Directory.CreateDirectory(folder);

                Tools.SafeFileSave(fileName, writer.ToString());
            }
        }

        public T Get<T>() where T : new()
        {
            return _typedStorage.Get<T>(null);
        }

        public void Set<T>(string name, T val)
        {
            _typedStorage.Set(name, val);
        }

        public void Set<T>(string name, T val, DateTime expirationTag)
        {
            _typedStorage.Set(name, val, expirationTag);
        }

        public T Get<T>(string name)  where T : new()
        {
            return _typedStorage.Get<T>(name);
        }

        public T Get<T>(string name, DateTime expirationTag) where T : new()
        {
            return _typedStorage.Get<T>(name, expirationTag);
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Returns the Version attribute of the resource's root element. It returns MinValue when
        /// the resource, the root or the attribute is missing, and TryParse also gives MinValue for
        /// a value that does not parse.
        /// </summary>
        private DateTime ReadDefaultVersion(string resourceName)
        {
            if (string.IsNullOrEmpty(resourceName))
                return DateTime.MinValue;

            using (Stream s = Assembly.GetEntryAssembly().GetManifestResourceStream(resourceName))
                if (s != null)
                    using (var reader = XmlReader.Create(s, _defaultSettings))
                    {
                        reader.Read();
                        if (reader.Name == RootElemenent && reader.MoveToFirstAttribute())
                            do
                            {
                                if (reader.Name == VersionAttribute)
                                {
                                    DateTime defVersion;
                                    DateTime.TryParse(reader.Value, out defVersion);
                                    return defVersion;
                                }
                            }
                            while (reader.MoveToNextAttribute());
                    }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Each known element is consumed by its object's ReadXml, which must leave the reader past
        /// that element; unknown elements are consumed whole by ReadOuterXml, and other nodes are
        /// skipped one at a time. Loaded objects get AfterLoad right after reading.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            List<object> loadedInstances = new List<object>();
            try
            {
                _unsupported = string.Empty;
                while (!reader.EOF)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        string name = reader.Name;
                        IXmlSerializable obj;
                        if (_persistObjects.TryGetValue(name, out obj))
                        {
                            obj.ReadXml(reader);
                            CallAfterLoad(obj);
                            loadedInstances.Add(obj);
                        }
                        else
                            _unsupported += reader.ReadOuterXml();
                    }
                    else
                        reader.Read();
                }
            }
            finally
            {
                // Objects not reached, including after a read throws, still get AfterLoad, so
                // every registered object gets it exactly once.
                foreach (var obj in _persistObjects.Values)
                {
                    if (loadedInstances.IndexOf(obj) == -1)
                        CallAfterLoad(obj);
                }
            }
        }

        /// <summary>
        /// Finds an instance method named AfterLoad, public or not, and calls it with no arguments;
        /// types without one are left alone.
        /// </summary>
        internal static void CallAfterLoad(object instance)
        {
            MethodInfo afterLoad = instance.GetType().GetMethod("AfterLoad", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (afterLoad != null)
                afterLoad.Invoke(instance, null);
        }

        public void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, null);
        }

        /// <summary>
        /// Writes DefaultVersion rather than Version as the Version attribute, and the Language
        /// attribute uses the given culture or the selected one. The finally block closes the root
        /// element even if an object fails to write.
        /// </summary>
        public void WriteXml(XmlWriter writer, CultureInfo culture)
        {
            writer.WriteStartElement(RootElemenent);
            try
            {
                writer.WriteAttributeString(VersionAttribute, DefaultVersion.ToString("s"));
                writer.WriteAttributeString(AppVersionAttribute, Assembly.GetEntryAssembly().GetName().Version.ToString());
                writer.WriteAttributeString(LanguageAttribute, (culture ?? CultureManager.SelectedCulture).Name);
                
                foreach (IXmlSerializable obj in _orderedObjects)
                    obj.WriteXml(writer);

                // Preserved unknown elements are written back verbatim after the known ones.
                if (!string.IsNullOrEmpty(_unsupported))
                    writer.WriteRaw(_unsupported);
            }
            finally
            {
                writer.WriteEndElement();
            }
        }

        #endregion
    }

    /// <summary>
    /// Wraps a plain instance so that XmlStorage can read and write it through the shared cached
    /// Serializer.
    /// </summary>
    public class StorageImpl<T> : IXmlSerializable
    {
        private readonly T _instance;

        public StorageImpl(T instance)
        {
            _instance = instance;
        }

        private static XmlSerializer XmlSerializer
        {
            get { return Storage.Serializer.Get(typeof(T)); }
        }

        /// <summary>
        /// XmlStorage.CallAfterLoad finds this method on the wrapper, and it passes the call on to
        /// the wrapped instance's own AfterLoad.
        /// </summary>
        public void AfterLoad()
        {
            XmlStorage.CallAfterLoad(_instance);
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// BeforeLoad runs first. The values are then deserialized into a temporary object and
        /// copied into the existing instance, so references to it held elsewhere stay valid.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            MethodInfo beforeLoad = typeof (T).GetMethod("BeforeLoad", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (beforeLoad != null)
                beforeLoad.Invoke(_instance, null);

            Storage.Serializer.Deserialize(typeof(T), reader, _instance);
        }

        /// <summary>
        /// BeforeSave runs before writing, and the empty namespace set keeps namespace declarations
        /// off the element.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            MethodInfo beforeSave = typeof (T).GetMethod("BeforeSave", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (beforeSave != null)
                beforeSave.Invoke(_instance, null);

            try
            {
                XmlSerializer.Serialize(writer, _instance, TORLAFEN.UI.Storage.Serializer.Namespaces);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
