/*
 * Keeps typed objects as XML child elements under one root element, `Data`, found by type name and
 * an optional `__name__` attribute. `Get` deserializes an element the first time it is asked for,
 * or creates it from a new instance. It then caches the live object per element and type in
 * `_usedElements`, so later calls return the same instance; `Set` registers objects the same way.
 * `WriteXml` serializes the cached live objects over their elements, drops expired elements and
 * empties the cache. `ReadXml` empties the cache and loads new data. An element expires through
 * its `exp` attribute, or, when it has none, through a checker registered for its type name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TORLAFEN.UI.Storage
{
    public class TypedStorage : IXmlSerializable
    {
        /// <summary>
        /// Keyed by element reference, so an entry stays valid only while that exact node is in the
        /// tree; save and `ReadXml` clear it.
        /// </summary>
        private readonly Dictionary<XmlElement, UsedElements> _usedElements = new Dictionary<XmlElement, UsedElements>();

        public delegate bool CheckExpirationDelegate<T>(T instance, string name);

        /// <summary>
        /// Holds at most one object per type for an element and remembers the type set last, so
        /// saving writes that object.
        /// </summary>
        private class UsedElements : Dictionary<Type, object>
        {
            private Type _lastType;
            public UsedElements() { }

            public UsedElements(object instance)
            {
                SetOrAdd(instance);
            }

            public void SetOrAdd(object instance)
            {
                if (instance == null) return;

                _lastType = instance.GetType();
                this[_lastType] = instance;
            }

            /// <summary>
            /// `Get` fills this with `Add`, which leaves `_lastType` unset, so this falls back to
            /// the first stored value.
            /// </summary>
            public bool TryGetValue(out object value)
            {
                if (_lastType == null)
                {
                    value = Tools.FirstOrDefault<object>(Values, null);
                    return value != null;
                }

                return TryGetValue(_lastType, out value);
            }
        }

        [XmlSerializable] public XmlElement Data;

        private void BeforeLoad()
        {
            _usedElements.Clear();
            Data = null;
        }

        /// <summary>
        /// Copying keys and values into parallel arrays pairs each element with its objects by
        /// index. The fresh element keeps the old name and expiration attributes, so lookups and
        /// expiry still match it after the replacement.
        /// </summary>
        private void _BeforeSave()
        {
            var els = new XmlElement[_usedElements.Count];
            var objs = new UsedElements[_usedElements.Count];

            _usedElements.Keys.CopyTo(els, 0);
            _usedElements.Values.CopyTo(objs, 0);

            for (var i = 0; i < els.Length; i++)
            {
                object obj;
                var el = els[i];

                if (objs[i].TryGetValue(out obj))
                {
                    var element = SerializeToElement(obj);
                    if (el.Attributes[NameAttribute] != null)
                        element.SetAttribute(NameAttribute, el.Attributes[NameAttribute].Value);

                    if (el.Attributes[ExpirationDateAttribute] != null)
                        element.SetAttribute(ExpirationDateAttribute, el.Attributes[ExpirationDateAttribute].Value);

                    el.ParentNode.ReplaceChild(element, el);
                }
            }

            // This also clears `_usedElements`, so objects returned by `Get` before a save are no
            // longer written back; the next `Get` deserializes again.
            RemoveExpired();
        }

        /// <summary>
        /// The text is parsed in a separate document and then imported, because a node can only be
        /// appended to the document that owns it. `Data` must already exist; `Find` calls
        /// `CheckData` first.
        /// </summary>
        private XmlElement SerializeToElement(object obj)
        {
            using (var writer = new StringWriter())
            {
                var doc = new XmlDocument();
                Serializer.Get(obj.GetType()).Serialize(writer, obj, Serializer.Namespaces);
                doc.LoadXml(writer.ToString());
                return Data.OwnerDocument.ImportNode(doc.DocumentElement, true) as XmlElement;
            }
        }

        private void CheckData()
        {
            if (Data != null) return;

            var doc = new XmlDocument();
            Data = doc.CreateElement("root");
            doc.AppendChild(Data);
        }

        /// <summary>
        /// Example: `List&lt;int&gt;` has the name "List`1", which becomes "List" plus "OfInt32",
        /// giving "ListOfInt32". Each argument adds only its own `Name`.
        /// </summary>
        private static string GetTypeName(Type type)
        {
            var name = type.Name;

            if (type.IsGenericType)
            {
                var genArgs = type.GetGenericArguments();
                name = name.Substring(0, name.IndexOf('`'));

                foreach (var genArg in genArgs)
                    name += "Of" + genArg.Name;
            }

            return name;
        }

        private XmlElement Find(Type type, string name)
        {
            CheckData();
            var typeName = GetTypeName(type);

            // `descendant::` matches the first element with that name at any depth below `Data`.
            // Without a name, the first element of the type is returned whatever its `__name__`.
            var xpath = string.IsNullOrEmpty(name)
                ? string.Format("descendant::{0}", typeName)
                : string.Format("descendant::{0}[@{1}=\"{2}\"]", typeName, NameAttribute, name);

            return Data.SelectSingleNode(xpath) as XmlElement;
        }

        public void Set<T>(string name, T obj)
        {
            Set<T>(name, obj, DateTime.MaxValue);
        }

        /// <summary>
        /// An existing element is not rewritten here; the object is only registered and reaches the
        /// XML at the next save. The expiration is applied only when a new element is created.
        /// </summary>
        public void Set<T>(string name, T obj, DateTime expirationTag)
        {
            name = SecurityElement.Escape(name);
            var el = Find(typeof(T), name);
            var isNamed = !string.IsNullOrEmpty(name);

            if (el == null)
            {
                el = SerializeToElement(obj);
                Data.AppendChild(el);
                if (isNamed)
                    el.SetAttribute(NameAttribute, name);

                SetExpirationAttribute(el, expirationTag);
            }

            GetUsedElements(el).SetOrAdd(obj);
        }

        private UsedElements GetUsedElements(XmlElement element)
        {
            UsedElements objectsByType;
            if (!_usedElements.TryGetValue(element, out objectsByType))
                _usedElements[element] = objectsByType = new UsedElements();

            return objectsByType; 
        }

        public T Get<T>(string name) where T: new()
        {
            return Get<T>(name, DateTime.MaxValue);
        }

        /// <summary>
        /// The one unnamed object of type T.
        /// </summary>
        public T Get<T>() where T: new()
        {
            return Get<T>(null);
        }

        /// <summary>
        /// A cached instance wins over the XML. Unreadable XML gives a default `T`, which then
        /// replaces that element's content at the next save.
        /// </summary>
        public T Get<T>(string name, DateTime expirationTag) where T: new()
        {
            name = SecurityElement.Escape(name);
            T info;
            var type = typeof(T);
            var el = Find(type, name);
            var isNamed = !string.IsNullOrEmpty(name);

            if (el != null)
            {
                object obj;
                var objectsByType = GetUsedElements(el);
                if (objectsByType.TryGetValue(type, out obj))
                {
                    info = (T)obj;
                }
                else
                {
                    try
                    {
                        info = Serializer.Deserialize<T>(new XmlNodeReader(el));
                    }
                    catch (Exception)
                    {
                        info = new T();
                    }

                    objectsByType.Add(type, info);
                }
            }
            else
            {
                // A missing element is created from a default `T` at once, so it is written even
                // if the caller never changes the object.
                info = new T();
                el = SerializeToElement(info);

                Data.AppendChild(el);
                if (isNamed)
                    el.SetAttribute(NameAttribute, name);

                _usedElements.Add(el, new UsedElements(info));
            }

            // Every `Get` with a finite tag moves the expiration forward, so reading an entry
            // keeps it alive.
            SetExpirationAttribute(el, expirationTag);
            return info;
        }

        private static void SetExpirationAttribute(XmlElement el, DateTime expirationTag)
        {
            // `DateTime.MaxValue` means no expiration. The time is stored in UTC, in the sortable
            // "s" form, with the invariant culture.
            if (expirationTag < DateTime.MaxValue)
                el.SetAttribute(ExpirationDateAttribute,
                    expirationTag.ToUniversalTime().ToString(ExpDateTagFormat, CultureInfo.InvariantCulture));
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            BeforeLoad();

            var doc = new XmlDocument();
            // `ReadNode` returns the wrapping element; its first child is the stored root. When
            // the wrapper is empty, `Data` stays null and `CheckData` later creates a new root.
            Data = doc.ReadNode(reader) as XmlElement;
            Data = Data?.FirstChild as XmlElement;
        }

        private void RemoveExpired()
        {
            if (Data == null) return;
            _usedElements.Clear();

            // Walking backwards keeps the indexes of unvisited children valid while nodes are
            // removed. Only direct children of `Data` are checked.
            for (var i = Data.ChildNodes.Count - 1; i >= 0; i--)
                if (Expired(Data.ChildNodes[i]))
                    Data.RemoveChild(Data.ChildNodes[i]);
        }

        private static bool Expired(XmlNode xmlNode)
        {
            var expiredAttr = xmlNode.Attributes?[ExpirationDateAttribute];
            if (expiredAttr != null)
            {
                var time = new DateTime();
                // With `AssumeUniversal`, the parsed value comes back in local time, so comparing
                // it with `DateTime.Now` is consistent. An unparsable value counts as not expired,
                // and no registered checker is asked.
                return DateTime.TryParseExact(
                    expiredAttr.Value,
                    ExpDateTagFormat,
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal,
                    out time) ? time < DateTime.Now : false;
            }

            var el = xmlNode as XmlElement;
            if (el == null) return false;

            var name = el.Name;
            IsExpiredDelegate expiredDelegate;

            return Expirators.TryGetValue(name, out expiredDelegate) && expiredDelegate(el);
        }

        public void WriteXml(XmlWriter writer)
        {
            _BeforeSave();
            Data?.WriteTo(writer);
        }
        
        public static void RegisterExpirator<T>(CheckExpirationDelegate<T> checkExpiration)
        {
            // One checker per type name; registering again for the same name replaces it.
            // Deserialization failure counts as not expired.
            Expirators[GetTypeName(typeof (T))] = (XmlElement el) =>
            {
                T instance;
                var name = String.Empty;

                try
                {
                    instance = Serializer.Deserialize<T>(new XmlNodeReader(el));
                }
                catch
                {
                    return false;
                }

                try
                {
                    var attr = el.Attributes[NameAttribute];
                    if (attr != null) 
                        name = attr.Value;
                }
                catch
                {
                    return false;
                }

                return checkExpiration(instance, name);
            };
        }
        
        #region Expiration
        private const string NameAttribute = "__name__";
        private const string ExpirationDateAttribute = "exp";
        private const string ExpDateTagFormat = "s";

        private delegate bool IsExpiredDelegate(XmlElement element);

        private static readonly Dictionary<string, IsExpiredDelegate> Expirators =
            new Dictionary<string, IsExpiredDelegate>();
        #endregion
    }
}
