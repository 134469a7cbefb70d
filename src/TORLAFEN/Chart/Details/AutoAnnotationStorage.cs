/*
 * Keeps auto-annotation providers keyed by runtime type name plus provider name, and saves or
 * loads them as XML through IXmlSerializable. Loading relies on a lazily built static registry
 * that maps a type's short name to its Type. The registry holds the non-abstract
 * IAutoAnnotationProvider types found in the executing and entry assemblies, plus any added
 * through RegisterExternal, and each XML element name is looked up there to choose a serializer.
 * AnnotationIndex separately groups drawing objects by provider name, tag name and tag value, so
 * they can be found, cleared or dropped per provider.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Reflection;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.Chart.Details
{
  public class AutoAnnotationStorage : SortedList<string, IAutoAnnotationProvider>, IXmlSerializable
  {
    private static SortedList<string, Type> _lstAutoAnnotations;

    //copies the properties of the equally named provider in the Storage to a new instance and stores the new instance.
    public void GetProps(IAutoAnnotationProvider Provider)
    {
      // A Type's string form is its full name, so the key reads like "Namespace.TypeName: Name";
      // ReadXml builds keys the same way, so a provider loaded from XML is matched here.
      var iName = Provider.GetType() + ": " + Provider.Name;
      int index = IndexOfKey(iName);
      if (index > -1)
      {
        Serializer.CopyProps(Values[index], Provider);
        RemoveAt(index);
      }
      Add(iName, Provider);
    }

    public XmlSchema GetSchema()
    {
      return null;
    }

    private static SortedList<string, Type> lstAutoAnnotations
    {
      get
      {
        // The scan runs once, on first use; registrations made later through RegisterExternal only
        // add entries.
        if (_lstAutoAnnotations == null)
        {
          _lstAutoAnnotations = new SortedList<string, Type>();
          FindAutoAnnotations(Assembly.GetExecutingAssembly());
          // The entry assembly is scanned second, and FindAutoAnnotations removes before adding,
          // so its type replaces an executing-assembly type with the same short name; a null entry
          // assembly is ignored.
          FindAutoAnnotations(Assembly.GetEntryAssembly());
        }
        return _lstAutoAnnotations;
      }
    }

    public static void RegisterExternal(Type AutoAnnotationProvider)
    {
      // Going through the property makes the assembly scan happen first, so SortedList.Add throws
      // ArgumentException if a type with the same short Name was already found or registered.
      lstAutoAnnotations.Add(AutoAnnotationProvider.Name, AutoAnnotationProvider);
    }
    protected static void FindAutoAnnotations(Assembly assembly)
    {
      if (assembly == null)
        return;
			Type[] types = assembly.GetTypes();
      foreach (var t in types)
      {
        // The interface is matched by its short name only, and only concrete types qualify.
        if (t.GetInterface(typeof(IAutoAnnotationProvider).Name) != null && !t.IsAbstract)
        {
          _lstAutoAnnotations.Remove(t.Name);
          _lstAutoAnnotations.Add(t.Name, t);
        }
      }
    }

    public void ReadXml(XmlReader reader)
    {
      Clear();
      string rootName = reader.Name;
      if (!reader.IsEmptyElement)
      {
        reader.Read();
        // Reading stops at the end tag carrying the root's own name, or at end of input.
        while (!reader.EOF && !(reader.Name == rootName && reader.NodeType == XmlNodeType.EndElement))
        {
          if (reader.NodeType == XmlNodeType.Element)
          {
            string name = reader.Name;
            try
            {
              if (lstAutoAnnotations.ContainsKey(name))
              {
                var t = lstAutoAnnotations[name];
                // Deserialize consumes the whole element, leaving the reader on the node after it.
                IAutoAnnotationProvider o = Serializer.Get(t).Deserialize(reader) as IAutoAnnotationProvider;
                if (o != null)
                  Add(o.GetType() + ": " + o.Name, o);
                else
                  System.Diagnostics.Trace.TraceWarning("Auto annotation element '" + name + "' did not yield a provider.");
              }
              else
              {
                // An unknown element is stepped into rather than skipped, so its children pass
                // through this loop, and a child whose name is registered gets deserialized.
                reader.Read();
              }
            }
            catch (Exception ex)
            {
              System.Diagnostics.Trace.TraceWarning("Auto annotation element '" + name + "' could not be read: " + ex.Message);
              // Skips only when the reader is still on the failing element, so the loop cannot
              // retry that element forever.
              if (reader.NodeType == XmlNodeType.Element && reader.Name == name)
                reader.Skip();
            }
          }
          else
          {
            reader.Read();
          }
        }
        // Consumes the root end tag so the caller resumes after this element.
        if (reader.NodeType == XmlNodeType.EndElement)
        {
          reader.Read();
        }
      }
    }

    public void WriteXml(XmlWriter writer)
    {
      foreach (var item in Values)
      {
        // Each provider uses a serializer for its runtime type, not the interface, so that type's
        // own properties are written.
        Serializer.Get(item.GetType()).Serialize(writer, item, Serializer.Namespaces);
      }
		}
	}

  internal class AnnotationIndex {
    public void Add(IAutoAnnotationProvider Provider, TORLAFEN.Chart.DrawingTools.DrawingObject Annotation)
    {
      // Annotation.Tag must implement IAutoAnnotation; otherwise aa is null and GetTag throws as
      // soon as the provider has a tag name.
      IAutoAnnotation aa = Annotation.Tag as IAutoAnnotation;
      foreach (var tag in Provider.TagNames)
      {
        // Null tag values are not indexed, because Find returns null for them.
        var value = aa.GetTag(tag);
        if (value != null)
        {
          Find(Provider, tag, value).Add(Annotation);
        }
      }
    }

    public void Remove(IAutoAnnotationProvider Provider, TORLAFEN.Chart.DrawingTools.DrawingObject Annotation)
    {
      IAutoAnnotation aa = Annotation.Tag as IAutoAnnotation;
      foreach (var tag in Provider.TagNames)
      {
        var value = aa.GetTag(tag);
        if (value != null)
        {
          // Find creates missing lists, so removing an annotation that was never indexed leaves
          // empty lists behind.
          Find(Provider, tag, value).Remove(Annotation);
        }
      }
    }

    public void Remove(IAutoAnnotationProvider Provider, string Tag, object Value)
    {
      // The value's list is emptied but stays in the index.
      if (Value != null) Find(Provider, Tag, Value).Clear();
    }

    public void Remove(IAutoAnnotationProvider Provider)
    {
      foreach (var tag in Provider.TagNames)
      {
        // Keys use Provider.Name, not the type, so providers sharing a name share entries.
        var tagName = Provider.Name + "." + tag;
        Index.Remove(tagName);
      }
    }

    public void Clear()
    {
      Index.Clear();
    }

    private TaggedAnnotationList Index = new TaggedAnnotationList();
    public AnnotationList Find(IAutoAnnotationProvider Provider, string Tag, object Value)
    {
      if (Value == null)
        return null;

      CategorizedAnnotationList List1;
      var tagName = Provider.Name + "." + Tag;
      // Both levels are created on demand, so any non-null value yields a live list that callers
      // change directly.
      if (!Index.TryGetValue(tagName, out List1))
      {
        List1 = new CategorizedAnnotationList();
        Index.Add(tagName, List1);
      }

      AnnotationList List2;
      // Values are ordered by the default object comparer, so every value used under one tag must
      // be IComparable and comparable with the others, or the lookup throws.
      if (!List1.TryGetValue(Value, out List2))
      {
        List2 = new AnnotationList();
        List1.Add(Value, List2);
      }

      return List2;
    }

    public class AnnotationList : List<TORLAFEN.Chart.DrawingTools.DrawingObject> {
    }
    private class CategorizedAnnotationList : SortedList<object, AnnotationList> { }
    private class TaggedAnnotationList : SortedList<string, CategorizedAnnotationList> { }
  }
}
