/*
 * Tracks the current workspace file and drives new, restore-default, open, save, save-as and mail
 * actions through the shared Instance. Layouts are read from and written to
 * ViewManager.Manager.Layout as plain text. CurrentFilename is the shared state: it raises
 * WorkspaceChanged on change. It may hold a stub marker meaning the workspace has no file on disk,
 * and save paths then fall through to a save dialog. CheckChangeWorkspace compares the stored
 * layout with the live one, and a declined prompt there sets NotSave, which makes later
 * SaveWorkspace(bool) calls return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace TORLAFEN.UI.Layout
{
    /// <summary>
    /// This object encapsulated most of all operations with Workspace and uses static
    /// ViewManager object to complete the task of loading, saving, etc.
    /// </summary>
    public class WorkspaceHandlers
    {
        /// <summary>
        /// Marker value for a workspace created or reset in this session without a file; IsDefault,
        /// IsNewStub and ShouldBeSaveExternally treat it like having no file.
        /// </summary>
        private const string NewLayoutStubName = "$new workspace$";
        public const string WorkspaceExtension = "wrk";

        private string _myTorlafenDocuments;

        /// <summary>
        /// Built lazily from the Personal folder and ShortAppTitle. It stays null, and is retried
        /// on the next read, while UIGlobal.Labeling is null. The folder's existence is not
        /// checked.
        /// </summary>
        public string MyTorlafenDocuments
        {
            get
            {
                if (string.IsNullOrEmpty(_myTorlafenDocuments)  && UIGlobal.Labeling != null)
                {
                    _myTorlafenDocuments = string.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), UIGlobal.Labeling.ShortAppTitle);
                }
                return _myTorlafenDocuments;
            }
        }

        public static WorkspaceHandlers Instance = new WorkspaceHandlers();

        public event EventHandler WorkspaceChanged;
        /// <summary>
        /// Whether the workspace is empty or unsaved
        /// </summary>
        public bool IsDefault
        {
            get { return CurrentFilename == null || CurrentFilename == NewLayoutStubName; }
        }

        private string _CurrentFilename;

        /// <summary>
        /// Current workspace filename
        /// </summary>
        public string CurrentFilename
        {
            get
            {
                return _CurrentFilename;
            }
            // WorkspaceChanged fires only when the value actually differs, so assigning the same
            // name again is silent.
            internal set
            {
                if (_CurrentFilename != value)
                {
                    _CurrentFilename = value;
                    if (WorkspaceChanged != null)
                        WorkspaceChanged(this, EventArgs.Empty);
                }
            }
        }

        private bool IsNewStub
        {
            get { return NewLayoutStubName == CurrentFilename; }
        }

        /// <summary>
        /// Uses the current file's folder when it exists. Path errors are swallowed. A null name,
        /// the stub, or a missing folder falls back to MyTorlafenDocuments.
        /// </summary>
        public string InitialDirectory
        {
            get
            {
                if (!string.IsNullOrEmpty(CurrentFilename) && !IsNewStub)
                {
                    try
                    {
                        string directoryName = Path.GetDirectoryName(CurrentFilename);

                        if (directoryName != null && Directory.Exists(directoryName))
                            return directoryName;
                    }
                    catch { }
                }

                return MyTorlafenDocuments;
            }
        }


        /// <summary>
        /// Takes the first Layout element anywhere under the default configuration's root, or
        /// "&lt;root/&gt;" when there is none.
        /// </summary>
        internal string DefaultLayout
        {
            get
            {
                XmlNode layoutNode = ViewManager.Manager.DefaultConfiguration.DocumentElement
                    .SelectSingleNode("descendant::Layout");
                if (layoutNode == null)
                    return "<root/>";
                return layoutNode.OuterXml;
            }
        }

        private string _Savedlayout;
        public string Savedlayout
        {
            get { return _Savedlayout; }
            set { _Savedlayout = value; }
        }

        /// <summary>
        /// Set by CheckChangeWorkspace when the user declines saving. While it is true,
        /// SaveWorkspace(bool) returns false without any dialog; only the public setter clears it.
        /// </summary>
        private bool _NotSave;
        public bool NotSave
        {
            get { return _NotSave; }
            set { _NotSave = value; }
        }

        /// <summary>
        /// Every path returns true, so callers always continue. The prompt appears only when the
        /// layout is not empty and some name, the stub included, is set; declining simply skips
        /// saving.
        /// </summary>
        private bool CheckSavedLayout()
        {
            if(ViewManager.Manager.IsEmptyLayout)
            {
                return true;
            }
            if(string.IsNullOrEmpty(CurrentFilename))
                return true;

            if(MessageDialog.ConfirmLocalized(OwnerStyle.LastFocused, "Would you like to save changes in workspace?", "Unsaved changes", true, false))
            {
                // With the stub name, this falls through to the Save As dialog.
                SaveWorkspace(true);
            }
            return true;
        }

        /// <summary>
        /// Chooses a baseline layout and compares it with the live one. The baseline is the full
        /// text of the current file if it exists. Otherwise it is the ViewManager layout node from
        /// filename, or from alternativeFileName, also kept in Savedlayout. A missing file, missing
        /// node or read error returns without asking. The comparison is an exact string match, so
        /// any textual difference counts as a change.
        /// </summary>
        public void CheckChangeWorkspace(string filename, string alternativeFileName)
        {
            string _layoutxml = "";
            try
            {
                if (!string.IsNullOrEmpty(CurrentFilename) && File.Exists(CurrentFilename))
                {
                    if (File.Exists(CurrentFilename))
                    {
                        // ReadWorkspace returns null for a file that fails
                        // LayoutFile.IsLayoutFile; null then differs from a non-null Layout and
                        // triggers the prompt.
                        _layoutxml = ReadWorkspace(Instance.CurrentFilename);
                    }
                    else
                        return;
                }
                else
                {
                    // The alternative file is used only when the primary is missing and the
                    // alternative exists.
                    if (!File.Exists(filename) && !string.IsNullOrEmpty(alternativeFileName) && File.Exists(alternativeFileName))
                        filename = alternativeFileName;
                    if (File.Exists(filename))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(filename);
                        // The node is searched under the document's first child using the path in
                        // ViewManagerLayoutXmlNode.
                        XmlElement viewNode = doc.FirstChild.SelectSingleNode(ViewManager.Manager.ViewManagerLayoutXmlNode) as XmlElement;
                        if (viewNode != null)
                        {
                            _layoutxml = viewNode.OuterXml;
                            Savedlayout = _layoutxml;
                        }
                        else
                            return;
                    }
                    else
                        return;
                }
            }
            catch
            {
                return;
            }

            if (_layoutxml != ViewManager.Manager.Layout)
            {
                bool isok = MessageDialog.ConfirmLocalized(OwnerStyle.LastFocused, "Changes have been made, would you like to save them?", null, true, false, "");
                // Declining sets NotSave; accepting clears it.
                NotSave = !isok;
            }
        }

        public void NewWorkspace()
        {
            if (!CheckSavedLayout())
                return;
            ViewManager.Manager.ClearAll();
            // Marks the cleared workspace as unsaved; WorkspaceChanged fires unless the stub was
            // already current.
            CurrentFilename = NewLayoutStubName;
        }

        /// <summary>
        /// Loads the default layout, records "Default" as last used and shows all windows. The name
        /// changes to the stub only when some name was set, so a null name stays null.
        /// </summary>
        public void RestoreDefaultWorkspace()
        {
            if(!CheckSavedLayout())
                return;
            ViewManager.Manager.Layout = DefaultLayout;
            ViewManager.Manager.Layouts.LastUsed = "Default";
            ViewManager.Manager.ShowAllWindows();
            if(!string.IsNullOrEmpty(CurrentFilename) && CurrentFilename!= NewLayoutStubName)
            {
                CurrentFilename = NewLayoutStubName;
            }
        }

        public void OpenWorkspace()
        {
            if (!CheckSavedLayout())
                return;

            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // The combined workspace-and-XML entry comes first, so it is the dialog's initial
                // filter.
                dlg.Filter = WorkspaceOpenFileFilter + "|" + WorkspaceFileFilter;
                dlg.Title = Resources.Localize("Open Workspace");
                dlg.DefaultExt = WorkspaceExtension;
                dlg.InitialDirectory = InitialDirectory;

                if (Tools.ShowDialogOnTop(dlg) == DialogResult.OK)
                {
                    try
                    {
                        LayoutFile layout = new LayoutFile(dlg.FileName);

                        layout.Layout.LoadCurrent();

                        // Only an exact lowercase ".wrk" extension becomes the current file. An
                        // imported XML file becomes the stub, so a later save asks for a new name.
                        // On any load error an alert is shown and CurrentFilename is left
                        // unchanged.
                        if (Path.GetExtension(dlg.FileName) == "." + WorkspaceExtension)
                            CurrentFilename = dlg.FileName;
                        else
                            CurrentFilename = NewLayoutStubName;
                    }
                    catch (Exception x)
                    {
                        MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Cannot open workspace: {0}", x.Message);
                    }
                }
            }
        }
        /// <summary>
        /// enforce matters only when no name is set: false returns false silently, and true opens
        /// Save As. With a real name the file is written directly. The stub name or a failed write
        /// falls through to Save As, because of the short-circuit order.
        /// </summary>
        public bool SaveWorkspace(bool enforce)
        {
            if (NotSave)
            {
                return false;
            }

            if (string.IsNullOrEmpty(CurrentFilename))
            {
                if (!enforce)
                    return false;
                return SaveAsWorkspace();
            }

            return (!IsNewStub && SaveWorkspace(CurrentFilename)) || SaveAsWorkspace();
        }
        /// <summary>
        /// A failed write shows an alert, then the dialog reopens recursively until a save succeeds
        /// or the user cancels; cancelling returns false.
        /// </summary>
        public bool SaveAsWorkspace()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = WorkspaceFileFilter;
                dlg.Title = Resources.Localize("Save Workspace");
                dlg.DefaultExt = WorkspaceExtension;
                dlg.InitialDirectory = InitialDirectory;

                if (Tools.ShowDialogOnTop(dlg) == DialogResult.OK)
                {
                    if (SaveWorkspace(dlg.FileName))
                        return true;
                    else
                        return SaveAsWorkspace();
                }

                return false;
            }
        }

        /// <summary>
        /// Overwrites the file with the live layout text. CurrentFilename is updated only after the
        /// write succeeds, and an error is shown and reported as false.
        /// </summary>
        private bool SaveWorkspace(string filename)
        {
            try
            {
                File.WriteAllText(filename, ViewManager.Manager.Layout);
                CurrentFilename = filename;

                return true;
            }
            catch (Exception x)
            {
                MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Cannot save workspace: {0}", x.Message);
            }

            return false;
        }

        public void DownloadFromTORLAFEN()
        {
            Tools.OpenLink("http://www.trading-vendor.example/trader/custom-layouts-trader");
        }

        /// <summary>
        /// Localized filter string with WorkspaceExtension supplied for {0}, giving *.wrk, *.xml
        /// and all-files entries.
        /// </summary>
        public string WorkspaceFileFilter
        {
            get
            {
                return Resources.Localize("Workspace files|*.{0}|XML files|*.xml|All files|*.*", WorkspaceExtension);
            }
        }

        public string WorkspaceOpenFileFilter
        {
            get 
            { 
                return Resources.Localize("Workspace and XML files|*.{0};*.xml", WorkspaceExtension); }
        }

        public bool ShouldBeSaveExternally
        {
            get { return !string.IsNullOrEmpty(CurrentFilename) && !IsNewStub; }
        }

        /// <summary>
        /// Saves first, prompting for a name if needed, and mails only when the save succeeded. The
        /// saved file is attached, and the application title and a localized message are passed to
        /// SendMail.
        /// </summary>
        public void SendTo()
        {
            if (SaveWorkspace(true))
            {
                string attachedFile = CurrentFilename;

                MAPI mapi = new MAPI();

                mapi.AddAttachment(attachedFile);

                mapi.SendMail(UIGlobal.Labeling.AppTitle, Resources.Localize(UIGlobal.Labeling.AppTitle + @" workspace file is attached.") );
            }
        }

        /// <summary>
        /// Returns the whole file text, or null when the file is missing, is not a layout file by
        /// LayoutFile.IsLayoutFile, or cannot be read.
        /// </summary>
        public string ReadWorkspace(string fileName)
        {
            if (!File.Exists(fileName) || !LayoutFile.IsLayoutFile(fileName))
                return null;

            try
            {
                return File.ReadAllText(fileName);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Command-line values are keyed by position as text; index 0 looks up key "0". Returns
        /// null when that key is absent.
        /// </summary>
        public string ReadWorkspace(Dictionary<string, string> cmdLineParameters, int index = 0)
        {
            string key = index.ToString();
            if (!cmdLineParameters.ContainsKey(key))
                return null;

            return ReadWorkspace(cmdLineParameters[key]);
        }
    }
}
