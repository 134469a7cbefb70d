/*
 * Links a layout file on disk to a name, which defaults to the file name without its extension,
 * and reads or writes the Layout stored there. Each access of Layout reads the file anew and
 * follows a Workspace attribute to another file. Writing serializes the layout to indented XML and
 * saves the text through TORLAFEN.UI.Tools.SafeFileSave. LayoutFileCollection finds files by name
 * with the same empty-name and exact-match rules as LayoutCollection.
 */
using System;
using System.IO;
using System.Xml;
using TORLAFEN.UI.Storage;
using System.Text;
using System.Collections.Generic;

namespace TORLAFEN.UI.Layout
{
    public class LayoutFileCollection
    {
        public List<LayoutFile> List = new List<LayoutFile>();

        public int Count { get { return List.Count; } }

        public LayoutFile Find(string name)
        {
            if (String.IsNullOrEmpty(name))
                return Count > 0 ? List[0] : null;
            return List.Find(delegate(LayoutFile layout) { return layout.Name == name; });
        }
    }

    public class LayoutFile
    {
        public string FileName { get; private set; }
        public readonly string Name;

        public LayoutFile(string fileName)
        {
            FileName = fileName;
            Name = GetLayoutName(fileName);
        }

        public LayoutFile(string fileName, string name)
        {
            FileName = fileName;
            Name = name;
        }

        public Layout Layout
        {
            get { return LoadLayoutInternal(); }
            set
            {
                // Nothing is written for a null layout or an instance without a file name. The
                // layout's Name is overwritten with this file's Name before serializing.
                if (value != null && !String.IsNullOrEmpty(FileName))
                {
                    var settings = new XmlWriterSettings
                                       {
                                           OmitXmlDeclaration = true,
                                           Indent = true,
                                           Encoding = Encoding.ASCII
                                       };
                    var sb = new StringBuilder();
                    using (XmlWriter writer = XmlWriter.Create(sb, settings))
                    {
                        value.Name = Name;
                        Serializer.Serialize(writer, value);
                    }
                    TORLAFEN.UI.Tools.SafeFileSave(FileName, sb.ToString(), true);
                }
            }
        }

        private Layout LoadLayoutInternal()
        {
            if (!String.IsNullOrEmpty(FileName))
            {
                // first read whole file to obtain raw state
                string text = File.ReadAllText(FileName);

                using (var raw_text = new StringReader(text))
                {
                    // Text that the serializer rejects with InvalidOperationException falls back
                    // to Layout.LoadFromFile. A missing State is then parsed from the raw text.
                    Layout layout = TryLoadLayout(raw_text) ?? Layout.LoadFromFile(FileName);
                    if (layout.State == null)
                        layout.State = Layout.Parse(text);
                    XmlElement state = layout.State;

                    // try load workspace
                    if (state.HasAttribute("Workspace"))
                    {
                        var ws = state.Attributes["Workspace"].Value;
                        // A Workspace attribute redirects loading. FileName is replaced by that
                        // path for good, so later saves through this instance go to the workspace
                        // file, and the method starts over on it.
                        if (!File.Exists(ws))
                            throw new System.IO.FileNotFoundException("External workspace file not found.");
                        FileName = ws;
                        return LoadLayoutInternal();
                    }

                    // The returned layout carries this instance's Name even after a Workspace
                    // redirect, because Name is fixed at construction.
                    layout.Name = Name;
                    return layout;
                }
            }
            return null;
        }

        private Layout TryLoadLayout(TextReader reader)
        {
            // Only InvalidOperationException is turned into null; other exceptions reach the
            // caller.
            try
            {
                return Serializer.Deserialize<Layout>(reader);
            }
            catch (InvalidOperationException)
            {
            }
            return null;
        }

        public static bool IsLayoutFile(string fileName)
        {
            // Opening the file and creating the reader happen outside the try, so a missing or
            // unreadable file throws. Once reading starts, any error yields false.
            using (var rdr = new StreamReader(fileName))
            {
                var settings = new XmlReaderSettings
                                   {
                                       IgnoreComments = true,
                                       IgnoreWhitespace = true,
                                       IgnoreProcessingInstructions = true,
                                   };
                using (XmlReader xtr = XmlReader.Create(rdr, settings))
                {
                    try
                    {
                        // The loop skips to the first element. The file counts as a layout only
                        // when that root element is named Layout, compared case-insensitively. A
                        // file with no element gives false.
                        while (xtr.Read() && xtr.NodeType != XmlNodeType.Element)
                        {}

                        if (xtr.NodeType == XmlNodeType.Element)
                            return String.Compare(xtr.Name, "Layout", StringComparison.OrdinalIgnoreCase) == 0;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        internal static string GetLayoutName(string fileName)
        {
            // For example, Main.xml gives Main.
            return Path.GetFileNameWithoutExtension(fileName);
        }
    }
}
